using Renrazo.Entities;

namespace Renrazo.Logic.NewMaintenance
{
	/// <summary>
	///	New Maintenance Interactor Interface
	/// </summary>
	public interface INewMaintenanceInteractor
	{
		void DoGetMaintenanceForm(MachineEntity machine);
		/// <summary>
		/// Sends a MaintenanceFormEntity, while the form it fetches is a NewMaintenanceFormEntity.
		/// </summary>
		void DoSendMaintenance(MaintenanceFormEntity maintenance);
	}
}
