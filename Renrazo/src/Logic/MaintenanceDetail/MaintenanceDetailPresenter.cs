/*
 * Drives the maintenance detail screen: it owns a router and an interactor, keeps the loaded data
 * as properties, and turns interactor callbacks into view refreshes, alerts or navigation.
 * Construction stores the maintenance, looks up its machine in the session, and at once starts the
 * detail and attachment fetches, which finish independently and each call UpdateView. Print and
 * PDF requests run only when the view asks for them; a PDF result goes to the router, a print
 * result becomes a success or error alert.
 */
using System;
using System.Collections.ObjectModel;
using Renrazo.Entities;
using Renrazo.Managers;

namespace Renrazo.Logic.MaintenanceDetail
{
    public class MaintenanceDetailPresenter 
        : IMaintenanceDetailInputActionPresenter, IMaintenanceDetailOutputActionPresenter, IMaintenanceDetailDataPresenter
    {
        #region Params
        private IMaintenanceDetailView _view;
        private IMaintenanceDetailRouter _router;
        private IMaintenanceDetailInteractor _interactor;
        #endregion
        #region Constructor
        public MaintenanceDetailPresenter(IMaintenanceDetailView view, MaintenanceEntity maintenance)
        {
            _view = view;
            _router = new MaintenanceDetailRouter(view);
            // The interactor gets this instance so its results come back to the ...Completed
            // overloads below.
            _interactor = new MaintenanceDetailInteractor(this);

            // Must be set before the two fetches below, since both read Maintenance.Id.
            Maintenance = maintenance;
            // Find returns null when no session machine has this id; Machine then keeps its
            // default null.
            var mch = SessionManager.Instance.Machines.Machines.Find(m => m.Id == maintenance.Machine);
            if (mch != null)
            {
                Machine = mch;
            }
            // Neither call waits for its result, so the view can appear before MaintenanceData or
            // Attachments is set; consumers must tolerate both being null until the callbacks
            // arrive.
            ActionGetMaintenanceDataStart();
            ActionGetMaintenanceAttachmentsStart();
        }

        
        #endregion
        #region Properties
        public MaintenanceEntity Maintenance { get; set; }
        public MachineEntity Machine { get; set; }
        public MaintenanceFormEntity MaintenanceData { get; set; }
        public UserEntity User { get; set; }
        public ObservableCollection<AttachmentsEntity> Attachments { get; set; }
        #endregion

        #region Actions
        public void ActionGetMaintenanceDataStart()
        {
            _interactor.GetMaintenanceDetail(Maintenance.Id);
        }
        
        public void ActionGetMaintenanceAttachmentsStart()
        {
            _interactor.GetMaintenanceAttachments(Maintenance.Id);
        }

        public void ActionGetMaintenanceDataCompleted(MaintenanceFormEntity entity)
        {
            MaintenanceData = entity;
            _view.UpdateView();
        }

        public async void ActionGetMaintenanceDataCompleted(Exception e)
        {
            await _view.CurrentPage.DisplayAlert("Errore", "Non è stato possibile recuperare la manutenzione in questo momento.", "Chiudi");
            Console.WriteLine(e);    
        }

        public void ActionGetMaintenanceAttachmentsCompleted(AttachmentsResponseEntity attachments)
        {
            // Wraps the filtered list in a new collection, replacing the previous reference, which
            // is why the view refresh follows.
            Attachments = new ObservableCollection<AttachmentsEntity>(attachments.Attachments);
            _view.UpdateView();
        }

        public void ActionGetMaintenanceAttachmentsCompleted(Exception e)
        {
            // A failed attachment fetch is only logged; no alert is shown and Attachments keeps
            // its previous value.
            Console.WriteLine(e);    
        }

        public void ActionRequestServerPrint()
        {
            _interactor.DoServerPrint(Maintenance.Id);
        }

        public void ActionRequestPdf()
        {
            _interactor.DoGetPdf(Maintenance.Id);
        }

        public void ActionGetPdfCompleted(PdfResponseEntity responseEntity)
        {
            _router.GoToPdfPopupPage(responseEntity.HtmlString, Maintenance.Id);
        }
        
        public async void ActionGetPdfCompleted(Exception e)
        {
            await _view.CurrentPage.DisplayAlert("Errore", "Non è stato possibile recuperare il documento in questo momento.", "Chiudi");
            Console.WriteLine(e);    
        }

        public async void ActionServerPrintCompleted(PrintResponseEntity responseEntity)
        {
            // Status is compared case-insensitively, so "OK" or "Ok" count as success; any other
            // value shows the error alert.
            if (responseEntity.Status.ToLowerInvariant().Equals("ok"))
            {
                await _view.CurrentPage.DisplayAlert("Successo", "Il documento è stato mandato in stampa.", "Chiudi");
            }
            else
            {
                await _view.CurrentPage.DisplayAlert("Errore", "Non è stato possibile stampare il documento in questo momento.", "Chiudi");    
            }
        }

        public async void ActionServerPrintCompleted(Exception e)
        {
            await _view.CurrentPage.DisplayAlert("Errore", "Non è stato possibile stampare il documento in questo momento.", "Chiudi");
            Console.WriteLine(e);
        }
        #endregion
    }
}
