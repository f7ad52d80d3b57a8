using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows.Input;
using Renrazo.Entities;
using Renrazo.Managers;
using Renrazo.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Renrazo.Logic.MachineDetail
{
	/// <summary>
	/// Facade che lega la View al Presenter.
	/// Fa da mediatore tra View, Presenter e Interactor. In rari casi può servire anche ad agire da mediatore
	/// tra Presenter e Interactor (su eventi asincroni, come intercettare il signout dell'utente) per mandare via
	/// l'utente dalla schermata. Nei casi meno rari, ovviamente, intercetta i comandi del presenter e fa istanziare
	/// alla View il Command della nuova schermata da mostrare all'utente mediante la navigazione
	/// </summary>
	public class MachineDetailViewBinder : BaseViewModel, IMachineDetailView
	{
        private IMachineDetailDataPresenter _dataPresenter;
        private IMachineDetailInputActionPresenter _presenter;

        public ICommand OpenAttachmentCommand { get; set; }

        public MachineDetailViewBinder(MachineDetailPage page, MachineEntity machine) : base()
        {
            CurrentPage = page;
            var dataPresenter = new MachineDetailPresenter(this);
            _dataPresenter = dataPresenter;
            _presenter = dataPresenter;
            _dataPresenter.Machine = machine;
            
            _presenter.ActionGetAttachmentsStart();

            try
            {
                _dataPresenter.Extras =
                    new ObservableCollection<RegistryFieldsEntity>(
                        SessionManager.Instance.Machines.Extras.Where(e => e.IdMachine == machine.Id));
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            OpenAttachmentCommand = new Command<AttachmentsEntity>((arg) => OpenAttachment(arg));
        }

        /// <summary>
        /// Riferimento alla View inviato dalla MainPage per avere accesso a Backstack per la gestione della navigazione
        /// </summary>
        public MachineDetailPage CurrentPage { get; }

        /// <summary>
        /// Proprietà che rende accessibile alla View un riferimento agli oggetti del dominio. L'oggetto è generico e per esplicitarne
        /// il tipo è necessario fare un cast. Per evitare i cast si suggerisce di utilizzare l'approccio metodo+proprietà utilizzato per
        /// ActionGetEntityDetailStart.
        /// E' la proprietà che conserva lo stato della entità del dominio.  In Xamarin il pattern MVVM prevede che la View mantenga
        /// in cache lo stato dell'entity, oltre ad avere i BindingContext per mostrare all'utente l'entity.
        /// </summary>
        public MachineEntity Machine
        {
	        get => _dataPresenter.Machine;
	        set
            {
                _dataPresenter.Machine = value;
                OnPropertyChanged("Machine");
            }
        }

        /// <summary>
        /// Proprietà che rende accessibile alla View un riferimento agli oggetti del dominio. L'oggetto è generico e per esplicitarne
        /// il tipo è necessario fare un cast. Per evitare i cast si suggerisce di utilizzare l'approccio metodo+proprietà utilizzato per
        /// ActionGetEntityDetailStart.
        /// E' la proprietà che conserva lo stato della entità del dominio.  In Xamarin il pattern MVVM prevede che la View mantenga
        /// in cache lo stato dell'entity, oltre ad avere i BindingContext per mostrare all'utente l'entity.
        /// </summary>
        public ObservableCollection<RegistryFieldsEntity> Extras
        {
            get => _dataPresenter.Extras;
            set
            {
                _dataPresenter.Extras = value;
                OnPropertyChanged("Extras");
            }
        }
        
        public ObservableCollection<AttachmentsEntity> Attachments
        {
            get => _dataPresenter.Attachments;
            set
            {
	            _dataPresenter.Attachments = value;
	            OnPropertyChanged("Attachments");
            }
        }
        
        public ObservableCollection<AttachmentsEntity> ExternalAttachments
        {
            get => _dataPresenter.ExternalAttachments;
            set
            {
	            _dataPresenter.ExternalAttachments = value;
	            OnPropertyChanged("ExternalAttachments");
            }
        }

        /// <summary>
        /// View -> View
        /// </summary>
        public void UpdateView()
        {
           
            OnPropertyChanged("Machine");
            OnPropertyChanged("Extras");
            OnPropertyChanged("Attachments");
            OnPropertyChanged("ExternalAttachments");
        }


        private async void OpenAttachment(AttachmentsEntity att)
        {
	        var uri = new Uri(att.Esterno ? SessionManager.Instance.BaseAttachmentsApi + "external-files?app=true&richiesta=" + Uri.EscapeDataString(att.Path) :  SessionManager.Instance.BaseAttachmentsApi + "files?app=true&richiesta=" + Uri.EscapeDataString(att.Path));
            HttpWebResponse response = null;
            var request = (HttpWebRequest)HttpWebRequest.Create(uri);
            request.Method = "HEAD";

            try
            {
                response = (HttpWebResponse) await request.GetResponseAsync();
                Console.WriteLine($"Remote file shoudl exist: {response.StatusCode}");
                await Launcher.OpenAsync(uri);

            }
            catch (WebException e)
            {
                Console.WriteLine(e);
                await CurrentPage.DisplayAlert("Avviso", "Il file selezionato non è al momento raggiungibile", "Chiudi");
            }
            finally
            {
                response?.Close();
            }
        }

        #region Comandi e Interazioni con il presenter

        /// <summary>
        /// Probabilmente avrà il Binding con qualche Command per l'input utente (click, tap, change textbox, ecc.), e intercetta visualizza qual'è
        /// l'inputAction da far eseguire al presenter.
        /// Passa alla presenter with greetings
        /// View -> Presenter
        /// </summary>
        public void GoToNewMaintenance()
        {
            _presenter.ActionGoToNewMaintenance();
        }
		#endregion
	}
}
