namespace Renrazo.Logic.NewMaintenance
{
	/// <summary>
	///	New Maintenance View Interface
	/// </summary>
	public interface INewMaintenanceView
	{
		/// <summary>
		/// Exposes the concrete NewMaintenancePage type.
		/// </summary>
		NewMaintenancePage CurrentPage { get; }

		void UpdateView();
	}
}
