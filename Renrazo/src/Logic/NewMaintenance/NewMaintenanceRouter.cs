/*
 * Leaves the new-maintenance screen by popping the view's current page off its navigation stack.
 */
using Xamarin.Forms;

namespace Renrazo.Logic.NewMaintenance
{
    public class NewMaintenanceRouter : INewMaintenanceRouter
    {
        private INewMaintenanceView _view;

        public NewMaintenanceRouter(INewMaintenanceView view)
        {
            _view = view;
        }

        public async void Back()
        {
            await _view.CurrentPage.Navigation.PopAsync();
        }
    }
}
