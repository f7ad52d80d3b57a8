/*
 * Code-behind for the flyout menu page: it publicly exposes the list view defined in XAML, and
 * asks the user to confirm before ending the session on logout.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renrazo.Logic.Flyout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlyoutMenuPage : ContentPage
    {
        public FlyoutMenuPage()
        {
            InitializeComponent();
        }

        public ListView ListView => listView;

        async void Logout_Tapped(object sender, EventArgs e)
        {
            var answer = await DisplayAlert(Localization.AppResources.FlyoutPageLogoutText, Localization.AppResources.FlyoutPageLogoutMessage, Localization.AppResources.FlyoutPageLogoutConfirm, Localization.AppResources.FlyoutPageLogoutCancel);

            // DisplayAlert yields true only for the confirm button, so cancelling leaves the
            // session untouched.
            if (answer)
                Managers.SessionManager.Instance.Logout();
        }
    }
}
