/*
 * Calls the shared RemoteDataManager data service for a maintenance record's details, attachments,
 * a server print and a PDF, and passes each outcome to the presenter given at construction. Each
 * public method awaits one remote call keyed by the maintenance id, checks the response's Event,
 * and calls the matching presenter overload: Element on success, Error on error. Because the
 * methods are async void, callers only start them and see results through those callbacks, in
 * whatever order the calls finish.
 */
using System.Linq;
using Renrazo.Entities;
using Renrazo.Managers;
using Renrazo.Utilities;


namespace Renrazo.Logic.MaintenanceDetail
{
    public class MaintenanceDetailInteractor : IMaintenanceDetailInteractor
    {
        #region Params
        /// <summary>
        /// Receives every completion callback; it is the only way results leave this class.
        /// </summary>
        private IMaintenanceDetailOutputActionPresenter _presenter;
        #endregion

        #region Constructor
        public MaintenanceDetailInteractor(IMaintenanceDetailOutputActionPresenter presenter)
        {
            _presenter = presenter;
        }
        #endregion
        #region InputActions
        public async void GetMaintenanceDetail(int idMaintenance)
        {
            var resp = 
                await RemoteDataManager.Instance.DataService.GetMaintenanceData(idMaintenance);

            // Events other than success and error fall through the switch, so the presenter is not
            // called and the request ends without any feedback.
            switch (resp.Event)
            {
                case OutcomeEvents.success:
                    _presenter.ActionGetMaintenanceDataCompleted(resp.Element);
                    return;
                case OutcomeEvents.error:
                    _presenter.ActionGetMaintenanceDataCompleted(resp.Error);
                    return;
            }
        }

        public async void GetMaintenanceAttachments(int idMaintenance){
            var resp = 
                await RemoteDataManager.Instance.DataService.GetAttachments(idMaintenance.ToString(), true);

            switch (resp.Event)
            {
                case OutcomeEvents.success:
                    // Drops archived attachments and any whose Path contains the "apparecchiature"
                    // segment (an ordinal, case-sensitive match), replacing the list on the
                    // response before it is handed on; e.g. three attachments, one archived and
                    // one under that segment, leave one.
                    resp.Element.Attachments = 
                            resp.Element.Attachments.Where(a => !a.Archived && !a.Path.Contains("apparecchiature"))
                                .ToList();

                    _presenter.ActionGetMaintenanceAttachmentsCompleted(resp.Element);
                    return;
                case OutcomeEvents.error:
                    _presenter.ActionGetMaintenanceAttachmentsCompleted(resp.Error);
                    return;
            }
        }

        public async void DoServerPrint(int idMaintenance)
        {
            var resp =
                await RemoteDataManager.Instance.DataService.ServerPrint(idMaintenance.ToString());
            
            switch (resp.Event)
            {
                case OutcomeEvents.success:
                    _presenter.ActionServerPrintCompleted(resp.Element);
                    return;
                case OutcomeEvents.error:
                    _presenter.ActionServerPrintCompleted(resp.Error);
                    return;
            }
        }

        public async void DoGetPdf(int idMaintenance)
        {
            // On success the response's HtmlString is a relative path that the router later turns
            // into a full URL.
            var resp =
                await RemoteDataManager.Instance.DataService.GetPdf(idMaintenance.ToString());
            
            switch (resp.Event)
            {
                case OutcomeEvents.success:
                    _presenter.ActionGetPdfCompleted(resp.Element);
                    return;
                case OutcomeEvents.error:
                    _presenter.ActionGetPdfCompleted(resp.Error);
                    return;
            }
        }
        #endregion
    }
}
