using System;
using System.IO;
using System.Threading;
using Autodesk.Ace.AceMigrationUtil.Properties;

namespace Autodesk.Ace.AceMigrationUtil
{
    /// <summary>
    /// One migration step: copies or merges a source into a destination, as CopyMergeOption says
    /// ("IDS_OPTION_COPY" or "IDS_OPTION_MERGE"), and reports its progress through UpdateStatus.
    /// </summary>
    public class FileProcess
    {
        public delegate void UpdateProgressBar(int totalStep, int currentStep, string source, string dest);

        protected string m_source;
        protected string m_destination;
        protected bool m_overwrite;
        protected CopyType m_copyType;
        protected bool m_isBackup;
        private string m_processType;
        private string m_copyMergeOption;
        private bool? m_isValid;

        /// <summary>
        /// An empty source or destination takes its default. recursive and firstFound concern
        /// folder searches, which none of these processes makes.
        /// </summary>
        public FileProcess(string source, string destination, bool overwrite, string processType, string copyMergeOption, CopyType copyType, bool recursive, bool firstFound, bool isBackup, string otherOptions,
           string defaultSource, string defaultDestination)
        {
            m_source = string.IsNullOrEmpty(source) ? defaultSource : source;
            m_destination = string.IsNullOrEmpty(destination) ? defaultDestination : destination;
            m_overwrite = overwrite;
            m_processType = processType;
            m_copyMergeOption = copyMergeOption;
            m_copyType = copyType;
            m_isBackup = isBackup;
            Visible = true;
        }

        public UpdateProgressBar UpdateStatus;

        /// <summary>Set by the progress bar that runs this process, to pause it while the user is asked.</summary>
        public AutoResetEvent waitEvent;

        public string Source { get { return m_source; } }
        public string Destination { get { return m_destination; } }
        public bool Overwrite { get { return m_overwrite; } }
        public string ProcessType { get { return m_processType; } }
        public string CopyMergeOption { get { return m_copyMergeOption; } }
        public bool Visible { get; set; }
        public bool IsComplete { get; set; }
        public string Status { get; set; }
        public string ErrMsg { get; set; }
        public string BackupPath { get; set; }

        /// <summary>
        /// Checked once: the source's content, and for a merge the destination's, for a copy the
        /// destination's folder.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (!m_isValid.HasValue)
                {
                    m_isValid = ValidateContent(m_source, true) &&
                        (m_copyMergeOption == "IDS_OPTION_COPY" ? Directory.Exists(Common.GetDirectory(m_destination)) : ValidateContent(m_destination, false));
                }
                return m_isValid.Value;
            }
            set { m_isValid = value; }
        }

        /// <summary>Runs the copy or the merge; on failure ErrMsg tells why.</summary>
        public bool StartProcess()
        {
            ErrMsg = string.Empty;
            UpdateStatus?.Invoke(1, 0, m_source, m_destination);
            bool result;
            try
            {
                result = m_copyMergeOption == "IDS_OPTION_COPY" ? Copy() : Merge();
            }
            catch (Exception e)
            {
                ErrMsg = e.Message;
                result = false;
            }
            if (!result && string.IsNullOrEmpty(ErrMsg))
            {
                ErrMsg = Resources.IDS_INVALID_PROCESS;
            }
            UpdateStatus?.Invoke(1, 1, m_source, m_destination);
            return result;
        }

        public virtual bool ValidateContent(string file, bool isSource)
        {
            return !string.IsNullOrEmpty(file) && File.Exists(file);
        }

        public virtual bool Merge()
        {
            return false;
        }

        /// <summary>Copies the source into the destination's folder under the destination's name.</summary>
        public virtual bool Copy()
        {
            string targetDir = Common.GetDirectory(m_destination);
            return CopyFilesToFolder(new[] { m_source }, new[] { m_destination }, targetDir, m_overwrite, m_isBackup);
        }

        /// <summary>
        /// Copies each source to its destination. An existing destination is kept unless overwrite
        /// is set; with isBackup it is first copied to "&lt;name&gt;.bak" beside it.
        /// </summary>
        protected bool CopyFilesToFolder(string[] srcs, string[] dests, string targetDir, bool overwrite, bool isBackup)
        {
            try
            {
                Directory.CreateDirectory(targetDir);
                for (int i = 0; i < srcs.Length; i++)
                {
                    UpdateStatus?.Invoke(srcs.Length, i, srcs[i], dests[i]);
                    if (File.Exists(dests[i]))
                    {
                        if (!overwrite)
                        {
                            continue;
                        }
                        if (isBackup)
                        {
                            File.Copy(dests[i], dests[i] + ".bak", true);
                        }
                    }
                    File.Copy(srcs[i], dests[i], true);
                }
                return true;
            }
            catch (Exception e)
            {
                ErrMsg = e.Message;
                return false;
            }
        }
    }
}
