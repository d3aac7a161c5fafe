/*
 * Base class for the database processes, adding a lookup that finds the most recent backup-like
 * file next to a destination file. DefaultCatalogDBProcess, FootprintLookupDBProcess and
 * PlcDBProcess each call it after a merge to set BackupPath.
 */
using System;
using System.Linq;
using System.IO;

namespace Autodesk.Ace.AceMigrationUtil
{
    public abstract class DBProcess : FileProcess
    {
        public DBProcess(string source, string destination, bool overwrite, string processType, string copyMergeOption, CopyType copyType, bool recursive, bool firstFound, bool isBackup, string otherOptions,
           string defaultSource, string defaultDestination)
            : base(source, destination, overwrite, processType, copyMergeOption, copyType, recursive, firstFound, isBackup, otherOptions, defaultSource, defaultDestination)
        {
            UpdateStatus = null;
        }

        /// <summary>
        /// Returns the newest file, by creation time, in the target's folder whose lowercased full
        /// path contains the target's lowercased base name, is not the target itself and ends in
        /// .bak or the target's extension. It returns an empty string when the target is missing or
        /// nothing matches. Example: for Parts.mdb, the files Parts_1.mdb and Parts.bak both
        /// qualify and the later-created one wins; on a tie the first one listed is kept.
        /// </summary>
        protected string GetBackupFilePath(string targetFile)
        {
            string backupFile = string.Empty; // empty if no matching backup file is found

            if (File.Exists(targetFile))
            {
                string targetFilename = Path.GetFileNameWithoutExtension(targetFile).ToLower(System.Globalization.CultureInfo.CurrentCulture);
                string targetExt = Path.GetExtension(targetFile).ToLower(System.Globalization.CultureInfo.CurrentCulture);
                // Starts at DateTime.MinValue, so any candidate with a real creation time replaces
                // it.
                DateTime latestFilecreateTime = new DateTime();
                string[] files = Directory.GetFiles(Common.GetDirectory(targetFile)); 

                foreach (string file in files)
                {
                    string ext = Path.GetExtension(file).ToLower(System.Globalization.CultureInfo.CurrentCulture);
                    if (file.ToLower(System.Globalization.CultureInfo.CurrentCulture).Contains(targetFilename) &&
                        string.Compare(Path.GetFileName(file), Path.GetFileName(targetFile), StringComparison.CurrentCultureIgnoreCase) != 0)
                    {
                        if (string.Compare(ext, ".bak", StringComparison.CurrentCultureIgnoreCase) == 0 ||
                            string.Compare(ext, targetExt, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            DateTime currentFileCreateTime = File.GetCreationTime(file);
                            if (DateTime.Compare(latestFilecreateTime, currentFileCreateTime) < 0)
                            {
                                latestFilecreateTime = currentFileCreateTime;
                                backupFile = file;
                            }
                        }
                    }
                }
            }
         
            return backupFile;
        }
    }
}
