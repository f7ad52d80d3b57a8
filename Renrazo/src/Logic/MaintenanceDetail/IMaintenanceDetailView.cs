namespace Renrazo.Logic.MaintenanceDetail
{
	/// <summary>
	///	Maintenance Detail View Interface
	/// </summary>
	public interface IMaintenanceDetailView
	{
		MaintenanceDetailPage CurrentPage { get; }

		/// <summary>
		/// Same no-argument refresh as the other detail views.
		/// </summary>
		void UpdateView();
	}
}
