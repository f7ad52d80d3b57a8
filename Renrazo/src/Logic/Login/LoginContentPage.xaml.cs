/*
 * Login page that makes a LoginViewBinder its binding context and delegates validation and login
 * to it. Credentials are re-checked whenever either entry loses focus, and login starts from the
 * button or a CustomEntry completion. Five taps on a gesture target open an endpoint-editing
 * popup.
 */
using Renrazo.Popups;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renrazo.Logic.Login
{
    public partial class LoginContentPage : ContentPage
    {

        LoginViewBinder _viewBinder = null;
        public LoginContentPage()
        {
            InitializeComponent();

            // Created after InitializeComponent, which builds the named entries subscribed to
            // below.
            _viewBinder = new LoginViewBinder(this);
            BindingContext = _viewBinder;

            PasswordEntry.Unfocused += PasswordEntry_Unfocused;
            UsernameEntry.Unfocused += UsernameEntry_Unfocused;


        }

        private void UsernameEntry_Unfocused(object sender, FocusEventArgs e)
        {
            _viewBinder.CheckLoginData();
        }

        private void PasswordEntry_Unfocused(object sender, FocusEventArgs e)
        {
            _viewBinder.CheckLoginData();
        }

        /// <summary>
        /// Focusing the button takes focus off an entry, which raises its Unfocused handler and
        /// CheckLoginData.
        /// </summary>
        public void Button_Clicked(object sender, System.EventArgs e)
        {
            ((Xamarin.Forms.Button)sender).Focus();
            _viewBinder.DoLogin();
        }

        void UsernameEntry_Completed(System.Object sender, System.EventArgs e)
        {
            PasswordEntry.Focus();
        }
        void CustomEntry_Completed(System.Object sender, System.EventArgs e)
        {
            _viewBinder.DoLogin();
        }

        /// <summary>
        /// Tap count toward the hidden popup; it is not persisted and restarts with each new page.
        /// </summary>
        int debugCounter = 0;

        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            debugCounter++;

            // Taps one to four only count; the fifth resets to zero and opens the popup, so every
            // fifth tap opens another.
            if (debugCounter == 5)
            {
                debugCounter = 0;
                await this.Navigation.PushPopupAsync(new EditEnpointPopupPage(), true);
            }

        }
    }
}
