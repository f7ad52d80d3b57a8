namespace Renrazo.Logic.MachineDetail
{
	/// <summary>
	///	Machine Detail Input Action Presenter Interface
	/// </summary>
	public interface IMachineDetailInputActionPresenter
	{
		/// <summary>
		/// Takes no id, so the presenter must already hold the machine.
		/// </summary>
		void ActionGetAttachmentsStart();
		void ActionGoToNewMaintenance();
	}
}
