/*
 * Drives the new-maintenance screen: it loads the form for the selected machine through the
 * interactor, holds everything the view binds to, and packs the user's input into a
 * MaintenanceFormEntity for sending. The interactor is given this presenter and reports back
 * through two overload pairs, ActionGetMaintenanceFormCompleted and
 * ActionSendMaintenanceFormCompleted, each with a result overload and an Exception overload.
 * ActionSendMaintenanceData does nothing until a form has loaded, because it needs Form and Single
 * from the load callback. After a successful send the router pops the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Renrazo.Entities;
using Renrazo.Managers;
using Renrazo.Server.Error;
using Xamarin.Forms;

namespace Renrazo.Logic.NewMaintenance
{
    public class NewMaintenancePresenter : INewMaintenanceInputActionPresenter, INewMaintenanceOutputActionPresenter, INewMaintenanceDataPresenter
    {
        private INewMaintenanceView _view;
        private INewMaintenanceRouter _router;
        private INewMaintenanceInteractor _interactor;

        public List<string> MultipleFormTypes = new List<string>
        {
            "ManutenzioneStandard",
            "MaterialeManutenzione",
            "ContatoreManutenzione",
            "ProgrammazioneIntervento",
            "ChiamataManutenzione",
            "Vidimazione",
            "Contabilizzazione"
        };

        /// <summary>
        /// The option lists are copied from SessionManager once, here, so later changes to the
        /// session lists do not reach this screen. The seven multi-entry collections start empty.
        /// </summary>
        public NewMaintenancePresenter(INewMaintenanceView view)
        {
            _view = view;
            _router = new NewMaintenanceRouter(view);
            _interactor = new NewMaintenanceInteractor(this);
            Accountings = new ObservableCollection<AccountingMaintenanceFormEntity>();
            Calls = new ObservableCollection<CallMaintenanceFormEntity>();
            Counters = new ObservableCollection<CounterMaintenanceFormEntity>();
            Materials = new ObservableCollection<MaintenanceMaterialsFormEntity>();
            Programs = new ObservableCollection<ProgramMaintenanceFormEntity>();
            Signings = new ObservableCollection<SignedMaintenanceFormEntity>();
            Standard = new ObservableCollection<StandardMaintenanceFormEntity>();

            MachineTypes = new ObservableCollection<MachineType>(SessionManager.Instance.DataLists.MachineTypes);
            Machines = new ObservableCollection<MachineEntity>(SessionManager.Instance.Machines.Machines);
            Positions = new ObservableCollection<Location>(SessionManager.Instance.DataLists.Locations);
            Utilizers = new ObservableCollection<Worker>(SessionManager.Instance.DataLists.Workers);

            // Defaults to the current local time, but only the date part is sent.
            Date = DateTime.Now;
            Attachments = new ObservableCollection<AttachmentEntity>();
        }

        public ObservableCollection<MachineType> MachineTypes { get; set; }
        public ObservableCollection<MachineEntity> Machines { get; set; }
        public ObservableCollection<Location> Positions { get; set; }
        public ObservableCollection<Worker> Utilizers { get; set; }

        public DateTime Date { get; set; }
        public MachineEntity SelectedMachine { get; set; }
        public Location SelectedPosition { get; set; }
        public Worker SelectedUtilizer { get; set; }
        public NewMaintenanceFormEntity Form { get; set; }
        
        public string DoneBy { get; set; }
        
        public ObservableCollection<AccountingMaintenanceFormEntity> Accountings { get; set; }
        public ObservableCollection<CallMaintenanceFormEntity> Calls { get; set; }
        public ObservableCollection<CounterMaintenanceFormEntity> Counters { get; set; }
        public ObservableCollection<MaintenanceMaterialsFormEntity> Materials { get; set; }
        public ObservableCollection<ProgramMaintenanceFormEntity> Programs { get; set; }
        public ObservableCollection<SignedMaintenanceFormEntity> Signings { get; set; }
        public ObservableCollection<StandardMaintenanceFormEntity> Standard { get; set; }

        /// <summary>
        /// Stays null until ActionGetMaintenanceFormCompleted fills it from the loaded form's
        /// single extra fields.
        /// </summary>
        public ObservableCollection<RegistryFieldDataType> Single { get; set; }
        public string ProblemText { get; set; }
        public string ExecutedTasksText { get; set; }
        
        public ObservableCollection<AttachmentEntity> Attachments { get; set; }

        #region InputActions
        public void ActionGetMaintenanceForm()
        {
            _interactor.DoGetMaintenanceForm(SelectedMachine);
        }

        public void ActionSendMaintenanceData()
        {
            // Nothing is sent when no machine is selected or no form has loaded. Form is assigned
            // by the same callback that fills Single and DoneBy.
            if (SelectedMachine == null || Form == null)
            {
                return;
            }

            var form = new MaintenanceFormEntity();
            
            // Id and InsertedBy are carried over from the loaded form. A null SelectedUtilizer
            // gives a null User, and null problem or task texts are sent as empty strings. The
            // date is written as year-month-day separated by hyphens, with no time part.
            var maintenanceData = new MaintenanceFormDataEntity()
            {
                Machine = SelectedMachine?.Id,
                Type = SelectedMachine?.Type,
                User = SelectedUtilizer?.Id,
                InsertedBy = Form.MaintenanceData.InsertedBy,
                DateString = Date.ToString("yyyy-MM-dd"),
                DoneBy = DoneBy,
                Id = Form.MaintenanceData.Id,
                InterventionDescription = ExecutedTasksText ?? string.Empty,
                ProblemFound = ProblemText ?? string.Empty,
            };

            form.MaintenanceData = maintenanceData;
            
            // An empty collection is sent as null rather than as an empty list. Non-empty ones are
            // copied with ToList, so later edits to the observable collections do not change the
            // built form.
            form.ExtraFields = new FormExtraFieldsEntity
            {
                Multiple = new MultipleFormFieldEntity
                {
                    Accountings = Accountings.Count > 0 ? Accountings.ToList() : null,
                    Calls = Calls.Count > 0 ? Calls.ToList() : null,
                    Counters = Counters.Count > 0 ? Counters.ToList() : null,
                    Materials = Materials.Count > 0 ? Materials.ToList() : null,
                    Programs = Programs.Count > 0 ? Programs.ToList() : null,
                    Signings = Signings.Count > 0 ? Signings.ToList() : null,
                    Standard = Standard.Count > 0 ? Standard.ToList() : null
                }
            };
            
            var singleFields = new List<SingleFormFieldEntity>();

            // Each loaded field becomes a SingleFormFieldEntity keyed by its Id, with IdMachine
            // and Data left null. Commas in NumberValue are replaced with dots, so "12,5" becomes
            // "12.5". A null NumberValue is sent as an empty string, while null text, long-text
            // and date values pass through unchanged.
            foreach (var elem in Single)
            {
                singleFields.Add(new SingleFormFieldEntity {
                    CreationDate = elem.DataDescription.CreationDate,
                    IdField = elem.Id,
                    IdMachine = null,
                    DateValue = elem.DataDescription.DateValue,
                    LongTextValue = elem.DataDescription.LongTextValue,
                    NumberValue = elem.DataDescription.NumberValue != null ? elem.DataDescription.NumberValue.Replace(",", ".", true, System.Globalization.CultureInfo.CurrentCulture) : string.Empty,
                    TextValue = elem.DataDescription.TextValue,
                    Data = null
                });
            }
            
            form.ExtraFields.Single = singleFields;
            
            var att = new List<AttachmentEntity>();
            
            // The list itself is new, but the attachment entities are the same instances held in
            // Attachments.
            foreach (var elem in Attachments)
            {
                att.Add(elem);
            }

            form.Attachments = att;
            
            _interactor.DoSendMaintenance(form);
        }
        #endregion
        
        #region OutputActions
        /// <summary>
        /// DoneBy is reset to the logged-in user's name on every load, overwriting any earlier
        /// value. UpdateView runs last so the view reads the fully populated state.
        /// </summary>
        public void ActionGetMaintenanceFormCompleted(NewMaintenanceFormEntity form)
        {
            Form = form;
            Single = new ObservableCollection<RegistryFieldDataType>(form.ExtraFields.Single);
            DoneBy = SessionManager.Instance.User.Name;
            _view.UpdateView();
        }
        
        /// <summary>
        /// Every error is logged, but only a DataException shows the load-failure alert. Other
        /// exceptions give the user no message.
        /// </summary>
        public async void ActionGetMaintenanceFormCompleted(Exception e)
        {
            Console.WriteLine(e);
            if (e is DataException)
                await _view.CurrentPage.DisplayAlert("Errore", "Non è stato possibile caricare il modulo della manutenzione. Controlla la connessione e riprova", "Chiudi");
        }

        /// <summary>
        /// The page is popped only after the user dismisses the success alert. The returned id is
        /// not used.
        /// </summary>
        public async void ActionSendMaintenanceFormCompleted(int maintenanceId)
        {
            await _view.CurrentPage.DisplayAlert("Successo", "La manutenzione è stata inviata.", "Chiudi");
            _router.Back();
        }
        
        /// <summary>
        /// Any send failure shows the alert and leaves the page open with the entered data still in
        /// place.
        /// </summary>
        public async void ActionSendMaintenanceFormCompleted(Exception e)
        {
            Console.WriteLine(e);
            await _view.CurrentPage.DisplayAlert("Errore", "Non è stato possibile inviare la manutenzione. Controlla la connessione e riprova", "Chiudi");
        }
        #endregion
    }
}
