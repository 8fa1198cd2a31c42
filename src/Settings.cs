namespace Localizer
{
    /// <summary>
    /// 项目类型：单文件，项目
    /// </summary>
    public enum ProjectType
    {
        File,
        Project
    }

    public enum ViewType
    {
        All,
        Readability,
        Normal
    }

    /// <summary>
    /// Read fills one Entity per line, in the order Assembly, Uid, Category, Readability,
    /// Modifiability, Comment, Content; it leaves IsModified false.
    /// </summary>
    public struct Entity
    {
        /// <summary>
        /// 索引
        /// </summary>
        public int Index;

        /// <summary>
        /// Assembly
        /// </summary>
        public string Assembly;

        /// <summary>
        /// Uid
        /// </summary>
        public string Uid;

        /// <summary>
        /// Category
        /// </summary>
        public string Category;

        /// <summary>
        /// if IsModified == true, can be save.
        /// </summary>
        public bool IsModified;

        /// <summary>
        /// Readability
        /// </summary>
        public bool Readability;

        /// <summary>
        /// Modifiability
        /// </summary>
        public bool Modifiability;

        /// <summary>
        /// Comment
        /// </summary>
        public string Comment;

        /// <summary>
        /// Message Content
        /// </summary>
        public string Content;
    }

    /// <summary>
    /// String hash table value entity.
    /// </summary>
    public struct StringEntity
    {
        /// <summary>
        /// word key
        /// </summary>
        public string Key;

        /// <summary>
        /// if IsModified == true, can be save.
        /// </summary>
        public bool IsModified;

        /// <summary>
        /// word value
        /// </summary>
        public string Value;
    }



    /// <summary>
    /// A struct like StringEntity, so a copy read from a collection must be stored back after a
    /// change.
    /// </summary>
    public struct ImageEntity
    {
        /// <summary>
        /// Image Key
        /// </summary>
        public string Key;

        /// <summary>
        /// if IsModified == true, can be save.
        /// </summary>
        public bool IsModified;

        /// <summary>
        /// Image Value
        /// </summary>
        public object Value;
    }

}
