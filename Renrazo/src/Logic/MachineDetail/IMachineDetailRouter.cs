using Renrazo.Entities;

namespace Renrazo.Logic.MachineDetail
{
	/// <summary>
	///	Machine Detail Router Interface
	/// </summary>
	public interface IMachineDetailRouter
	{
		/// <summary>
		/// Passes the whole MachineEntity on, as IFlyoutRouter.GoToNewMaintenancePage does.
		/// </summary>
		void GoToNewMaintenance(MachineEntity id);
	}
}
