using System.Collections.Generic;

namespace Localizer
{
    /// <summary>
    /// 项目文件：原始字符串资源和可修改的字符串资源
    /// </summary>
    public class ProjectFile
    {
        /// <summary>
        /// 原始字符串资源，键为资源名称
        /// </summary>
        public Dictionary<string, StringEntity> resourcesdictionary = new Dictionary<string, StringEntity>();

        /// <summary>
        /// 可修改的字符串资源，ContentForm 打开时从原始资源填充
        /// </summary>
        public Dictionary<string, StringEntity> newResourcesdictionary = new Dictionary<string, StringEntity>();

        /// <summary>
        /// if IsModified == true, can be save.
        /// </summary>
        public bool IsModified;
    }
}
