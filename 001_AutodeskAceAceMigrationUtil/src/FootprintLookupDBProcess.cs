/*
 * Validates and merges databases with the -F switch by sending command strings to
 * DBWrapperProcess.ExecDBMerge. ValidateContent rejects missing files, accepts read-only
 * destinations without a wrapper call and otherwise returns the wrapper's answer. Merge likewise
 * skips read-only destinations, then records the newest backup-like file as BackupPath.
 */
using System;
using System.IO;
using Autodesk.Ace.AceMigrationUtil.Properties;

namespace Autodesk.Ace.AceMigrationUtil
{
    public class FootprintLookupDBProcess : DBProcess
    {
        public FootprintLookupDBProcess( string source, string destination, bool overwrite, 
            string processType, string copyMergeOption, CopyType copyType, 
            bool recursive, bool firstFound, bool isBackup, string otherOptions,
            string defaultSource, string defaultDestination)
            : base(source, destination, overwrite, processType, copyMergeOption, copyType, recursive, firstFound, isBackup, otherOptions, defaultSource, defaultDestination)
        {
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
                // The command line format : ValidateDB  -F  <database> <true(source)/false(destination) >
                const string prefix = "ValidateDB  -F  ";
                string cmdParams = prefix + file + "  " + isSource.ToString();

                validated = DBWrapperProcess.ExecDBMerge(cmdParams);

                return validated;
            }
            catch (Exception e)
            {
                // Exceptions become a false result, with the message kept in ErrMsg.
                ErrMsg = e.Message;
                return false;
            }
        }

        public override bool Merge()
        {
            // A read-only destination is left untouched and counted as success; GetAttributes is
            // outside any try, so a missing destination throws to the caller.
            if ((File.GetAttributes(Destination) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                return true;

            bool result = false;
            const string prefix = "MergeDatabase  -F  ";
            String mainTitle = Resources.IDS_FOOTPRINT_MERGE_STATUS_TITLE;
            // Unlike the -C merge, only the title, Source, Destination and Overwrite are sent,
            // with no option flags.
            string opStr = mainTitle + "  " + Source + "  " + Destination + "  " +
                    Overwrite.ToString();
                
            // Call db wrapper to do merge
            result = DBWrapperProcess.ExecDBMerge(prefix + opStr);
            // Set after the merge; an empty string when no backup-like file is found.
            BackupPath = GetBackupFilePath(Destination);

            return result;
        }
    }
}
