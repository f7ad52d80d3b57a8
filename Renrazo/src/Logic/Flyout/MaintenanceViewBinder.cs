/*
 * Backs the maintenance list page. It asks a FlyoutPresenter to load maintenances, then waits for
 * an "ActionGetMaintenancesCompleted" message before copying the session's list into the
 * collection the page binds to. The filter criteria (type, date, id, user, machine) and both lists
 * are stored on the presenter, not in this class. Each Filter* method sets one criterion and
 * rebuilds the visible list. Each Update* method only stores a value for the next Filter call.
 * Each property forwards to the presenter and raises its own change notification.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Renrazo.Entities;
using Renrazo.Managers;
using Renrazo.Utilities;
using Xamarin.Forms;

namespace Renrazo.Logic.Flyout
{
    public class MaintenanceViewBinder : BaseViewModel, IFlyoutView
    {
        private IFlyoutInputActionPresenter _presenter;
        private IFlyoutDataPresenter _dataPresenter;

        public MaintenanceViewBinder(MaintenancePage page)
        {
            CurrentPage = page;
            // One FlyoutPresenter serves as both interfaces, so the action calls and the data
            // properties act on the same object and its state.
            var p = new FlyoutPresenter(this);
            _presenter = p;
            _dataPresenter = p;
            IsRefreshingMaintenances = true;
            // The subscription is made before the fetch call, so a completion message sent during
            // that call is still received.
            MessagingCenter.Subscribe<FlyoutPresenter>(this, "ActionGetMaintenancesCompleted",
                sender =>
                {
                    // Replaces the visible list with a copy of the session list; active filter
                    // criteria are not reapplied here. TypeItems is re-announced so the page
                    // rereads machine types from the session.
                    Maintenances =
                        new ObservableCollection<MaintenanceEntity>(SessionManager.Instance.Maintenances
                            .Maintenances);
                    IsRefreshingMaintenances = false;
                    OnPropertyChanged(nameof(TypeItems));
                });
            // A completion message from NewMaintenanceInteractor does not reload here; it only
            // asks the presenter to update the data bindings.
            MessagingCenter.Subscribe<NewMaintenance.NewMaintenanceInteractor>(this, "ActionGetMaintenancesCompleted",
                sender => _presenter.ActionUpdateMaintenanceDataBindings());
            _presenter.ActionGetMaintenances();
        }

        public Page CurrentPage { get; }

        public bool IsRefreshingMachines { get; set; }

        public bool IsRefreshingMaintenances
        {
            get => _dataPresenter.IsRefreshingMaintenances;
            set
            {
                _dataPresenter.IsRefreshingMaintenances = value;
                OnPropertyChanged(nameof(IsRefreshingMaintenances));
            }
        }

        /// <summary>
        /// Each read of this property builds a new Command instance.
        /// </summary>
        public ICommand RefreshMaintenancesCommand => new Command(() =>
        {
            IsRefreshingMaintenances = true;
            _presenter.ActionGetMaintenances();
        });

        public ObservableCollection<MaintenanceEntity> Maintenances
        {
            get => _dataPresenter.MaintenancesFiltered;
            set
            {
                _dataPresenter.MaintenancesFiltered = value;
                OnPropertyChanged(nameof(Maintenances));
            }
        }

        /// <summary>
        /// Gives an empty collection while the session has no DataLists, so the bound picker never
        /// receives null.
        /// </summary>
        public ObservableCollection<MachineType> TypeItems =>
            SessionManager.Instance.DataLists != null
                ? new ObservableCollection<MachineType>(SessionManager.Instance.DataLists.MachineTypes)
                : new ObservableCollection<MachineType>();

        /// <summary>
        /// Compares object identity, not contents. ResetFilters assigns the full list itself, which
        /// makes this false.
        /// </summary>
        public bool IsRemoveTypeFilterEnabled => !ReferenceEquals(_dataPresenter.Maintenances,
            _dataPresenter.MaintenancesFiltered);

        public bool IsDateChecked
        {
            get => _dataPresenter.IsDateChecked;
            set
            {
                _dataPresenter.IsDateChecked = value;
                OnPropertyChanged(nameof(IsDateChecked));
            }
        }

        public void GoToMaintenance(MaintenanceEntity maintenance)
        {
            _presenter.ActionGoToMaintenanceDetailPage(maintenance);
        }

        public void FilterByDate(DateTime dateTime)
        {
            // Sets DateSelected, but Filter applies the date result only while IsDateChecked is
            // also true.
            _dataPresenter.FilterDate = dateTime;
            _dataPresenter.DateSelected = true;
            Filter();
        }

        /// <summary>
        /// Calling with no argument passes null, which Filter treats as no type criterion.
        /// </summary>
        public void FilterByMachineType(MachineType mt = null)
        {
            _dataPresenter.FilterType = mt;
            OnPropertyChanged(nameof(IsRemoveTypeFilterEnabled));
            Filter();
        }

        /// <summary>
        /// The default of -1, like any value of 0 or below, means no id criterion in Filter.
        /// </summary>
        public void FilterById(int value = -1)
        {
            _dataPresenter.FilterId = value;
            Filter();
        }

        public void FilterByUser(string value = "")
        {
            _dataPresenter.FilterUser = value;
            Filter();
        }

        public void FilterByMachine(string value = "")
        {
            _dataPresenter.FilterMachine = value;
            Filter();
        }

        /// <summary>
        /// The Update* methods store a criterion without calling Filter, so the list changes only
        /// on the next Filter call.
        /// </summary>
        public void UpdateId(int value)
        {
            _dataPresenter.FilterId = value;
        }

        public void UpdateUser(string value)
        {
            _dataPresenter.FilterUser = value;
        }

        public void UpdateMachine(string value)
        {
            _dataPresenter.FilterMachine = value;
        }

        /// <summary>
        /// Each criterion yields either its matches from the full Maintenances list or the whole
        /// list when unset. The results are then intersected. For example, if type matches A, B and
        /// C and id 5 matches only B, then only B goes on to the user and machine checks.
        /// </summary>
        public void Filter()
        {
            var filteredTypes = _dataPresenter.Maintenances;
            var filteredDate = _dataPresenter.Maintenances;
            if (_dataPresenter.FilterType != null)
                filteredTypes =
                    new ObservableCollection<MaintenanceEntity>(_dataPresenter.Maintenances.Where(m =>
                        m.Type == _dataPresenter.FilterType.Id));
            if (_dataPresenter.DateSelected)
                filteredDate =
                    new ObservableCollection<MaintenanceEntity>(_dataPresenter.Maintenances.Where(m =>
                        m.CreationDateTime.HasValue &&
                        m.CreationDateTime.Value.Date == _dataPresenter.FilterDate.Date));

            var filteredId = _dataPresenter.FilterId > 0
                ? _dataPresenter.Maintenances.Where(m => m.Id.Equals(_dataPresenter.FilterId))
                : _dataPresenter.Maintenances;

            var filteredUser = !string.IsNullOrEmpty(_dataPresenter.FilterUser)
                ? _dataPresenter.Maintenances.Where(m =>
                    m.UserString != null &&
                    m.UserString.Contains(_dataPresenter.FilterUser, StringComparison.InvariantCultureIgnoreCase))
                : _dataPresenter.Maintenances;

            var filteredMachine = !string.IsNullOrEmpty(_dataPresenter.FilterMachine)
                ? _dataPresenter.Maintenances.Where(m =>
                    m.MachineString != null &&
                    m.MachineString.Contains(_dataPresenter.FilterMachine,
                        StringComparison.InvariantCultureIgnoreCase))
                : _dataPresenter.Maintenances;

            var filtered = filteredTypes.Intersect(filteredId);
            // The date subset is computed from DateSelected but used only when IsDateChecked is
            // true.
            if (IsDateChecked) 
                filtered = filtered.Intersect(filteredDate);
            filtered = filtered.Intersect(filteredUser);
            filtered = filtered.Intersect(filteredMachine);
            Maintenances = new ObservableCollection<MaintenanceEntity>(filtered);
        }

        /// <summary>
        /// Restores the full list before clearing the criteria and does not call Filter. Null user
        /// and machine values count as unset, just like empty strings.
        /// </summary>
        public void ResetFilters()
        {
            Maintenances = _dataPresenter.Maintenances;
            _dataPresenter.FilterType = null;
            _dataPresenter.FilterId = -1;
            _dataPresenter.FilterUser = null;
            _dataPresenter.FilterMachine = null;
            _dataPresenter.DateSelected = false;
        }

        public void GoToNewMaintenance()
        {
            _presenter.ActionGoToNewMaintenancePage(null);
        }

        public void GoToNewMaintenance(MachineEntity machine)
        {
            _presenter.ActionGoToNewMaintenancePage(machine);
        }

        /// <summary>
        /// Unlike RefreshMaintenancesCommand, this reloads without setting IsRefreshingMaintenances
        /// to true first.
        /// </summary>
        public void GetMaintenances()
        {
            _presenter.ActionGetMaintenances();
        }
    }
}
