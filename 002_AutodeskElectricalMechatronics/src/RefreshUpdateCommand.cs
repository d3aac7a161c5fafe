/*
 * Refreshes the Mechatronics data from a project database. OnUpdate maps the database through
 * DsToMtCoreDataMapper into the runtime store, then passes the mapped drawing and connection sets
 * with the project's file ids to m_appContext. The base class calls OnUpdate with the live
 * database in sync mode or with the temp copy in async mode, and EndCmd closes the refresh UI and
 * reports the outcome.
 */
using System;
using AceMgdUtils;

namespace Autodesk.Electrical.Mechatronics
{
    public class RefreshUpdateCommand: EMXDataUpdateCommand
    {
        public RefreshUpdateCommand(EMXCommandRunningMode mode = EMXCommandRunningMode.BySetting) : base(mode)
        {
        }

        public override EMXDataUpdateCommand Clone()
        {
            return new RefreshUpdateCommand(EMXCommandRunningMode.BySetting);
        }

        public override void EndCmd()
        {
            ClientApp.EndRefreshUI();

            // The refresh timestamp is set only for a run that was not cancelled.
            if(m_isInProgress)
            {   
                ClientApp.SetRefreshTimestamp();
            }

            // A derived type that reports another command type and calls this method gets no end
            // notice from here.
            if(CommandType == EMXDataUpdateCommandType.LOCALREFRESH)
            {
                SendCommandEnd();
            }
        }
        protected override void OnUpdate(string dbPath)
        {
            Autodesk.Electrical.Project.Project prj = ClientGlobalData.GetInstance().GetClientActiveProject();
            if (string.IsNullOrEmpty(dbPath) || m_appContext == null || prj == null)
            {
                return;
            }

            DsToMtCoreDataMapper mapper = new DsToMtCoreDataMapper(dbPath);
            mapper.CatalogDbPath = Autodesk.ACE.LispUtil.LispUtil.getCatalogFile();
            mapper.AltCatalogDbPath = ProjectUtil.GetAltCatalogFile();

            // In async mode, each OnCheckCancel the mapper raises calls CheckCancel, so a cancel
            // ends the mapping with OperationCanceledException.
            if (m_isAsync)
            {
                mapper.OnCheckCancel += dataMapper_OnCheckCancel;
            }
            try
            {
                mapper.UpdateMtDataStore();
            }
            catch (Exception e)
            {
                // rethrow cancellation exception, where it is handled by main process to cancel refresh
                if (e is OperationCanceledException || e is AggregateException || e is ObjectDisposedException )
                {
                    throw;
                }

                // Any other failure is wrapped with a stage marker, UpdateRuntimeMtStore here and
                // UpdateMtDocFragment for the document step, which tells the two steps apart.
                throw new EMXDataCmdManager.DataUpdateFailException(EMXDataUpdateFailExceptionType.UpdateRuntimeMtStore, e);
            }
            
            CheckCancel();
            try
            {
                m_appContext.UpdateDocuments(mapper.DrawingDataSet, mapper.ConnectionDataSet, prj.GetFileIds());
            }
            catch (Exception e)
            {
                // rethrow cancellation exception, where it is handled by main process to cancel refresh
                if (e is OperationCanceledException || e is AggregateException || e is ObjectDisposedException)
                {
                    throw;
                }

                throw new EMXDataCmdManager.DataUpdateFailException(EMXDataUpdateFailExceptionType.UpdateMtDocFragment, e);
            }
            
        }
        private void dataMapper_OnCheckCancel(object sender, EventArgs e)
        {
            CheckCancel();
        }

        public override EMXDataUpdateCommandType CommandType
        {
            get
            {
                return EMXDataUpdateCommandType.LOCALREFRESH;
            }
        }
    }
}
