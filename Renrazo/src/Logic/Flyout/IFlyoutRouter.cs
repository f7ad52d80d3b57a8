/*
 * Navigation targets from the flyout; GoToNewMaintenancePage can be called without a machine,
 * which passes null.
 */
using Renrazo.Entities;

namespace Renrazo.Logic.Flyout
{
	/// <summary>
	/// Flyout Router Interface
	/// </summary>
	public interface IFlyoutRouter
	{
		void GoToMachineDetailPage(MachineEntity machine);
		void GoToMaintenanceDetailPage(MaintenanceEntity maintenance);
		void GoToNewMaintenancePage(MachineEntity machine = null);
	}
}
