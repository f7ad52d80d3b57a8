/*
 * Maintenance detail requests, each keyed only by the maintenance's integer id and returning void,
 * so results reach the caller by another path.
 */
using Renrazo.Entities;

namespace Renrazo.Logic.MaintenanceDetail
{
	/// <summary>
	///	Maintenance Detail Interactor Interface
	/// </summary>
	public interface IMaintenanceDetailInteractor
	{
		void GetMaintenanceDetail(int idMaintenance);
		void GetMaintenanceAttachments(int idMaintenance);
		void DoServerPrint(int idMaintenance);
		void DoGetPdf(int idMaintenance);
	}
}
