using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using AceMgdUtils;

namespace Autodesk.Electrical.Mechatronics
{
    /// <summary>
    /// Runs the data update commands that the host starts, one at a time, in the foreground or in
    /// the background, and holds the settings, temp files and console that they use.
    /// </summary>
    public class EMXDataCmdManager
    {
        public delegate void CommandEndCallback(EMXCommandReturnStatus status);

        /// <summary>The background console ended with a non-zero exit code.</summary>
        public class AsyncFailException : Exception
        {
            public AsyncFailException()
                : base("The background console ended with an error")
            {
            }
        }

        public class DataUpdateFailException : Exception
        {
            public DataUpdateFailException(EMXDataUpdateFailExceptionType failType, Exception innerException)
                : base(failType.ToString() + ": " + innerException.Message, innerException)
            {
                FailType = failType;
            }

            public EMXDataUpdateFailExceptionType FailType { get; }
        }

        // The host's settings, set by the program that plays the host.
        public static bool AsyncMode;
        public static bool PerfLogOutput;
        public static bool ConsoleWindowShown;
        public static string AcCoreConsolePath = Path.Combine(Path.GetDirectoryName(new Uri(typeof(EMXDataCmdManager).Assembly.CodeBase).LocalPath), "accoreconsole.exe");

        /// <summary>The temp copies and scripts sit in this folder.</summary>
        private static readonly string s_tempFolder = Path.Combine(Path.GetTempPath(), "EMXData");

        private static readonly EMXDataCmdManager s_instance = new EMXDataCmdManager();

        private EMXDataUpdateCommand m_runningCmd;
        private bool m_foregroundModified;

        public static EMXDataCmdManager GetInstance()
        {
            return s_instance;
        }

        public static bool IsAsyc()
        {
            return AsyncMode;
        }

        public static bool IsPerfLogOutput()
        {
            return PerfLogOutput;
        }

        public static bool ShowConsoleWindow()
        {
            return ConsoleWindowShown;
        }

        public static string GetAcCoreConsolePath()
        {
            return AcCoreConsolePath;
        }

        /// <summary>
        /// Runs the command: CanExecute first, then the foreground or background run, and EndCmd
        /// and Dispose always. A failure that the command does not record itself is reported as
        /// Fail.
        /// </summary>
        public async Task RunCommand(EMXDataUpdateCommand cmd, CommandEndCallback endCallback)
        {
            bool failed = false;
            cmd.CommandEndCallback = status => endCallback?.Invoke(failed ? EMXCommandReturnStatus.Fail : status);
            m_runningCmd = cmd;
            m_foregroundModified = false;
            try
            {
                if (!cmd.CanExecute())
                {
                    return;
                }

                if (cmd.IsAsyncMode)
                {
                    if (cmd.BeginAsyncMode())
                    {
                        failed = string.IsNullOrEmpty(await cmd.ExecuteAsyncMode());
                        if (!failed)
                        {
                            if (m_foregroundModified)
                            {
                                cmd.TransferBackgroundData2Foreground();
                            }
                            else
                            {
                                cmd.EndAsyncMode();
                            }
                        }
                    }
                }
                else
                {
                    cmd.BeginSyncMode();
                    cmd.ExecuteSyncMode();
                }
            }
            catch (OperationCanceledException)
            {
                // CancelCmd has ended the run; the command reports Cancel.
            }
            catch (Exception e)
            {
                failed = true;
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument?.Editor.WriteMessage("\n" + e.Message + "\n");
            }
            finally
            {
                m_runningCmd = null;
                cmd.EndCmd();
                cmd.Dispose();
            }
        }

        /// <summary>Cancels the running background command; false if there is none.</summary>
        public bool CancelCmd()
        {
            EMXDataUpdateCommand cmd = m_runningCmd;
            return cmd != null && cmd.CancelCmd();
        }

        /// <summary>A design was opened or closed in the foreground while a background run was on.</summary>
        public void ForegroundAppModified()
        {
            m_foregroundModified = true;
        }

        /// <summary>Copies the file into a new temp folder; an empty string if it can't.</summary>
        public static string CopyFileToTempFolder(string filePath)
        {
            try
            {
                string tempPath = Path.Combine(s_tempFolder, Guid.NewGuid().ToString("N"), Path.GetFileName(filePath));
                Directory.CreateDirectory(Path.GetDirectoryName(tempPath));
                File.Copy(filePath, tempPath);
                return tempPath;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Copies the project file of the active application, which has the given project id, to a
        /// temp folder; an empty string if it can't.
        /// </summary>
        public static string CopyACEProjectFile(string guid)
        {
            string prjPath = string.Empty;
            Autodesk.Mechatronics.Core.Application app = ClientGlobalData.GetInstance().MtApplicationMgr.ActiveApplication;
            if (string.IsNullOrEmpty(guid) || app == null)
            {
                return string.Empty;
            }
            app.GetProjectPath(ref prjPath);
            return string.IsNullOrEmpty(prjPath) ? string.Empty : CopyFileToTempFolder(prjPath);
        }

        /// <summary>The console opens the temp project and brings the temp database up to date.</summary>
        public static string BuildScriptContent(string consoleFolder, string dbPath, string prjPath)
        {
            if (string.IsNullOrEmpty(consoleFolder) || string.IsNullOrEmpty(dbPath) || string.IsNullOrEmpty(prjPath))
            {
                return string.Empty;
            }
            StringBuilder script = new StringBuilder();
            script.AppendLine("OPENPROJECT \"" + prjPath + "\"");
            script.AppendLine("UPDATEDB \"" + dbPath + "\"");
            script.AppendLine("QUIT");
            return script.ToString();
        }

        public static string CreateScriptFile(string scriptContent)
        {
            if (string.IsNullOrEmpty(scriptContent))
            {
                return string.Empty;
            }
            try
            {
                string scriptPath = Path.Combine(s_tempFolder, Guid.NewGuid().ToString("N") + ".scr");
                Directory.CreateDirectory(Path.GetDirectoryName(scriptPath));
                File.WriteAllText(scriptPath, scriptContent);
                return scriptPath;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return string.Empty;
            }
        }

        /// <summary>Deletes the temp files and the temp folders that hold them.</summary>
        public static void CleanTempFiles(params string[] tempPaths)
        {
            foreach (string tempPath in tempPaths)
            {
                try
                {
                    File.Delete(tempPath);
                    string folder = Path.GetDirectoryName(tempPath);
                    if (Path.GetDirectoryName(folder) == s_tempFolder)
                    {
                        Directory.Delete(folder, true);
                    }
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
                {
                    // A temp file that can't be removed is left for the system's temp cleanup.
                }
            }
        }
    }
}
