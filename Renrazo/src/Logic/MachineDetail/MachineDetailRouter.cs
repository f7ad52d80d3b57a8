/*
 * Handles navigation away from the machine detail screen by pushing new pages onto the navigation
 * stack of the view's current page.
 */
using Renrazo.Entities;
using Renrazo.Logic.NewMaintenance;
using Xamarin.Forms;

namespace Renrazo.Logic.MachineDetail
{
    /// <summary>
    /// Machine detail router class.
    /// </summary>
    public class MachineDetailRouter : IMachineDetailRouter
    {
        #region properties/fields

        private IMachineDetailView _view;
        
        #endregion

        public MachineDetailRouter(IMachineDetailView view)
        {
            _view = view;
        }

        #region public methods

        /// <summary>
        /// Push new maintenance page.
        /// </summary>
        /// <param name="machine"></param>
        public async void GoToNewMaintenance(MachineEntity machine)
        {
            // Pushes a new-maintenance page built for the given machine. This needs the current
            // page to have a navigation stack.
            await _view.CurrentPage.Navigation.PushAsync(new NewMaintenancePage(machine));
        }

        #endregion


    }
}
