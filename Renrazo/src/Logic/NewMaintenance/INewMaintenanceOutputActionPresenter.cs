/*
 * Completion callbacks for loading the new-maintenance form and sending it; a successful send
 * reports only an int id, not an entity.
 */
using System;
using Renrazo.Entities;

namespace Renrazo.Logic.NewMaintenance
{
	/// <summary>
	///	New Maintenance Output Action Presenter Interface
	/// </summary>
	public interface INewMaintenanceOutputActionPresenter
	{
		void ActionGetMaintenanceFormCompleted(NewMaintenanceFormEntity form);
		void ActionGetMaintenanceFormCompleted(Exception e);

		void ActionSendMaintenanceFormCompleted(int maintenanceId);
		void ActionSendMaintenanceFormCompleted(Exception e);
	}
}
