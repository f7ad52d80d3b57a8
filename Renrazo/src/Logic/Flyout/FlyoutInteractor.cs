/*
 * Loads data from the remote service into the SessionManager singleton and reports each outcome to
 * the presenter through its success or error overloads. Machines and maintenances carry only ids,
 * so after each load the matching names are copied in from the stored lists. Maintenance names
 * also depend on the stored machines, which is why loading machines refreshes both kinds. The
 * methods are async void, so callers cannot await them and learn results only through the
 * presenter.
 */
using Renrazo.Entities;
using Renrazo.Managers;
using Renrazo.Utilities;

namespace Renrazo.Logic.Flyout
{
    /// <summary>
    /// Fetches the lists, machines and maintenances into SessionManager and fills their display
    /// names from the lists.
    /// </summary>
    public class FlyoutInteractor : IFlyoutInteractor
    {
        private readonly IFlyoutOutputActionPresenter _presenter;

        public FlyoutInteractor(IFlyoutOutputActionPresenter presenter)
        {
            _presenter = presenter;
        }

        /// <summary>
        /// On error, only the error overload is called and SessionManager keeps its previous
        /// machines.
        /// </summary>
        public async void DoGetMachines()
        {
            var outcome = await RemoteDataManager.Instance.DataService.GetMachines();
            if (outcome.Event == OutcomeEvents.error)
            {
                _presenter.ActionGetMachinesCompleted(outcome.Error);
                return;
            }
            // The machines are stored before the names are filled, because DoUpdateMachineData
            // reads them from SessionManager rather than from a parameter.
            SessionManager.Instance.Machines = outcome.Element;
            // The machine page's filters read the lists, so they are in before it hears of the machines.
            if (SessionManager.Instance.DataLists == null)
            {
                // Lists are fetched here only when none are stored yet. If the fetch fails,
                // DataLists stays null, both update methods return at once, and the machines are
                // still reported without names.
                var lists = await RemoteDataManager.Instance.DataService.GetDataLists();
                if (lists.Event == OutcomeEvents.success)
                    SessionManager.Instance.DataLists = lists.Element;
            }
            DoUpdateMachineData(SessionManager.Instance.DataLists);
            // Maintenance rows show machine names taken from the machines just stored, so they are
            // refreshed too.
            DoUpdateMaintenanceData(SessionManager.Instance.DataLists);
            _presenter.ActionGetMachinesCompleted(outcome.Element);
        }

        public async void DoGetMaintenances()
        {
            var outcome = await RemoteDataManager.Instance.DataService.GetMaintenances();
            if (outcome.Event == OutcomeEvents.error)
            {
                _presenter.ActionGetMaintenancesCompleted(outcome.Error);
                return;
            }
            SessionManager.Instance.Maintenances = outcome.Element;
            // If machines are not loaded yet, MachineString stays null until a later DoGetMachines
            // refills it.
            DoUpdateMaintenanceData(SessionManager.Instance.DataLists);
            _presenter.ActionGetMaintenancesCompleted(outcome.Element);
        }

        public async void DoGetLists()
        {
            var outcome = await RemoteDataManager.Instance.DataService.GetDataLists();
            if (outcome.Event == OutcomeEvents.error)
            {
                _presenter.ActionGetListsCompleted(outcome.Error);
                return;
            }
            SessionManager.Instance.DataLists = outcome.Element;
            _presenter.ActionGetListsCompleted(outcome.Element);
        }

        /// <summary>
        /// Find returns null when no id matches, and ?. then leaves the name null. For example,
        /// Type 3 against types with ids 1 and 2 gives a null TypeString; a null Type never equals
        /// an int id.
        /// </summary>
        public void DoUpdateMachineData(ListsEntity lists)
        {
            if (lists == null || SessionManager.Instance.Machines == null)
                return;
            foreach (var machine in SessionManager.Instance.Machines.Machines)
            {
                machine.TypeString = lists.MachineTypes.Find(t => t.Id == machine.Type)?.MachineryType;
                machine.PositionString = lists.Locations.Find(l => l.Id == machine.Position)?.Position;
                machine.UserString = lists.Workers.Find(w => w.Id == machine.User)?.User;
            }
        }

        public void DoUpdateMaintenanceData(ListsEntity lists)
        {
            if (lists == null || SessionManager.Instance.Maintenances == null)
                return;
            foreach (var maintenance in SessionManager.Instance.Maintenances.Maintenances)
            {
                maintenance.TypeString = lists.MachineTypes.Find(t => t.Id == maintenance.Type)?.MachineryType;
                maintenance.MachineString = SessionManager.Instance.Machines?.Machines.Find(m => m.Id == maintenance.Machine)?.Name;
                maintenance.UserString = lists.Workers.Find(w => w.Id == maintenance.User)?.User;
                // When InsertedBy matches no worker, the raw DoneBy value from the server is shown
                // instead.
                maintenance.DoneByString = lists.Workers.Find(w => w.Id == maintenance.InsertedBy)?.User ?? maintenance.DoneBy;
            }
        }

        /// <summary>
        /// A stored session whose token the server refuses ends, and the login page shows.
        /// </summary>
        public async void DoCheckToken()
        {
            // A false result ends the stored session; true leaves everything as it is.
            if (!await SessionManager.Instance.CheckToken())
                SessionManager.Instance.Logout();
        }
    }
}
