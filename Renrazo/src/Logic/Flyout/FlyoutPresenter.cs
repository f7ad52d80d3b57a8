/*
 * Acts as the page-facing hub of the menu pages. View actions are forwarded to the interactor or
 * the router. Results come back through the output overloads and are stored in collections for the
 * pages to bind to. Every successful load replaces the collections and sends a MessagingCenter
 * message, so pages reread the properties then. Error overloads log the error and clear the view's
 * refresh flag.
 */
using System;
using System.Collections.ObjectModel;
using Renrazo.Entities;
using Renrazo.Managers;
using Xamarin.Forms;

namespace Renrazo.Logic.Flyout
{
    /// <summary>
    /// Holds the lists and filters of the machine and maintenance pages, and announces each
    /// refreshed list with MessagingCenter ("ActionGetMachinesCompleted",
    /// "ActionGetMaintenancesCompleted").
    /// </summary>
    public class FlyoutPresenter : IFlyoutInputActionPresenter, IFlyoutOutputActionPresenter, IFlyoutDataPresenter
    {
        private readonly IFlyoutView _view;
        private readonly IFlyoutRouter _router;
        private readonly IFlyoutInteractor _interactor;

        /// <summary>
        /// The interactor gets this presenter as its output, so its results return to the Completed
        /// overloads below.
        /// </summary>
        public FlyoutPresenter(IFlyoutView view)
        {
            _view = view;
            _router = new FlyoutRouter(view);
            _interactor = new FlyoutInteractor(this);
        }

        public ObservableCollection<MachineEntity> Machines { get; set; } = new ObservableCollection<MachineEntity>();
        /// <summary>
        /// After a load, the filtered collection is the very same instance as the full one until
        /// something assigns a filtered copy.
        /// </summary>
        public ObservableCollection<MachineEntity> MachinesFiltered { get; set; } = new ObservableCollection<MachineEntity>();
        public ObservableCollection<MaintenanceEntity> Maintenances { get; set; } = new ObservableCollection<MaintenanceEntity>();
        public ObservableCollection<MaintenanceEntity> MaintenancesFiltered { get; set; } = new ObservableCollection<MaintenanceEntity>();

        /// <summary>
        /// These filter values are only held here for the pages; nothing in this class applies
        /// them. FilterId starts at -1 and FilterDate at today.
        /// </summary>
        public MachineType FilterType { get; set; }
        public string FilterCode { get; set; }
        public string FilterBrand { get; set; }
        public string FilterModel { get; set; }
        public string FilterLocation { get; set; }
        public DateTime FilterDate { get; set; } = DateTime.Today;
        public int FilterId { get; set; } = -1;
        public string FilterUser { get; set; }
        public string FilterMachine { get; set; }

        public bool DateSelected { get; set; }
        public bool IsDateChecked { get; set; }
        public bool IsRefreshingMachines { get; set; }
        public bool IsRefreshingMaintenances { get; set; }

        public ObservableCollection<string> Brands { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> Models { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> Positions { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<MachineType> Types { get; set; } = new ObservableCollection<MachineType>();

        #region InputActions
        public void ActionGetMachines() => _interactor.DoGetMachines();

        public void ActionGetMaintenances() => _interactor.DoGetMaintenances();

        public void ActionGetLists() => _interactor.DoGetLists();

        /// <summary>
        /// This refills maintenance names from the stored lists and republishes the stored
        /// maintenances, without any network call.
        /// </summary>
        public void ActionUpdateMaintenanceDataBindings()
        {
            _interactor.DoUpdateMaintenanceData(SessionManager.Instance.DataLists);
            if (SessionManager.Instance.Maintenances != null)
                ActionGetMaintenancesCompleted(SessionManager.Instance.Maintenances);
        }

        /// <summary>
        /// This does the same for machines: it refills names and resends ActionGetMachinesCompleted
        /// if machines are stored.
        /// </summary>
        public void ActionUpdateMachineDataBindings()
        {
            _interactor.DoUpdateMachineData(SessionManager.Instance.DataLists);
            if (SessionManager.Instance.Machines != null)
                ActionGetMachinesCompleted(SessionManager.Instance.Machines);
        }

        public void ActionGoToMachineDetailPage(MachineEntity machine) => _router.GoToMachineDetailPage(machine);

        public void ActionGoToMaintenanceDetailPage(MaintenanceEntity maintenance) => _router.GoToMaintenanceDetailPage(maintenance);

        public void ActionGoToNewMaintenancePage(MachineEntity machine = null) => _router.GoToNewMaintenancePage(machine);

        public void CheckToken() => _interactor.DoCheckToken();
        #endregion

        #region OutputActions
        public void ActionGetMachinesCompleted(MachinesEntity machines)
        {
            // A new collection replaces the old reference instead of changing it, so subscribers
            // must read Machines again when the message arrives. Pointing MachinesFiltered at it
            // clears any filtered view.
            Machines = new ObservableCollection<MachineEntity>(machines.Machines);
            MachinesFiltered = Machines;
            MessagingCenter.Send(this, "ActionGetMachinesCompleted");
        }

        public void ActionGetMachinesCompleted(Exception e)
        {
            // Failures are only logged and end the refresh indicator; no message is sent, so pages
            // keep their current lists.
            Console.WriteLine(e.Message);
            _view.IsRefreshingMachines = false;
        }

        public void ActionGetMaintenancesCompleted(MaintenancesEntity maintenances)
        {
            // This works like the machines overload: a new collection, the filtered view reset,
            // then the message.
            Maintenances = new ObservableCollection<MaintenanceEntity>(maintenances.Maintenances);
            MaintenancesFiltered = Maintenances;
            MessagingCenter.Send(this, "ActionGetMaintenancesCompleted");
        }

        public void ActionGetMaintenancesCompleted(Exception e)
        {
            Console.WriteLine(e.Message);
            _view.IsRefreshingMaintenances = false;
        }

        /// <summary>
        /// The names in the lists arrived: the machines and maintenances already shown get them.
        /// </summary>
        public void ActionGetListsCompleted(ListsEntity lists)
        {
            // Both lists already on screen are refreshed, so rows loaded before the lists arrived
            // get their names.
            ActionUpdateMachineDataBindings();
            ActionUpdateMaintenanceDataBindings();
        }

        public void ActionGetListsCompleted(Exception e)
        {
            // A lists failure is only logged; rows keep whatever names they had.
            Console.WriteLine(e.Message);
        }
        #endregion
    }
}
