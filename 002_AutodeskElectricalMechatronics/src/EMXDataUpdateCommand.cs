/*
 * Runs one data update of the Mechatronics store, either in place on the active application (sync)
 * or on a second application context that a background task fills (async). In async mode,
 * BeginAsyncMode opens a second ACEApplication on the same project, snapshots the active one to a
 * stream and copies the project file to a temp path. ExecuteAsyncMode then copies the database and
 * writes a script to temp files and starts RunBackgroundWork on a task, which restores the
 * snapshot, may run the console process, and then calls the overridable OnUpdate on the temp
 * database. CancelCmd and CheckCancel share the token source so the UI thread can stop that work,
 * EndAsyncMode hands the context over as the buffer application, and Dispose deletes the temp
 * files and puts the active application back in the foreground.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using AceMgdUtils;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Forms;

namespace Autodesk.Electrical.Mechatronics
{
    public class EMXDataUpdateCommand : IDisposable
    {
        /// <summary>
        /// Context the update writes into: the active application in sync mode, or a separately
        /// opened ACEApplication in async mode.
        /// </summary>
        protected Autodesk.Mechatronics.Core.Application m_appContext;
        /// <summary>
        /// Snapshot of the active application taken in BeginAsyncMode and restored into
        /// m_appContext on the background thread before any other work.
        /// </summary>
        private Autodesk.Mechatronics.Core.ApplicationStream m_appStream;
        protected bool m_isAsync;
        protected System.Threading.CancellationTokenSource m_cancelTokenSource;
        /// <summary>
        /// Set when an Execute method starts and cleared only by CancelCmd, so SendCommandEnd
        /// treats false as a cancelled run.
        /// </summary>
        protected bool m_isInProgress;
        Task<string> m_backgroundTask;
        protected bool m_bFailed;
        protected bool m_bNeedVeto;
        protected EMXDataCmdManager.CommandEndCallback m_endCmdCallback;
        /// <summary>
        /// Id of the running console process, or -1; written on the background thread and read by
        /// KillAcCoreConsoleProcess from either thread.
        /// </summary>
        int m_processRunningId = -1;
        /// <summary>
        /// Read from the project in BeginAsyncMode; together with IsFromToRequiredFromPDS it
        /// decides whether RunBackgroundWork starts the console process.
        /// </summary>
        protected bool m_bFromToRequired = true;

        public static bool IsFromToRequiredFromPDS = true;

        /// <summary>
        /// Temp copies made for one async run; Dispose deletes them only when all three are set.
        /// </summary>
        private string m_tempDbPath = string.Empty;
        private string m_tempPrjPath = string.Empty;
        private string m_tempScriptPath = string.Empty;

        /// <summary>
        /// BySetting takes the async choice from the manager's setting; any mode not listed falls
        /// back to synchronous.
        /// </summary>
        public EMXDataUpdateCommand(EMXCommandRunningMode mode = EMXCommandRunningMode.BySetting)
        {
            switch (mode)
            {
                case EMXCommandRunningMode.BySetting:
                    m_isAsync = EMXDataCmdManager.IsAsyc();
                    break;
                case EMXCommandRunningMode.ForceAsynchronous:
                    m_isAsync = true;
                    break;
                case EMXCommandRunningMode.ForceSynchronous:
                    m_isAsync = false;
                    break;
                default:
                    m_isAsync = false;
                    break;
            }
        }
        public bool IsAsyncMode
        {
            get
            {
                return m_isAsync;
            }
            set
            {
                m_isAsync = value;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A run that stopped before all three temp paths were made skips this cleanup.
                if (m_isAsync && !string.IsNullOrEmpty(m_tempDbPath) && !string.IsNullOrEmpty(m_tempPrjPath) && !string.IsNullOrEmpty(m_tempScriptPath))
                {
                    EMXDataCmdManager.CleanTempFiles(m_tempDbPath, m_tempPrjPath, m_tempScriptPath);
                }

                // Reverses the buffer status change and the event hookup made in BeginAsyncMode.
                if (m_isAsync)
                {
                    GetActiveApplication().SetBufferStatus(Autodesk.Mechatronics.Core.ApplicationBufferStatus.Foreground);
                    GetActiveApplication().OnDesignLoaded -= EMXDataUpdateCommand_OnDesignLoaded;
                }
                Cursor.Current = Cursors.Default;
            }
        }

        public bool IsInProgress
        {
            get
            {
                return m_isInProgress;
            }
        }

        public bool IsFailed
        {
            get
            {
                return m_bFailed;
            }
        }

        /// <summary>
        /// Sync mode works directly on the active application, so no snapshot, token source or temp
        /// files are made.
        /// </summary>
        public void BeginSyncMode()
        {
            m_appContext = GetActiveApplication();
            Cursor.Current = Cursors.WaitCursor;
        }

        /// <summary>
        /// Returns false when the active application has no project name or path, when the second
        /// context cannot open the project, or when HandleZeroDocSupport cannot copy the project
        /// file. The snapshot is taken after the second context has opened the project and before
        /// the active one is marked Background, so RunBackgroundWork restores the state as it was
        /// at this point.
        /// </summary>
        public bool BeginAsyncMode()
        {          
            string prjName = string.Empty;
            string prjPath = string.Empty;
            GetActiveApplication().GetProjectName(ref prjName);
            GetActiveApplication().GetProjectPath(ref prjPath);

            if (string.IsNullOrEmpty(prjPath) || string.IsNullOrEmpty(prjName))
            {
                return false;
            }

            m_appContext = new Autodesk.Mechatronics.Core.ACEApplication();
            m_appContext.SetLocalStorePath(ClientApp.getMtLocalStorePath());
            m_appContext.SetProjectLocalGUID(ClientApp.GetAceLocalProjectGuid().ToString());
            m_appContext.SetProjectActivateMode(GetActiveApplication().GetProjectMode());
            if (!m_appContext.OpenProject(prjName,prjPath))
            {
                return false;
            }
            

            m_appStream = GetActiveApplication().CopyToStream();
            m_cancelTokenSource = new System.Threading.CancellationTokenSource();

            // From here the active application is the background buffer and the new context the
            // foreground one, until Dispose sets the active one back to Foreground.
            GetActiveApplication().SetBufferStatus(Autodesk.Mechatronics.Core.ApplicationBufferStatus.Background);
            m_appContext.SetBufferStatus(Autodesk.Mechatronics.Core.ApplicationBufferStatus.Foreground);
            
            // handle document open or close event in ACE
            GetActiveApplication().OnDesignLoaded += EMXDataUpdateCommand_OnDesignLoaded;

            m_bFromToRequired = ClientApp.IsFromToRequired();

            return HandleZeroDocSupport();
        }
        /// <summary>
        /// Any design loaded in the active application while the background run is going is
        /// reported to the manager as a change to the foreground.
        /// </summary>
        private void EMXDataUpdateCommand_OnDesignLoaded(object sender, EventArgs e)
        {
            EMXDataCmdManager.GetInstance().ForegroundAppModified();
        }

        /// <summary>
        /// Makes the context that OnUpdate wrote into the manager's buffer application.
        /// </summary>
        public virtual void EndAsyncMode()
        {
            Cursor.Current = Cursors.WaitCursor;
            ClientGlobalData.GetInstance().MtApplicationMgr.SwitchBufferApplication(m_appContext);
            Cursor.Current = Cursors.Default;
        }

        

        public virtual bool CanExecute()
        {
            return ClientApp.IsShownLocationPalette();
        }

        /// <summary>
        /// Acts only on an async run that is in progress, returning true when it cancelled one and
        /// false otherwise. It unsubscribes so no more foreground changes are reported, signals the
        /// token, kills the console so WaitForExit returns, and then waits for the task. Clearing
        /// m_isInProgress makes SendCommandEnd report Cancel.
        /// </summary>
        public virtual bool CancelCmd()
        {
            using (new PerfDebugMessager(PerfMessageType.EMXBackgroundCancelPerf))
            {
                if (m_isAsync && m_cancelTokenSource != null && m_isInProgress)
                {
                    GetActiveApplication().OnDesignLoaded -= EMXDataUpdateCommand_OnDesignLoaded;

                    m_cancelTokenSource.Cancel();
                    try
                    {
                        KillAcCoreConsoleProcess();
                        if (m_backgroundTask != null)
                        {
                            // Waits for the background work to end, so that Dispose does not
                            // remove what it still uses; its cancellation surfaces as the
                            // AggregateException that the catch below swallows.
                            m_backgroundTask.Wait();
                        }
                    }
                    // Ignore since that related to cancel; but could be other stuffs
                    catch (OperationCanceledException)
                    {
                        // Ignore
                    }
                    catch (AggregateException)
                    {
                        // Ignore
                    }
                    catch (ObjectDisposedException)
                    {
                        // Ignore
                    }
                    catch (Exception)
                    {
                        // We suppress exception
                    }
                    finally
                    {
                        m_isInProgress = false;
                    }

                    return true;
                }
                return false;
            }
        }

        public virtual void EndCmd() {}

        /// <summary>
        /// Called between steps of the background work and from mapper and context callbacks; it
        /// throws OperationCanceledException once cancellation is signalled and does nothing in
        /// sync mode.
        /// </summary>
        public void CheckCancel()
        {
            if (m_isAsync && m_cancelTokenSource != null)
            {
                if (m_cancelTokenSource.Token.IsCancellationRequested)
                {
                    m_cancelTokenSource.Token.ThrowIfCancellationRequested();
                }
            }
        }
        
        // subclass should override this
        protected virtual void OnUpdate(string dbPath)
        {
        }

        /// <summary>
        /// m_isInProgress is set before the project check, so an early empty return still counts as
        /// in progress. Invoke calls the LISP function named by the text value, and OnUpdate then
        /// works on the live project database, not a copy, whose path is returned.
        /// </summary>
        public string ExecuteSyncMode()
        {
            m_isInProgress = true;

            ResultBuffer verifyArgs = new ResultBuffer();
            verifyArgs.Add(new TypedValue((int)LispDataType.Text, "wd_mdb2_WFRM2ALL_verify"));
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Invoke(verifyArgs);

            Autodesk.Electrical.Project.Project p = ClientGlobalData.GetInstance().GetClientActiveProject();
            if (p == null)
            {
                return string.Empty;
            }
            OnUpdate(p.GetDbFullPath());
            return p.GetDbFullPath();
        }

        /// <summary>
        /// Copies the project file, keyed by the project id, to a temp path that ExecuteAsyncMode
        /// passes into the script; returns false when there is no active project or the copy gives
        /// no path.
        /// </summary>
        private bool HandleZeroDocSupport()
        {
            Autodesk.Electrical.Project.Project prj = ClientGlobalData.GetInstance().GetClientActiveProject();
            if (prj == null)
            {
                return false;
            }

            string guid = prj.GetProjectID();
            m_tempPrjPath = EMXDataCmdManager.CopyACEProjectFile(guid);

            if (string.IsNullOrEmpty(m_tempPrjPath))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Relies on BeginAsyncMode having set m_tempPrjPath, the snapshot and the token source. It
        /// returns an empty string without starting any task when there is no active project, when
        /// the console executable is missing, or when any temp file or the script could not be
        /// made.
        /// </summary>
        public async Task<string> ExecuteAsyncMode()
        {
            m_isInProgress = true;
            Autodesk.Electrical.Project.Project account = ClientGlobalData.GetInstance().GetClientActiveProject();
            if (account == null)
            {
                return string.Empty;
            }

            string applicationPath = EMXDataCmdManager.GetAcCoreConsolePath();

            if (!File.Exists(applicationPath))
            {
                return string.Empty;
            }

            string dbPath = account.GetDbFullPath();
            bool bShowConsoleWindow = EMXDataCmdManager.ShowConsoleWindow();

            m_tempDbPath = EMXDataCmdManager.CopyFileToTempFolder(dbPath);

            string scriptContent = EMXDataCmdManager.BuildScriptContent(Path.GetDirectoryName(applicationPath), m_tempDbPath, m_tempPrjPath);
            m_tempScriptPath = EMXDataCmdManager.CreateScriptFile(scriptContent);

            if (string.IsNullOrEmpty(m_tempDbPath) || string.IsNullOrEmpty(m_tempPrjPath) || string.IsNullOrEmpty(scriptContent) || string.IsNullOrEmpty(m_tempScriptPath))
            {
                return string.Empty;
            }

            string detectedlocale = General.GetCurrentLanguage();

            // Because the token is passed to Task.Run, a cancel signalled before the task starts
            // ends it without running RunBackgroundWork, and the await then throws
            // OperationCanceledException. The task is stored so that CancelCmd can wait on it.
            m_backgroundTask =
                Task.Run(() => RunBackgroundWork(applicationPath, bShowConsoleWindow, detectedlocale), m_cancelTokenSource.Token);

            string result = await m_backgroundTask;
            return result;
        }

        /// <summary>
        /// Returns a fresh command in BySetting mode; no state of this instance is carried over.
        /// </summary>
        public virtual EMXDataUpdateCommand Clone()
        {
            return new EMXDataUpdateCommand(EMXCommandRunningMode.BySetting);
        }

        public virtual bool IsCheckVeto
        {
            get
            {
                return m_bNeedVeto;
            }
            set
            {
                m_bNeedVeto = value;
            }
        }

        /// <summary>
        /// RefreshUpdateCommand.EndCmd sends the end notice only when this is LOCALREFRESH.
        /// </summary>
        public virtual EMXDataUpdateCommandType CommandType
        {
            get
            {
                return EMXDataUpdateCommandType.LOCALREFRESH;
            }
        }

        /// <summary>
        /// Runs on a pool thread. The console step is skipped only when IsFromToRequiredFromPDS is
        /// true and m_bFromToRequired is false; with the static flag false the console always runs.
        /// OnUpdate always follows on the temp database, whose path is returned. A non-zero exit
        /// code throws AsyncFailException, and each CheckCancel may throw
        /// OperationCanceledException.
        /// </summary>
        private string RunBackgroundWork(string applicationPath, bool bShowConsoleWindow, string language)
        {
            if (m_appStream == null || !m_appContext.CopyFromStream(m_appStream))
            {
                return string.Empty;
            }

            if(!IsFromToRequiredFromPDS || m_bFromToRequired)
            {
                if (string.IsNullOrEmpty(language))
                {
                    language = @"en-US";
                }

                EMXIsoCoreConHelper isoHelper = new EMXIsoCoreConHelper();
                // Example: with script S, language en-US, node N and folder F, the arguments
                // become /s "S" /l en-US /product "ACADE" /isolate N "F".
                string styleSheetName = "/s \"{0}\" /l {1} /product \"ACADE\" /isolate {2} \"{3}\"";
            
                string scriptPara = string.Format(styleSheetName, m_tempScriptPath, language, isoHelper.RegNodeName, isoHelper.FolderName);

                using Process proc = new Process();
                proc.StartInfo.FileName = applicationPath;
                proc.StartInfo.Arguments = scriptPara;
                proc.StartInfo.UseShellExecute = false;

                if (bShowConsoleWindow)
                {
                    proc.StartInfo.CreateNoWindow = false;
                }
                else
                {
                    proc.StartInfo.CreateNoWindow = true;
                }

                // Checking just before Start avoids launching a process for a run that is already
                // cancelled.
                CheckCancel();
                proc.Start();
                // Kept so CancelCmd on the UI thread can kill this process; a cancel that came
                // before the id was kept kills it here.
                m_processRunningId = proc.Id;
                using CancellationTokenRegistration killOnCancel = m_cancelTokenSource.Token.Register(KillAcCoreConsoleProcess);
                proc.WaitForExit();
                // The registry node and folder are removed after the process exits, whatever its
                // exit code, and before the cancel check, so a killed run still cleans them up.
                isoHelper.CleanupRegFiles();
                CheckCancel();

                int iRunResult = proc.ExitCode;
                // CheckProcessStatus resets the stored id once the process is gone, so a later
                // CancelCmd does not kill by a stale id.
                if (iRunResult != 0)
                {
                    CheckProcessStatus();
                    throw new EMXDataCmdManager.AsyncFailException();
                }
                m_processRunningId = -1;
            }
            
            // Also reached when the console step was skipped; the temp database is then the copy
            // made in ExecuteAsyncMode, untouched by any console run.
            OnUpdate(m_tempDbPath);
            CheckCancel();

            return m_tempDbPath;
        }

        /// <summary>
        /// Runs on the UI thread from CancelCmd, or through the token registration on the thread
        /// that signals cancel. Any failure, such as the process having already exited, only resets
        /// the id so that no second kill is tried.
        /// </summary>
        private void KillAcCoreConsoleProcess()
        {
            try
            {
                if (m_processRunningId > 0)
                {
                    using Process proc = Process.GetProcessById(m_processRunningId);
                    if (proc != null)
                    {
                        proc.Kill();
                        m_processRunningId = -1;
                    }
                }
            }
            catch (Exception)
            {
                m_processRunningId = -1;
            }
        }

        /// <summary>
        /// Never kills; it only resets the stored id when the process has exited or can no longer
        /// be found.
        /// </summary>
        private void CheckProcessStatus()
        {
            try
            {
                if (m_processRunningId > 0)
                {
                    using Process proc = Process.GetProcessById(m_processRunningId);
                    if (proc == null || proc.HasExited)
                    {
                        m_processRunningId = -1;
                    }
                }
            }
            catch (Exception)
            {
                m_processRunningId = -1;
            }
        }

        /// <summary>
        /// Copies the background design's last synchronized time to the active design as its
        /// temporary native value. Does nothing in sync mode, when either side has no design, or
        /// when the active application already is the background context.
        /// </summary>
        public void TransferBackgroundData2Foreground()
        {
            if (!m_isAsync || m_appContext == null || m_appContext.CurrentDesign == null)
            {
                return;
            }

            var nativeAppContext = GetActiveApplication();
            if (nativeAppContext == null || nativeAppContext.CurrentDesign == null || nativeAppContext == m_appContext)
            {
                return;
            }

            nativeAppContext.CurrentDesign.SetTempNativeLastSynchronizedTime(m_appContext.CurrentDesign.GetLastSynchronizedTime());
        }

        /// <summary>
        /// Example: a run with m_bFailed true reports Fail and one without failure reports Success,
        /// while a run that CancelCmd cleared reports Cancel whatever m_bFailed holds.
        /// </summary>
        protected void SendCommandEnd()
        {
            if (m_endCmdCallback != null)
            {
                if(m_isInProgress)
                {
                    m_endCmdCallback.Invoke(m_bFailed ? EMXCommandReturnStatus.Fail : EMXCommandReturnStatus.Success);
                }
                else
                {
                    m_endCmdCallback.Invoke(EMXCommandReturnStatus.Cancel);
                }
            }
        }

        /// <summary>
        /// Null is ignored, so a callback once set cannot be cleared through this setter.
        /// </summary>
        public EMXDataCmdManager.CommandEndCallback CommandEndCallback
        {
            set
            {
                if(value != null)
                {
                    m_endCmdCallback = value;
                }
            }
        }

        protected Autodesk.Mechatronics.Core.Application GetActiveApplication()
        {
            return ClientGlobalData.GetInstance().MtApplicationMgr.ActiveApplication;
        }

        /// <summary>
        /// Names a per-run registry node and user folder from one new GUID without dashes; both are
        /// passed to the console through /isolate and removed by CleanupRegFiles.
        /// </summary>
        private class EMXIsoCoreConHelper
        {
            private string m_regNodeName = string.Empty;
            private string m_folderName = string.Empty;

            public EMXIsoCoreConHelper()
            {
                Guid guid = Guid.NewGuid();
                string prefix = guid.ToString();
                prefix = prefix.Replace("-", string.Empty);
                RegNodeName = @"ACE_EMX_" + prefix;

                // Only the shared parent folder is created here; the per-run subfolder is just
                // named, and CleanupRegFiles deletes it if it exists.
                string tempFolder = System.IO.Path.Combine(Path.GetTempPath(), "EMXCoreConsole");
                if (!Directory.Exists(tempFolder))
                {
                    Directory.CreateDirectory(tempFolder);
                }

                FolderName = Path.Combine(tempFolder, prefix);
            }

            public string RegNodeName
            {
                get
                {
                    return m_regNodeName;
                }
                set
                {
                    m_regNodeName = value;
                }
            }

            public string FolderName
            {
                get
                {
                    return m_folderName;
                }
                set
                {
                    m_folderName = value;
                }
            }

            public void CleanupRegFiles()
            {
                // cleanup registry tree
                if (!string.IsNullOrEmpty(RegNodeName))
                {
                    string userKey = HostApplicationServices.Current.UserRegistryProductRootKey;
                    // The last segment of the product root key is replaced by CoreUser under
                    // Software\AppDataLow, so for example A\B\C becomes
                    // Software\AppDataLow\A\B\CoreUser. A key with no backslash skips the registry
                    // step.
                    if (userKey.LastIndexOf('\\') >= 0)
                    {
                        userKey = @"Software\AppDataLow\" + userKey.Substring(0, userKey.LastIndexOf('\\')) + @"\CoreUser";
                        using (RegistryKey reg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(userKey, true))
                        {
                            if (reg != null)
                            {
                                // The node is looked up case-insensitively first because
                                // DeleteSubKeyTree throws when the subkey does not exist.
                                bool nodeFound = false;
                                string[] subkeys = reg.GetSubKeyNames();
                                foreach (string nodeName in subkeys)
                                {
                                    if (string.Equals(nodeName, RegNodeName, StringComparison.OrdinalIgnoreCase))
                                    {
                                        nodeFound = true;
                                        break;
                                    }
                                }
                                if (nodeFound)
                                {
                                    reg.DeleteSubKeyTree(RegNodeName);
                                }
                            }
                        }
                    }
                    // The name is cleared even when no key was found, so a repeated call skips
                    // this step.
                    RegNodeName = string.Empty;
                }

                // cleanup temp user folder
                if (!string.IsNullOrEmpty(FolderName))
                {
                    if (Directory.Exists(FolderName))
                    {
                        try
                        {
                            // Deletion failures are ignored, and the folder name is cleared either
                            // way.
                            Directory.Delete(FolderName, true);
                        }
                        catch (Exception)
                        {
                            // ignore
                        }
                    }
                    FolderName = string.Empty;
                }
            }
        }
    }
}
