/*
 * Validates, merges and copies catalog databases by building command strings for
 * DBWrapperProcess.ExecDBMerge with the -C switch. The constructor parses otherOptions into three
 * keep-flags that Merge appends to the merge command, while Copy ignores them and sends all three
 * as false. Copy first places the template database found under the running executable's folder at
 * the destination, then merges Source into it. ValidateContent and Merge report a read-only
 * destination as success without any wrapper call.
 */
using System;
using System.IO;
using System.Diagnostics;
using Autodesk.Ace.AceMigrationUtil.Properties;

using AceMgdUtils;

namespace Autodesk.Ace.AceMigrationUtil
{
    public class DefaultCatalogDBProcess : DBProcess
    {
        private DatabaseOptions m_dbOptions = new DatabaseOptions();
        private const string CATALOG_FILE_NAME = "default_cat.mdb";

        public DatabaseOptions DbOptions
        {
            get { return m_dbOptions; }
            set { m_dbOptions = value; }
        }
        private string m_TemplateFilePath = "";
        /// <summary>
        /// Built once on first read and cached: the directory of the running executable, then
        /// Acade, the current language and DB. Example: an executable at C:\App\main.exe with
        /// language &lt;lang&gt; gives C:\App\Acade\&lt;lang&gt;\DB\default_cat.mdb.
        /// </summary>
        public string TemplateFilePath
        {
            get 
            {
                if (string.IsNullOrEmpty(m_TemplateFilePath))
                {
                    string currentLang = AceMgdUtils.General.GetCurrentLanguage();
                    // get ACAD install application path
                    String dbPath = Process.GetCurrentProcess().MainModule.FileName;

                    // Keeping the trailing backslash (index + 1) lets the folder names be appended
                    // directly.
                    int dirTagIndex = dbPath.LastIndexOf('\\');
                    string ame = dbPath.Substring(0, dirTagIndex + 1);

                    m_TemplateFilePath = ame + "Acade\\" + currentLang +
                        "\\DB\\" + CATALOG_FILE_NAME;
                }
   
                return m_TemplateFilePath;
            }
        }

        public DefaultCatalogDBProcess( string source, string destination, bool overwrite, 
            string processType, string copyMergeOption, CopyType copyType, 
            bool recursive, bool firstFound, bool isBackup, string otherOptions,
            string defaultSource, string defaultDestination)
            : base(source, destination, overwrite, processType, copyMergeOption, copyType, recursive, firstFound, isBackup, otherOptions, defaultSource, defaultDestination)
        {
            SetDBOptions(otherOptions);
        }

        /// <summary>
        /// Matches by substring, so otherOptions must not be null, and any string that contains a
        /// tag sets its flag; flags are only ever set to true here, never cleared.
        /// </summary>
        private void SetDBOptions(string dbOptions)
        {
            if (dbOptions.Contains("IDS_OPTION_USER"))
                m_dbOptions.maintainUserFields = true;
            if (dbOptions.Contains("IDS_OPTION_TEXTVAL"))
                m_dbOptions.maintainTextValue = true;
            if (dbOptions.Contains("IDS_OPTION_WEBLINK"))
                m_dbOptions.maintainWebLink = true;
        }

        /// <summary>
        /// Validate the database content.
        /// </summary>
        /// <param name="file"> the catalog database path</param>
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
                // The command line format : ValidateDB  -C  <database> <true(source)/false(destination) >
                const string prefix = "ValidateDB  -C  ";
                string cmdParams = prefix + file + "  " + isSource.ToString();
                validated = DBWrapperProcess.ExecDBMerge(cmdParams);
                
                return validated;
            }
            catch (Exception e)
            {
                // Any exception, such as failing to read attributes, is kept in ErrMsg and
                // reported as a failed validation.
                ErrMsg = e.Message;
                return false;
            }
        }

        public override bool Merge()
        {

            // Check if the target catelog database is read-only and skip it.
            if ((File.GetAttributes(Destination) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                return true;

            bool result = false;
            const string prefix = "MergeDatabase  -C  ";
            String mainTitle = Resources.IDS_CATLOG_MERGE_STATUS_TITLE;
            // Fields are joined with two spaces in a fixed order: title, Source, Destination,
            // Overwrite, then the user-field, text-value and web-link flags.
            string opStr = mainTitle + "  " +
                Source + "  " + Destination + "  " + Overwrite.ToString() +
                "  " + m_dbOptions.maintainUserFields.ToString() + "  " +
                m_dbOptions.maintainTextValue.ToString() + "  " +
                m_dbOptions.maintainWebLink.ToString();
                
            // Call db wrapper to do merge
            result = DBWrapperProcess.ExecDBMerge(prefix + opStr);
            // Looked up after the merge, so files the wrapper created during it are among the
            // candidates; empty when none match.
            BackupPath = GetBackupFilePath(Destination);

            return result;
        }

        public override bool Copy()
        {
            bool result = false;
            try
            {
                // Both the destination folder and Source must already exist; otherwise ErrMsg is
                // set and false is returned without copying.
                string targetDir = Common.GetDirectory(m_destination);
                if (!Directory.Exists(targetDir) || !File.Exists(Source))
                {
                    ErrMsg = Resources.IDS_INVALID_PROCESS;
                    return result;
                }

                string targetFile = Path.Combine(targetDir, Path.GetFileName(Source));
                // The template, not Source, is copied, to a file in the destination folder named
                // like Source.
                string[] srcs ={ TemplateFilePath};
                string[] dests ={ targetFile };
                result = CopyFilesToFolder(srcs, dests, targetDir, m_overwrite, m_isBackup);

                // A failed copy returns before the merge command is built.
                if (!result)
                    return result;

                // To execute db wrapper command line to do a real merge.
                bool overwrite = true;
                // Fixed values: the copy merges with overwrite on and all three keep-flags off,
                // whatever DbOptions and m_overwrite hold.
                bool user = false;
                bool textVal = false;
                bool weblink = false;
                const string prefix = "MergeDatabase  -C  ";
                String mainTitle = Resources.IDS_CATLOG_MERGE_STATUS_TITLE;
                string opStr = mainTitle + "  " + Source + "  " + targetFile + "  " +
                overwrite.ToString() + "  " + user.ToString() + "  " + textVal.ToString() + "  " + weblink.ToString();

                result = DBWrapperProcess.ExecDBMerge(prefix + opStr);

            }
            catch (Exception e)
            {
                ErrMsg = e.Message;
                return false;
            }

            return result;
        }
    }
}
