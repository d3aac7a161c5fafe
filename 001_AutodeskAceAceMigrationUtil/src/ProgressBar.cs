/*
 * Runs the selected migration processes on a background thread while this dialog shows progress,
 * and closes the dialog and its owner when done. When the form is shown, it starts RunTask on an
 * STA background thread. RunTask walks each selected settings item twice: once to count the
 * processes that will run, then to run them. The worker reports progress through Invoke-marshalled
 * helpers that touch controls only on the UI thread. m_waitEvent is shared by the worker, each
 * process and the cancel button; it pauses the worker between processes while the cancel prompt is
 * open.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

using Autodesk.Ace.AceMigrationUtil.Properties;

namespace Autodesk.Ace.AceMigrationUtil
{
    /// <summary>
    /// Summary description for ProgressBar.
    /// </summary>
    public partial class ProgressBar : Form
    {
        #region Member Variable

        /// <summary>
        /// update the label which displaying the status information
        /// </summary>
        /// <param name="migrationItemName"></param>
        /// <param name="completeProcessNumber"></param>
        /// <param name="processCount"></param>
        public delegate void UpdateLabelStatus(string migrationItemName, int completeProcessNumber, int processCount);
        /// <summary>
        /// Set by the caller; receives the item name, completed count and total, in that order.
        /// </summary>
        public UpdateLabelStatus m_UpdateStatus = null;
        /// <summary>
        /// Non-null from Shown until a confirmed cancel; ExecuteDBProcess treats null as "aborted"
        /// and leaves the dialog hidden.
        /// </summary>
        private Thread m_ProcessThread = null;
        /// <summary>
        /// The process most recently started, so a cancel can stamp the abort message on it.
        /// </summary>
        private FileProcess m_currentProcess = null;
        /// <summary>
        /// Starts signalled, so the first WaitOne in RunTask passes at once; cancelButton_Click
        /// resets it to hold the worker before its next process.
        /// </summary>
        private AutoResetEvent m_waitEvent = new AutoResetEvent(true);

        #endregion

        #region Constructor

        /// <summary>
        /// default constructor
        /// </summary>
        public ProgressBar()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #endregion

        #region MigrationHandler Functions

        private delegate void ShowProgressDelegate(int totalStep, int currentStep, string text);
        /// <summary>
        /// diplay the progress bar
        /// </summary>
        /// <param name="totalStep"></param>
        /// <param name="currentStep"></param>
        /// <param name="text"></param>
        private void ShowProgress(int totalStep, int currentStep, string text)
        {
            // Worker-thread calls are re-sent with Invoke, which blocks the worker until the UI
            // thread has applied the update.
            if (InvokeRequired)
            {
                ShowProgressDelegate showProgressDeleg = new ShowProgressDelegate(ShowProgress);
                Invoke(showProgressDeleg, new object[] { totalStep, currentStep, text });
                return;
            }

            // The dialog is hidden while a merge DBProcess runs in ExecuteDBProcess, and updates
            // are dropped during that time.
            if (Visible)
            {
                //set the range of the processProgressBar
                processProgressBar.Maximum = totalStep;

                //set the percentage be shown in the processProgressBar
                processProgressBar.Value = currentStep;

                //show a certain item's migration process progress text
                itemsProgressLabel.Text = string.Format(CultureInfo.CurrentCulture, "{0} ({1}/{2})", Common.GetElementName(text), currentStep, totalStep);
                // Refresh repaints at once. The title keeps everything up to and including its
                // first '-' and appends the element name, so "Migrating - A" becomes "Migrating -
                // B". With no '-', IndexOf returns -1 and the title becomes a space plus the name.
                itemsProgressLabel.Refresh();

                //show the progression process
                Text = Text.Substring(0, Text.IndexOf('-') + 1) + " " + Common.GetElementName(text);

                //clear label
                fromFileLabel.Text = string.Empty;
                // A new step starts with empty file labels; UpdateProgressBar fills them as the
                // process reports files.
                toFileLabel.Text = string.Empty;
            }
        }

        private delegate void UpdateProgressBarDelegate(int totalStep, int currentStep, string source, string dest);
        /// <summary>
        /// update the status in the progress bar
        /// </summary>
        /// <param name="totalStep"></param>
        /// <param name="currentStep"></param>
        /// <param name="source"></param>
        /// <param name="dest"></param>
        private void UpdateProgressBar(int totalStep, int currentStep, string source, string dest)
        {
            // This method is handed to each process as its UpdateStatus callback, so it is usually
            // called on the worker thread and must marshal.
            if (InvokeRequired)
            {
                UpdateProgressBarDelegate updateProgreeBarDeleg
                    = new UpdateProgressBarDelegate(UpdateProgressBar);
                Invoke(updateProgreeBarDeleg, new object[] { totalStep, currentStep, source, dest });
                return;
            }

            // Maximum is set before Value, so a Value up to the new total stays inside the bar's
            // range.
            if (Visible)
            {
                //set the range of the processProgressBar
                processProgressBar.Maximum = totalStep;

                //set the percentage be shown in the processProgressBar
                processProgressBar.Value = currentStep;

                //show the migration process text
                fromFileLabel.Text = Common.SquishPath(source, 60, 38, 22);
                fromFileLabel.Refresh();
                toFileLabel.Text = Common.SquishPath(dest, 60, 38, 22);
                toFileLabel.Refresh();
            }
        }
        /// <summary>
        /// update finish state and close dialog
        /// </summary>
        private void ProcessFinished()
        {
            // Called from the worker at the end of RunTask and from the UI thread after a
            // confirmed cancel.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(ProcessFinished));
                return;
            }

            // close ProgressBar control
            Close();
            // Closing the owner as well shuts down the whole dialog chain, not just the progress
            // window.
            if (Owner != null)
            {
                Owner.Close();
            }
        }

        /// <summary>
        /// update the label display
        /// </summary>
        /// <param name="totalStep"></param>
        /// <param name="currentStep"></param>
        /// <param name="text"></param>
        private void UpdateProcessStatus(int totalStep, int currentStep, string text)
        {
            try
            {
                // An exception raised by the callback inside Invoke comes back to this thread and
                // lands in the catch below.
                if (InvokeRequired)
                {
                    if (m_UpdateStatus != null)
                    {
                        // The parameters are reordered here: the text goes first and the total
                        // goes last, to match UpdateLabelStatus.
                        Invoke(m_UpdateStatus, new object[] { text, currentStep, totalStep });
                    }
                }
                else if (m_UpdateStatus != null)
                {
                    m_UpdateStatus.Invoke(text, currentStep, totalStep);
                }
            }
            catch (Exception ex)
            {
                TaskDlg.ShowDialog(this, ex.Message);
            }
        }

        private delegate void ExecuteDBProcessDelegate(FileProcess process);
        /// <summary>
        /// Runs a merge DBProcess on the UI thread with this dialog hidden, then shows it again
        /// unless the run was cancelled.
        /// </summary>
        private void ExecuteDBProcess(FileProcess process)
        {
            if (InvokeRequired)
            {
                ExecuteDBProcessDelegate updateProgreeBarDeleg
                    = new ExecuteDBProcessDelegate(ExecuteDBProcess);
                Invoke(updateProgreeBarDeleg, new object[] { process });
                return;
            }

            if (Visible)
            {
                Visible = false;
            }

            // Stores the StartProcess result in IsComplete and tests it; a failure raises the same
            // cancel prompt as the button.
            if (!(process.IsComplete = process.StartProcess()))
            {
                cancelButton_Click(null, EventArgs.Empty);
            }

            // Once the user has aborted, the dialog and its owner are closed and stay so.
            if (!Visible && m_ProcessThread != null)
            {
                // Only reached while the worker is still alive; Owner is refreshed to repaint
                // behind the restored dialog.
                Visible = true;
                Owner.Refresh();
            }
        }

        private delegate void ExecuteDBProcessWithoutAbortDelegate(FileProcess process);
        /// <summary>
        /// Runs on the UI thread without hiding the dialog; the result is recorded but never
        /// checked.
        /// </summary>
        private void ExecuteDBProcessWithoutAbort(FileProcess process)
        {
            if (InvokeRequired)
            {
                ExecuteDBProcessWithoutAbortDelegate updateProgreeBarDeleg
                    = new ExecuteDBProcessWithoutAbortDelegate(ExecuteDBProcessWithoutAbort);
                Invoke(updateProgreeBarDeleg, new object[] { process });
                return;
            }

            // need not visualize and can't cancel the copy execution.
            process.IsComplete = process.StartProcess();
        }

        #endregion

        #region Event Processs

        /// <summary>
        /// run the migration process
        /// </summary>
        private void RunTask()
        {
            // Any exception escaping the loops ends the run silently, and ProcessFinished is then
            // skipped.
            try
            {
                // The dictionary key of each item is used as the item name in titles and status
                // callbacks.
                IDictionaryEnumerator migrationEnum = (IDictionaryEnumerator)MigrationSettings.Instance.SettingData.GetEnumerator();
                while (migrationEnum.MoveNext())
                {
                    // move to next item
                    EntriesInfo item = migrationEnum.Value as EntriesInfo;
                    if (item == null || !item.selected)
                    {
                        continue;
                    }

                    // calculate total process
                    int totalProcess = 0;
                    // The first pass counts only processes that the second pass will run, so the
                    // counter ends equal to the total. For example, an entry with three processes,
                    // one of them invalid, adds 2.
                    IDictionaryEnumerator itemEnum = (IDictionaryEnumerator)item.entryData.GetEnumerator();
                    while (itemEnum.MoveNext())
                    {
                        EntryInfo entry = itemEnum.Value as EntryInfo;
                        if (entry == null || !entry.selected || entry.processes.Count == 0)
                        {
                            continue;
                        }

                        foreach (FileProcess process in entry.processes)
                        {
                            if (process == null || !process.IsValid || !process.Visible)
                            {
                                continue;
                            }

                            ++totalProcess;
                        }
                    }
                    // An item with nothing to run is skipped before any progress is shown for it.
                    if (0 == totalProcess)
                    {
                        continue;
                    }

                    FileProcess currentProcess = null;

                    // execute process
                    itemEnum.Reset();
                    // The counter restarts for each item, so the bar and status show progress
                    // within the current item only.
                    int completeProcessNum = 0;
                    while (itemEnum.MoveNext())
                    {
                        // move to sub-item
                        EntryInfo entry = itemEnum.Value as EntryInfo;
                        if (entry == null || !entry.selected)
                        {
                            continue;
                        }

                        ArrayList entryProcesses = entry.processes;
                        for (int i = 0; i < entryProcesses.Count; i++)
                        {
                            // A failing process records its message in ErrMsg, and the loop moves
                            // on to the next process.
                            try
                            {
                                //wait for user input
                                m_waitEvent.WaitOne();
                                //allow input
                                m_waitEvent.Set();

                                FileProcess process = entryProcesses[i] as FileProcess;
                                currentProcess = process;
                                // This is the same filter as the counting pass, which keeps
                                // completeProcessNum and totalProcess in step.
                                if (process == null || !currentProcess.IsValid || !currentProcess.Visible)
                                {
                                    continue;
                                }

                                // The shared gate is given to the process, and the process is
                                // remembered so a cancel can mark it.
                                currentProcess.waitEvent = m_waitEvent;
                                m_currentProcess = currentProcess;

                                // need not visualize progress bar and state bar.
                                if (currentProcess is DBProcess && currentProcess.CopyMergeOption.Equals("IDS_OPTION_MERGE"))
                                {
                                    // Merge DB processes skip ShowProgress and run through the UI
                                    // thread; the count goes up whether or not they succeeded.
                                    ExecuteDBProcess(currentProcess);
                                    UpdateProcessStatus(totalProcess, ++completeProcessNum, migrationEnum.Key.ToString());
                                    continue;
                                }

                                // show the progress bar
                                ShowProgress(totalProcess, completeProcessNum, migrationEnum.Key.ToString());

                                // update the progress bar
                                currentProcess.UpdateStatus = new FileProcess.UpdateProgressBar(UpdateProgressBar);

                                // start a process
                                if (currentProcess is DBProcess && currentProcess.ProcessType.Equals("DefaultCatalogDBProcess")
                                    && currentProcess.CopyMergeOption.Equals("IDS_OPTION_COPY"))
                                {
                                    // The default catalog DB copy also runs on the UI thread,
                                    // without hiding the dialog or prompting on failure.
                                    ExecuteDBProcessWithoutAbort(currentProcess);
                                }
                                else
                                {
                                    // Other processes run on this worker thread, so the UI stays
                                    // free to handle the cancel button.
                                    currentProcess.IsComplete = currentProcess.StartProcess();
                                }

                                // update status label
                                UpdateProcessStatus(totalProcess, ++completeProcessNum, migrationEnum.Key.ToString());
                            }
                            catch (Exception ex)
                            {
                                if (currentProcess != null)
                                {
                                    currentProcess.ErrMsg = ex.Message;
                                }
                                continue;
                            }
                        }
                    }
                }

                // Reached once every item has run, and closes the dialog and its owner.
                ProcessFinished();

            }
            catch (Exception)
            {
                //nothing
            }
        }

        /// <summary>
        /// begin the migration process
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">event</param>
        private void ProgressBar_Shown(object sender, EventArgs e)
        {
            // start a thread to execute process
            m_ProcessThread = new Thread(new ThreadStart(RunTask));
            // As a background thread, it does not keep the application process alive on its own.
            m_ProcessThread.IsBackground = true;
            // Apartment state must be set before Start; it cannot be changed after the thread
            // runs.
            m_ProcessThread.SetApartmentState(System.Threading.ApartmentState.STA);
            m_ProcessThread.Start();
        }
        /// <summary>
        /// cancel the migration process
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            // Closes the gate so the worker stops at its next WaitOne while the prompt is open; a
            // process already running keeps going.
            m_waitEvent.Reset();
            if (TaskDlg.Show(this, "AceMigrationUtil.CancelMigration") == TaskDlgButtonID.Yes)
            {
                // cancel migrate
                if (m_ProcessThread != null)
                {
                    // Clearing the field after Abort tells ExecuteDBProcess not to show the dialog
                    // again.
                    m_ProcessThread.Abort();
                    m_ProcessThread = null;

                    if (m_currentProcess != null)
                    {
                        m_currentProcess.ErrMsg = Resources.IDS_USER_ABORT_EXECUTING;
                    }
                    Refresh();
                }
                // Closes the dialog and its owner even when no worker thread is present.
                ProcessFinished();
            }
            else
            {
                // Declining still marks a current merge DBProcess as aborted, since its failure is
                // what led here from ExecuteDBProcess.
                if (m_currentProcess != null && m_currentProcess is DBProcess && m_currentProcess.CopyMergeOption.Equals("IDS_OPTION_MERGE"))
                {
                    m_currentProcess.ErrMsg = Resources.IDS_USER_ABORT_EXECUTING;
                }
                // Reopens the gate so the worker continues with its next process.
                m_waitEvent.Set();
            }
        }

        #endregion
    }
}
