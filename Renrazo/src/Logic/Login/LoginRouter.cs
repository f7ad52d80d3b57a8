/*
 * After login, the whole main page becomes a NavigationPage around Flyout, so the login page
 * leaves the stack and Back cannot return to it.
 */
using Renrazo.Logic.Flyout;
using Xamarin.Forms;

namespace Renrazo.Logic.Login
{
    public class LoginRouter : ILoginRouter
    {
        public void GoToHomePage()
        {
            Application.Current.MainPage = new NavigationPage(new Flyout.Flyout());
        }
    }
}
