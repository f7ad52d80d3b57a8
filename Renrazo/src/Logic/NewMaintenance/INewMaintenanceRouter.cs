namespace Renrazo.Logic.NewMaintenance
{
	/// <summary>
	///	New Maintenance Router Interface
	/// </summary>
	public interface INewMaintenanceRouter
	{
		/// <summary>
		/// Back is the only route this page's router offers.
		/// </summary>
		void Back();
	}
}
