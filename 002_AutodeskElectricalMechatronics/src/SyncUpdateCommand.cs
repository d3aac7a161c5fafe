/*
 * Extends the refresh with a shared sync: OnUpdate first runs the refresh, then syncs the snapshot
 * of m_appContext and records any non-success status in m_bFailed. EndCmd then removes the cancel
 * hookup. On failure it marks the location view refreshable and shows any version mismatch, then
 * reports the result through the end callback before closing the sync UI.
 */
using System;
using System.Linq;
using AceMgdUtils;

namespace Autodesk.Electrical.Mechatronics
{
    public class SyncUpdateCommand : RefreshUpdateCommand
    {
        public SyncUpdateCommand(EMXCommandRunningMode mode = EMXCommandRunningMode.BySetting) : base(mode)
        {
        }

        public override EMXDataUpdateCommand Clone()
        {
            return new SyncUpdateCommand(EMXCommandRunningMode.BySetting);
        }
        /// <summary>
        /// Runs only when online, with the location palette shown and a valid link file. Otherwise,
        /// outside ACE local mode, the location view is set back to refreshable and false is
        /// returned.
        /// </summary>
        public override bool CanExecute()
        {
            if (!ClientApp.IsOffline() && base.CanExecute() && ClientApp.IsValidLinkFile())
            {
                return true;
            }

            // Restore from stale state, if current navmgr is stale locationview
            var navMgr = ClientGlobalData.GetInstance().ClientNavMgr;
            if (navMgr != null && !GetActiveApplication().IsACELocalMode())
            {
                navMgr.SetLocationViewStatus(Autodesk.Electrical.Project.NavManager.LocationViewStatus.Refreshable);
            }

            return false;
        }
        protected override void OnUpdate(string dbPath)
        {
            if (string.IsNullOrEmpty(dbPath) || m_appContext == null)
            {
                return;
            }

            base.OnUpdate(dbPath);
            
            if (m_isAsync)
            {
                // The context's cancel checks are hooked only after the refresh, so they cover the
                // snapshot sync; EndCmd removes the handler.
                m_appContext.OnBufferAppCancelCheck += m_appContext_OnBufferAppCancelCheck;
            }

            // Any status other than EMXSYNC_SUCCESS counts as a failure, which SendCommandEnd
            // reports as Fail unless the run was cancelled.
            m_bFailed = m_appContext.syncSnapshot() !=  Autodesk.Mechatronics.Core.EMXSyncStatus.EMXSYNC_SUCCESS;  
        }

        /// <summary>
        /// Shows nothing unless the context reports a mismatched version; the dialog pairs this
        /// side's current version string with the other side's.
        /// </summary>
        private void ShowVersionMismatchSyncFailureMessage()
        {
            Autodesk.Mechatronics.Core.EMXVersionMgd versionMgd = m_appContext.getMismatchedVersion();

            if (null != versionMgd)
            {
                MDBAccessWrap mdbWrap = new MDBAccessWrap();
                Autodesk.Mechatronics.Core.EMXVersionMgd version = new Autodesk.Mechatronics.Core.EMXVersionMgd();
                mdbWrap.showEMXVersionError("mt_our_version_details", version.getCurrentVersionStr(), "mt_their_version_details", versionMgd.getCurrentVersionStr());
            }
        }

        public override void EndCmd()
        {
            if (m_isAsync && m_appContext != null)
            {
                m_appContext.OnBufferAppCancelCheck -= m_appContext_OnBufferAppCancelCheck;
            }

            if (m_bFailed)
            {
                var navMgr = ClientGlobalData.GetInstance().ClientNavMgr;
                if (navMgr != null)
                {
                    navMgr.SetLocationViewStatus(Autodesk.Electrical.Project.NavManager.LocationViewStatus.Refreshable);
                }
                //Displays Version mismatch error message 
                ShowVersionMismatchSyncFailureMessage();
            }

            SendCommandEnd();

            ClientApp.EndSyncUI();
            
        }

        /// <summary>
        /// Always true; the inherited setter still stores a value, but this getter never reads it.
        /// </summary>
        public override bool IsCheckVeto
        {
            get
            {
                return true;
            }
        }

        public override EMXDataUpdateCommandType CommandType
        {
            get
            {
                return EMXDataUpdateCommandType.SHARESYNC;
            }
        }

        private void m_appContext_OnBufferAppCancelCheck(object sender, EventArgs e)
        {
            CheckCancel();
        }
    }
}
