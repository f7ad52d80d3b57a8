/*
 * Serves as the bindable view model for the new-maintenance page and as the view its presenter
 * talks back to. The constructor creates a NewMaintenancePresenter with itself as the view and
 * keeps that single object under two interfaces, one for actions and one for data. Every public
 * property is a pass-through: reading returns the presenter's value, and setting writes it there
 * and raises PropertyChanged. Changes the presenter makes on its own reach the UI only when it
 * calls UpdateView.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Renrazo.Entities;
using Renrazo.Utilities;
using Xamarin.Forms;

namespace Renrazo.Logic.NewMaintenance
{
    public class NewMaintenanceViewBinder : BaseViewModel, INewMaintenanceView
    {
        #region Params
        /// <summary>
        /// Both fields hold the same presenter instance; actions go through this one, data reads
        /// and writes through the other.
        /// </summary>
        private INewMaintenanceInputActionPresenter _presenter;
        private INewMaintenanceDataPresenter _dataPresenter;
        #endregion

        #region Commands
        public ICommand RemoveAttachmentCommand { get; set; }
        #endregion
        
        #region Constructor
        public NewMaintenanceViewBinder(NewMaintenancePage page, MachineEntity machine)
        {
            // CurrentPage is get-only, so the constructor is the only place it can be assigned.
            CurrentPage = page;
            
            var presenter = new NewMaintenancePresenter(this);
            _presenter = presenter;
            _dataPresenter = presenter;
            
            // Receives the row item bound by the attachment template's "." parameter and removes
            // it from Attachments.
            RemoveAttachmentCommand = new Command<AttachmentEntity>((obj) =>
            {
                RemoveAttachment(obj);
            });
        }
        #endregion
        #region Stateless Properties
        public NewMaintenancePage CurrentPage { get; }
        #endregion
        #region Public Properties
        /// <summary>
        /// Nothing is stored here; the getter reads the presenter every time, so a value the
        /// presenter replaces is visible on the next read, but the UI learns of it only through
        /// UpdateView.
        /// </summary>
        public ObservableCollection<MachineType> MachineTypes
        {
            get => _dataPresenter.MachineTypes;
            set
            {
                _dataPresenter.MachineTypes = value;
                // The name passed must match the property name exactly, or bindings on
                // MachineTypes will not update.
                OnPropertyChanged("MachineTypes");
            }
        }
        
        public ObservableCollection<MachineEntity> Machines
        {
            get => _dataPresenter.Machines;
            set
            {
                _dataPresenter.Machines = value;
                OnPropertyChanged("Machines");
            }
        }
        
        public ObservableCollection<Location> Positions
        {
            get => _dataPresenter.Positions;
            set
            {
                _dataPresenter.Positions = value;
                OnPropertyChanged("Positions");
            }
        }
        
        public ObservableCollection<Worker> Utilizers
        {
            get => _dataPresenter.Utilizers;
            set
            {
                _dataPresenter.Utilizers = value;
                OnPropertyChanged("Utilizers");
            }
        }

        public DateTime Date
        {
            get => _dataPresenter.Date;
            set
            {
                _dataPresenter.Date = value;
                OnPropertyChanged("Date");
            }
            
        }

        public MachineEntity SelectedMachine
        {
            get => _dataPresenter.SelectedMachine;
            set
            {
                _dataPresenter.SelectedMachine = value;
                OnPropertyChanged("SelectedMachine");
            }
        }

        public Location SelectedPosition
        {
            get => _dataPresenter.SelectedPosition;
            set
            {
                _dataPresenter.SelectedPosition = value;
                OnPropertyChanged("SelectedPosition");
            }
        }

        public Worker SelectedUtilizer
        {
            get => _dataPresenter.SelectedUtilizer;
            set
            {
                _dataPresenter.SelectedUtilizer = value;
                OnPropertyChanged("SelectedUtilizer");
            }
        }

        public NewMaintenanceFormEntity Form
        {
            get => _dataPresenter.Form;
            set
            {
                _dataPresenter.Form = value;
                OnPropertyChanged("Form");
            }
        }

        public string ProblemText
        {
            get => _dataPresenter.ProblemText;
            set
            {
                _dataPresenter.ProblemText = value;
                OnPropertyChanged("ProblemText");
            }
        }

        public string ExecutedTasksText
        {
            get => _dataPresenter.ExecutedTasksText;
            set
            {
                _dataPresenter.ExecutedTasksText = value;
                OnPropertyChanged("ExecutedTasksText");
            }
        }

        public string DoneBy
        {
            get => _dataPresenter.DoneBy;
            set
            {
                _dataPresenter.DoneBy = value;
                OnPropertyChanged("DoneBy");
            }
        }

        public ObservableCollection<AccountingMaintenanceFormEntity> Accountings
        {
            get => _dataPresenter.Accountings;
            set
            {
                _dataPresenter.Accountings = value;
                OnPropertyChanged("Accountings");
            }
        }

        public ObservableCollection<CallMaintenanceFormEntity> Calls
        {
            get => _dataPresenter.Calls;
            set
            {
                _dataPresenter.Calls = value;
                OnPropertyChanged("Calls");
            }
        }

        public ObservableCollection<CounterMaintenanceFormEntity> Counters
        {
            get => _dataPresenter.Counters;
            set
            {
                _dataPresenter.Counters = value;
                OnPropertyChanged("Counters");
            }
        }

        public ObservableCollection<MaintenanceMaterialsFormEntity> Materials
        {
            get => _dataPresenter.Materials;
            set
            {
                _dataPresenter.Materials = value;
                OnPropertyChanged("Materials");
            }
        }

        public ObservableCollection<ProgramMaintenanceFormEntity> Programs
        {
            get => _dataPresenter.Programs;
            set
            {
                _dataPresenter.Programs = value;
                OnPropertyChanged("Programs");
            }
        }

        public ObservableCollection<SignedMaintenanceFormEntity> Signings
        {
            get => _dataPresenter.Signings;
            set
            {
                _dataPresenter.Signings = value;
                OnPropertyChanged("Signings");
            }
        }

        public ObservableCollection<StandardMaintenanceFormEntity> Standard
        {
            get => _dataPresenter.Standard;
            set
            {
                _dataPresenter.Standard = value;
                OnPropertyChanged("Standard");
            }
        }

        public ObservableCollection<RegistryFieldDataType> Single
        {
            get => _dataPresenter.Single;
            set
            {
                _dataPresenter.Single = value;
                OnPropertyChanged("Single");
            }
        }

        /// <summary>
        /// The getter returns the presenter's own collection, so an Add or Remove made through this
        /// property changes the presenter's data too.
        /// </summary>
        public ObservableCollection<AttachmentEntity> Attachments
        {
            get => _dataPresenter.Attachments;
            set
            {
                _dataPresenter.Attachments = value;
                OnPropertyChanged("Attachments");
            }
        }
        #endregion
        #region Private Methods

        private void RemoveAttachment(AttachmentEntity e)
        {
            // ObservableCollection.Remove raises CollectionChanged, so the list updates without a
            // PropertyChanged call; an item not in the collection leaves it unchanged and Remove
            // returns false.
            Attachments.Remove(e);
        }

        #endregion
        #region View Comunication
        
        /// <summary>
        /// Only forwards to the presenter; results are read back through the pass-through
        /// properties.
        /// </summary>
        public void GetMaintenanceForm()
        {
            _presenter.ActionGetMaintenanceForm();
        }


        /// <summary>
        /// Raises PropertyChanged for each listed property so bindings re-read them from the
        /// presenter after it changes data directly. Positions, Date, ProblemText and
        /// ExecutedTasksText are not in this list, so their bindings refresh only through their own
        /// setters.
        /// </summary>
        public void UpdateView()
        {
            OnPropertyChanged("Form");
            OnPropertyChanged("SelectedMachine");
            OnPropertyChanged("SelectedPosition");
            OnPropertyChanged("SelectedUtilizer");
            OnPropertyChanged("Utilizers");
            OnPropertyChanged("Machines");
            OnPropertyChanged("MachineTypes");
            OnPropertyChanged("Accountings");
            OnPropertyChanged("Calls");
            OnPropertyChanged("Counters");
            OnPropertyChanged("Materials");
            OnPropertyChanged("Programs");
            OnPropertyChanged("Signings");
            OnPropertyChanged("Standard");
            OnPropertyChanged("Single");
            OnPropertyChanged("Attachments");
            OnPropertyChanged("DoneBy");
        }

        /// <summary>
        /// Passes no arguments, so the presenter must work from the state these properties have
        /// written into it.
        /// </summary>
        public void SendMaintenanceData()
        {
            _presenter.ActionSendMaintenanceData();
        }

        #endregion
    }
}
