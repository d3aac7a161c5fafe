namespace Autodesk.Ace.AceMigrationUtil
{
    #region enum

    /// <summary>
    /// this is the type of migration process. the symbol is the string at the end of class name cutted
    /// </summary>    
    public enum CopyType
    {
        /// <summary>
        /// symbol "DBProcess"
        /// </summary>
        DBCopy,
        /// <summary>
        /// symbol "FileMergeProcess"
        /// </summary>
        FileMerge,
        /// <summary>
        /// symbol "FileCopyProcess"
        /// </summary>
        FileCopy,
        /// <summary>
        /// symbol "CategoryMergeProcess"
        /// </summary>
        CategoryMerge,
    }

    #endregion

    /// <summary>
    /// parameter for database process
    /// </summary>
    public struct DatabaseOptions
    {
        /// <summary>
        /// option of MaintainUserFieldsCheckBox in DatabaseProcessForm
        /// </summary>
        public bool maintainUserFields;
        /// <summary>
        /// option of MaintainTextValueCheckBox in DatabaseProcessForm
        /// </summary>
        public bool maintainTextValue;
        /// <summary>
        /// option of MaintainWebLinkCheckBox in DatabaseProcessForm
        /// </summary>
        public bool maintainWebLink;
    }
}
