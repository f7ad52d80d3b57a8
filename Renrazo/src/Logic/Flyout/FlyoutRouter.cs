/*
 * Opens detail and new-maintenance pages by pushing them onto the navigation stack of the view's
 * current page.
 */
using Renrazo.Entities;
using Renrazo.Logic.MachineDetail;
using Renrazo.Logic.MaintenanceDetail;
using Renrazo.Logic.NewMaintenance;

namespace Renrazo.Logic.Flyout
{
    public class FlyoutRouter : IFlyoutRouter
    {
        private readonly IFlyoutView _view;

        public FlyoutRouter(IFlyoutView view)
        {
            _view = view;
        }

        /// <summary>
        /// These methods are async void: each push is awaited here, but callers cannot wait for the
        /// page to appear.
        /// </summary>
        public async void GoToMachineDetailPage(MachineEntity machine)
        {
            await _view.CurrentPage.Navigation.PushAsync(new MachineDetailPage(machine));
        }

        public async void GoToMaintenanceDetailPage(MaintenanceEntity maintenance)
        {
            await _view.CurrentPage.Navigation.PushAsync(new MaintenanceDetailPage(maintenance));
        }

        public async void GoToNewMaintenancePage(MachineEntity machine = null)
        {
            await _view.CurrentPage.Navigation.PushAsync(new NewMaintenancePage(machine));
        }
    }
}
