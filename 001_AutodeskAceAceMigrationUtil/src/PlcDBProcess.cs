/*
 * Validates and merges databases with the -P switch through DBWrapperProcess.ExecDBMerge, adding
 * the shared category settings to the merge command. The constructor forces the CategoryMerge copy
 * type, points CatSettings at CategorySettings.DefaultCategory and fills that default from native
 * settings if it is still empty. Validation and the read-only skip follow the same rules as the
 * other database processes.
 */
using System;
using System.IO;
using Autodesk.Ace.AceMigrationUtil.Properties;


namespace Autodesk.Ace.AceMigrationUtil
{
    public class PlcDBProcess : DBProcess
    {
        private CategorySettings m_catSettings;

        public CategorySettings CatSettings 
        {
            get { return m_catSettings; } 
            set { m_catSettings = value; }
        }

        public PlcDBProcess( string source, string destination, bool overwrite, 
            string processType, string copyMergeOption, CopyType copyType, 
            bool recursive, bool firstFound, bool isBackup, string otherOptions,
        string defaultSource, string defaultDestination)
            : base(source, destination, overwrite, processType, copyMergeOption, copyType, recursive, firstFound, isBackup, otherOptions, defaultSource, defaultDestination)
        {
            // Replaces whatever copy type the base constructor stored from the copyType argument.
            m_copyType = CopyType.CategoryMerge;
            // Shares the static default instance rather than a copy, so Initialize on the next
            // line fills the object this process uses.
            m_catSettings = CategorySettings.DefaultCategory;
            CategorySettings.Initialize();
        }

        /// <summary>
        /// Validate the database content.
        /// </summary>
        /// <param name="file"> the database path</param>
        /// <returns></returns>
        public override bool ValidateContent(string file, bool isSource)
        {
            try
            {
                if (string.IsNullOrEmpty(file) || !File.Exists(file))
                    return false;

                // Call db wrapper to validate content 
                // If it is the validating target, check Read-only attribute. Skip validation if read-only.
                if (!isSource && (File.GetAttributes(file) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    return true;

                bool validated = false;
                // The command line format : ValidateDB  -P  <database> <true(source)/false(destination) >

                const string prefix = "ValidateDB  -P  ";
                string cmdParams = prefix + file + "  " + isSource.ToString();

                validated = DBWrapperProcess.ExecDBMerge(cmdParams);

                return validated;
            }
            catch (Exception e)
            {
                ErrMsg = e.Message;
                return false;
            }
        }

        public override bool Merge()
        {
            if ((File.GetAttributes(Destination) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                return true;

            bool result = false;
            const string prefix = "MergeDatabase  -P  ";
            String mainTitle = Resources.IDS_PLC_MERGE_STATUS_TITLE;
            // Three literal false values stand where the -C merge sends its keep-flags, followed
            // by the input, output and combo strings and the category overwrite flag. Example:
            // "MergeDatabase  -P  <title>  <src>  <dst>  True  false  false  false  <in>  <out>
            // <combo>  False".
            string opStr = mainTitle + "  " +
                Source + "  " + Destination + "  " + Overwrite.ToString() +
                "  false  false  false  " + m_catSettings.inputStr + "  " +
                m_catSettings.outputStr + "  " + m_catSettings.comboStr +
                "  " + m_catSettings.overwrite.ToString();
                
            // Call db wrapper to do merge
            result = DBWrapperProcess.ExecDBMerge(prefix + opStr);
            // Found after the merge; empty when nothing matches.
            BackupPath = GetBackupFilePath(Destination);

            return result;
        }
    }
}
