/*
 * Completion callbacks for the flyout's three loads; each is an overload pair, one taking the
 * loaded entity and one an Exception, so success and failure share a name.
 */
using System;
using Renrazo.Entities;

namespace Renrazo.Logic.Flyout
{
	/// <summary>
	/// Flyout Output Actions Presenter Interface
	/// </summary>
	public interface IFlyoutOutputActionPresenter
	{
		void ActionGetMachinesCompleted(MachinesEntity machines);
		void ActionGetMachinesCompleted(Exception e);
		void ActionGetMaintenancesCompleted(MaintenancesEntity maintenances);
		void ActionGetMaintenancesCompleted(Exception e);
		void ActionGetListsCompleted(ListsEntity lists);
		void ActionGetListsCompleted(Exception e);
	}
}
