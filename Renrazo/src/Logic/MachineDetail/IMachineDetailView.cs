namespace Renrazo.Logic.MachineDetail
{
	/// <summary>
	///	Machine Detail View Interface
	/// </summary>
	public interface IMachineDetailView
	{
		MachineDetailPage CurrentPage { get; }

		/// <summary>
		/// Takes no data, so the page must read current values itself.
		/// </summary>
		void UpdateView();
	}
}
