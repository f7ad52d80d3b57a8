/*
 * Holds a machine's detail data for the view and turns view actions into interactor calls and
 * router navigation. The view sets Machine first. ActionGetAttachmentsStart then asks the
 * interactor, which answers through one of the two ActionGetAttachmentsCompleted overloads. Those
 * either fill the two attachment collections and refresh the view, or show an alert on the view's
 * page.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Renrazo.Entities;

namespace Renrazo.Logic.MachineDetail
{
    /// <summary>
    /// Machine detail presenter.
    /// </summary>
    public class MachineDetailPresenter : IMachineDetailDataPresenter, IMachineDetailInputActionPresenter, IMachineDetailOutputActionPresenter
    {
        #region fields/properties

        private IMachineDetailRouter _router;
        private IMachineDetailView _view;
        private IMachineDetailInteractor _interactor;

        #endregion

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="view"></param>
        public MachineDetailPresenter(IMachineDetailView view)
        {
            _view = view;
            // The router and the interactor are built here and never replaced. The interactor gets
            // this presenter so that it can send its results back.
            _router = new MachineDetailRouter(view);
            _interactor = new MachineDetailInteractor(this);
        }

        #endregion
        
        #region interface (detail data)

        public MachineEntity Machine { get; set; }

        public ObservableCollection<RegistryFieldsEntity> Extras { get; set; }

        public ObservableCollection<AttachmentsEntity> Attachments { get; set; }

        public ObservableCollection<AttachmentsEntity> ExternalAttachments { get; set; }

        #endregion

        #region inout action

        /// <summary>
        /// Fetch attachments action.
        /// </summary>
        public void ActionGetAttachmentsStart()
        {
            // Machine must be set before this call, or reading its Id throws.
            _interactor.GetAttachments(Machine.Id);
        }

        #endregion

        #region output action

        /// <summary>
        /// Get machine attachments completed action.
        /// </summary>
        /// <param name="attachments"></param>
        public void ActionGetAttachmentsCompleted(AttachmentsResponseEntity attachments)
        {
            // The list is sorted twice. OrderBy is stable, so attachments end up grouped by
            // folder, and each folder keeps the file-name order from the first sort. For example,
            // "b/x.pdf", "a/z.pdf" and "a/y.pdf" become "a/y.pdf", "a/z.pdf" and "b/x.pdf". The
            // result is a lazy query, so each Where below runs both sorts again.
            var list = new ObservableCollection<AttachmentsEntity>(attachments.Attachments.OrderBy(a => Path.GetFileName(a.Path))).OrderBy(a => a.Path.Replace(Path.GetFileName(a.Path), ""));
            // External and internal attachments go into new collections. The view only sees them
            // after UpdateView raises its change notification.
            ExternalAttachments =
                new ObservableCollection<AttachmentsEntity>(list.Where(a => a.Esterno));
            Attachments =
                new ObservableCollection<AttachmentsEntity>(list
                    .Where(a => !a.Esterno));
            _view.UpdateView();
        }

        /// <summary>
        /// The failure is written to the console, and the user sees an alert on the view's current
        /// page.
        /// </summary>
        public async void ActionGetAttachmentsCompleted( System.Exception e)
        {
            System.Console.WriteLine(e);
            await _view.CurrentPage.DisplayAlert("Errore", "Non è stato possibile recuperare gli allegati in questo momento.", "Chiudi");
        }
       

        #endregion

        #region navigation action

        public void ActionGoToNewMaintenance()
        {
            _router.GoToNewMaintenance(this.Machine);
        }

        #endregion


    }
}
