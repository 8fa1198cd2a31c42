/*
 * Loads the string resources of a .resx file and announces each project change through static
 * events. Open builds a new project and then raises OnViewed. Import passes a second file's
 * strings to OnMatched, and subscribers do the matching. Close raises OnClearViewed and then drops
 * the project. Events with no subscribers are skipped by the null-conditional calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;

namespace Localizer
{
    /// <summary>
    /// 项目管理：打开、导入和关闭 .resx 文件，并通知内容窗口
    /// </summary>
    public static class ProjectManager
    {
        public static event Action<object> OnViewed;

        public static event Action<object> OnClearViewed;

        public static event Action<object, Dictionary<object, object>> OnMatched;

        public static ProjectFile CurrentProject { get; private set; }

        /// <summary>
        /// 打开 .resx 文件，作为新的当前项目
        /// </summary>
        public static void Open(string fileName)
        {
            ProjectFile project = new ProjectFile();

            foreach (var item in ReadStrings(fileName))
            {
                string key = item.Key.ToString();
                // Keys are already unique because ReadStrings returns a dictionary, and every
                // value is a string because ReadStrings keeps only those, so the cast cannot fail.
                project.resourcesdictionary.Add(key, new StringEntity { Key = key, Value = (string)item.Value });
            }

            // The current project is replaced only after the whole file has been read, so a read
            // that throws leaves the previous project and view unchanged.
            CurrentProject = project;
            OnViewed?.Invoke(CurrentProject);
        }

        /// <summary>
        /// 导入已翻译的 .resx 文件，按名称匹配
        /// </summary>
        public static void Import(string fileName)
        {
            // CurrentProject is passed as it stands, which is null if nothing is open or after
            // Close.
            OnMatched?.Invoke(CurrentProject, ReadStrings(fileName));
        }

        /// <summary>
        /// 关闭当前项目
        /// </summary>
        public static void Close()
        {
            // The event fires before the reference is cleared, so handlers still receive the
            // project being closed.
            OnClearViewed?.Invoke(CurrentProject);
            CurrentProject = null;
        }

        /// <summary>
        /// 读取 .resx 文件中的字符串资源，其他资源略过
        /// </summary>
        private static Dictionary<object, object> ReadStrings(string fileName)
        {
            Dictionary<object, object> result = new Dictionary<object, object>();

            using (ResXResourceReader reader = new ResXResourceReader(fileName))
            {
                foreach (DictionaryEntry entry in reader)
                {
                    // Non-string resources are skipped. For example, the sample's integer "Count"
                    // = 5 is left out, so only two entries remain.
                    if (entry.Value is string)
                    {
                        result.Add(entry.Key, entry.Value);
                    }
                }
            }

            return result;
        }
    }
}
