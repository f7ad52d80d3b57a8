using Xamarin.Forms;

namespace Renrazo.Logic.Flyout
{
	/// <summary>
	/// Flyout View Interface
	/// </summary>
	public interface IFlyoutView
	{
		/// <summary>
		/// Typed as a plain Page, while the other views expose their concrete page type.
		/// </summary>
		Page CurrentPage { get; }

		bool IsRefreshingMachines { get; set; }
		bool IsRefreshingMaintenances { get; set; }
	}
}
