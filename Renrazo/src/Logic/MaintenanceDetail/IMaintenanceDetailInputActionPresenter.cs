namespace Renrazo.Logic.MaintenanceDetail
{
	/// <summary>
	///	Maintenance Detail Input Action Presenter Interface
	/// </summary>
	public interface IMaintenanceDetailInputActionPresenter
	{
		void ActionGetMaintenanceDataStart();
		/// <summary>
		/// Asks the server to print; ActionRequestPdf fetches the report for viewing instead.
		/// </summary>
		void ActionRequestServerPrint();
		void ActionRequestPdf();
	}
}
