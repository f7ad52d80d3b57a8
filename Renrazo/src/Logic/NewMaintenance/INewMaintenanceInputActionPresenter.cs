namespace Renrazo.Logic.NewMaintenance
{
	/// <summary>
	///	New Maintenance Input Action Presenter Interface
	/// </summary>
	public interface INewMaintenanceInputActionPresenter
	{

		void ActionGetMaintenanceForm();
		/// <summary>
		/// Takes no arguments, so all data to send must already sit on the presenter.
		/// </summary>
		void ActionSendMaintenanceData();
	}
}
