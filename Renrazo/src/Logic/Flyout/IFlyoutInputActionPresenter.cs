/*
 * Actions the flyout calls on its presenter: loading machines, maintenances and lists, refreshing
 * data bindings, opening detail or new-maintenance pages, and checking the token.
 */
using Renrazo.Entities;

namespace Renrazo.Logic.Flyout
{
	/// <summary>
	/// Flyout Input Actions Presenter Interface
	/// </summary>
	public interface IFlyoutInputActionPresenter
	{
		void ActionGetMachines();
		void ActionGetMaintenances();
		void ActionGetLists();


		void ActionUpdateMaintenanceDataBindings();
		void ActionUpdateMachineDataBindings();

		void ActionGoToMachineDetailPage(MachineEntity machine);
		void ActionGoToMaintenanceDetailPage(MaintenanceEntity maintenance);
		void ActionGoToNewMaintenancePage(MachineEntity machine = null);

		void CheckToken();
	}
}
