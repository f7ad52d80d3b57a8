/*
 * This is the home page's binding context. It creates the presenter and, during construction,
 * starts the token check and the loads of lists, machines and maintenances. It also offers the
 * menu buttons that replace the FlyoutPage's Detail, using the Flyout reference that HomePage sets
 * when it appears.
 */
using Renrazo.Utilities;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Renrazo.Logic.Flyout
{
    public class HomePageViewBinder : BaseViewModel, IFlyoutView
    {
        public ICommand MenuButtonCommand { get; set; }
        public IFlyoutInputActionPresenter _presenter { get; set; }

        public HomePageViewBinder(HomePage page)
        {
            CurrentPage = page;

            // The command parameter must be a FlyoutMenuItems_ENUM; MenuButtonAction picks the
            // page from it.
            MenuButtonCommand = new Command<FlyoutMenuItems_ENUM>(arg => MenuButtonAction(arg));

            // Only Maintenance and Machines appear as buttons; Home can still be reached through
            // MenuButtonAction.
            MenuItems = new ObservableCollection<FlyoutMenuItem>
            {
                new FlyoutMenuItem
                {
                    ImagePath ="settings_6",
                    Name = FlyoutMenuItems_ENUM.Maintenance,
                    Text = "Manutenzioni"
                },
                new FlyoutMenuItem
                {
                    ImagePath = "menu",
                    Name = FlyoutMenuItems_ENUM.Machines,
                    Text = "Apparecchiature"
                },
            };

            // All four calls start without being awaited, so they run together and can finish in
            // any order. DoGetMachines fetches the lists itself if they are still missing.
            _presenter = new FlyoutPresenter(this);
            _presenter.CheckToken();
            _presenter.ActionGetLists();
            _presenter.ActionGetMachines();
            _presenter.ActionGetMaintenances();
        }

        public Page CurrentPage { get; }

        public FlyoutPage Flyout { get; set; }

        public ObservableCollection<FlyoutMenuItem> MenuItems { get; set; }

        public string AppVersionText => AppInfo.Name + " " + VersionTracking.CurrentVersion
                        + " - build " + VersionTracking.CurrentBuild;

        public bool IsRefreshingMachines { get; set; }
        public bool IsRefreshingMaintenances { get; set; }

        /// <summary>
        /// Home, Machines and Maintenance each put a new page in a new NavigationPage; any other
        /// value only closes the menu. Flyout must already be set by HomePage.OnAppearing.
        /// </summary>
        void MenuButtonAction(FlyoutMenuItems_ENUM param)
        {
            switch (param)
            {
                case FlyoutMenuItems_ENUM.Home:
                    Flyout.Detail = new NavigationPage(new HomePage());
                    break;
                case FlyoutMenuItems_ENUM.Machines:
                    Flyout.Detail = new NavigationPage(new MachinesPage());
                    break;
                case FlyoutMenuItems_ENUM.Maintenance:
                    Flyout.Detail = new NavigationPage(new MaintenancePage());
                    break;
            }
            Flyout.IsPresented = false;
        }
    }

    public class FlyoutMenuItem
    {
        public string ImagePath { get; set; }
        public FlyoutMenuItems_ENUM Name { get; set; }
        public string Text { get; set; }
    }
}
