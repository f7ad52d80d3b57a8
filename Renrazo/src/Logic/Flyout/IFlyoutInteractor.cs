/*
 * Loads, list-based data updates and token checks that the presenter delegates; each returns void,
 * so results must arrive by another path.
 */
using Renrazo.Entities;

namespace Renrazo.Logic.Flyout
{
	/// <summary>
	/// Flyout Interactor Interface
	/// </summary>
	public interface IFlyoutInteractor
	{
		void DoGetMachines();
		void DoGetMaintenances();
		void DoGetLists();

		void DoUpdateMachineData(ListsEntity lists);
		void DoUpdateMaintenanceData(ListsEntity lists);

		void DoCheckToken();
	}
}
