using Renrazo.Entities;

namespace Renrazo.Logic.MaintenanceDetail
{
	/// <summary>
	///	Maintenance Detail Router Interface
	/// </summary>
	public interface IMaintenanceDetailRouter
	{
		/// <summary>
		/// Takes HTML text plus the id, not PDF bytes.
		/// </summary>
		void GoToPdfPopupPage(string htmlString, int idMaintenance);
	}
}
