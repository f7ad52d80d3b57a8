namespace Renrazo.Logic.MachineDetail
{
	/// <summary>
	///	Machine Detail Interactor Interface
	/// </summary>
	public interface IMachineDetailInteractor
	{
		/// <summary>
		/// The machine id is an int here, but IDataService.GetAttachments takes it as a string.
		/// </summary>
		void GetAttachments(int idMachine);
	}
}
