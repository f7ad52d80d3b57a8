using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using Renrazo.Entities;
using Renrazo.Managers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Renrazo.Logic.MaintenanceDetail
{
    /// <summary>
    /// Maintenance detail view binder.
    /// </summary>
    public class MaintenanceDetailViewBinder : Utilities.BaseViewModel, IMaintenanceDetailView
    {
        #region fields/properties

        private IMaintenanceDetailInputActionPresenter _presenter;
        private IMaintenanceDetailDataPresenter _dataPresenter;

        #endregion
       
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="page"></param>
        /// <param name="maintenance"></param>
        public MaintenanceDetailViewBinder(MaintenanceDetailPage page, MaintenanceEntity maintenance)
        {
            MaintenanceDetailPresenter presenter = new MaintenanceDetailPresenter(this, maintenance);
            _presenter = presenter;
            _dataPresenter = presenter;
            CurrentPage = page;

            OpenAttachmentCommand = new Command<AttachmentsEntity>(attachment => {
                this.OpenAttachment(attachment);
            });
        }

        #endregion

        #region events

        public MaintenanceDetailPage CurrentPage { get; }

        /// <summary>
        /// Command to be passed to the open attachment button.
        /// </summary>
        public System.Windows.Input.ICommand OpenAttachmentCommand { get; set; }

        /// <summary>
        /// Returns the maintenance data.
        /// </summary>
        public MaintenanceEntity Maintenance => _dataPresenter.Maintenance;

        /// <summary>
        /// Returns the machine data.
        /// </summary>
        public MachineEntity Machine => _dataPresenter.Machine;

        /// <summary>
        /// Returns the form data.
        /// </summary>
        public MaintenanceFormEntity MaintenanceData => _dataPresenter.MaintenanceData;

        /// <summary>
        /// Returns the fitter user data.
        /// </summary>
        public UserEntity User => _dataPresenter.User;

        /// <summary>
        /// Returns the attachments
        /// </summary>
        public ObservableCollection<AttachmentsEntity> Attachments => _dataPresenter.Attachments;

      
        #endregion

        #region logic

        /// <summary>
        /// Update data/elements binded to the Maintenance detail view.
        /// </summary>
        public void UpdateView()
        {
            this.OnPropertyChanged("MaintenanceData");
            this.OnPropertyChanged("Attachments");
        }

        /// <summary>
        /// Call action request print
        /// </summary>
        public void RequestServerPrint()
        {
            _presenter.ActionRequestServerPrint();
        }

        /// <summary>
        /// Call action request pdf
        /// </summary>
        public void RequestPdf()
        {
            _presenter.ActionRequestPdf();
        }

        /// <summary>
        /// Opens the attachment URL in a browser
        /// </summary>
        /// <param name="att"></param>
        private async void OpenAttachment(AttachmentsEntity att)
        {
            Uri uri = new Uri(att.Esterno
                ? SessionManager.Instance.BaseAttachmentsApi + "external-files?app=true&richiesta=" +
                  Uri.EscapeDataString(att.Path)
                : SessionManager.Instance.BaseAttachmentsApi + "files?app=true&richiesta=" + Uri.EscapeDataString(att.Path));
            HttpWebResponse response = null;
            var request = (HttpWebRequest) WebRequest.Create(uri);
            request.Method = "HEAD";
            try
            {
                response = (HttpWebResponse) await request.GetResponseAsync();
                Console.WriteLine(string.Format("Remote file shoudl exist: {0}", response.StatusCode));
                await Launcher.OpenAsync(uri);
            }
            catch (WebException wex)
            {
                Console.WriteLine(wex);
                await CurrentPage.DisplayAlert("Avviso", "Il file selezionato non è al momento raggiungibile",
                    "Chiudi");
            }
            finally
            {
                if (response != null) response.Close();
            }
        }

        #endregion

    }
}
