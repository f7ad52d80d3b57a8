/*
 * Holds the login form data and runs a login. Success replaces the app's main page through the
 * router, and failure shows the exception message in an alert.
 */
using System;
using Renrazo.Entities;
using Renrazo.Localization;

namespace Renrazo.Logic.Login
{
    public class LoginPresenter : ILoginDataPresenter, ILoginInputActionPresenter, ILoginOutputActionPresenter
    {
        private readonly ILoginView _view;
        private readonly ILoginRouter _router;
        private readonly ILoginInteractor _interactor;

        public LoginPresenter(ILoginView view)
        {
            _view = view;
            _router = new LoginRouter();
            _interactor = new LoginInteractor(this);
        }

        public LoginEntity LoginData { get; } = new LoginEntity();

        /// <summary>
        /// Sends a copy, since the remote clears the password of what it is given.
        /// </summary>
        public void ActionStartLogin()
        {
            _interactor.DoLogin(new LoginEntity { Username = LoginData.Username, Password = LoginData.Password });
        }

        /// <summary>
        /// This is the success overload, called by the interactor; the failure overload below shows
        /// e.Message under the login error title.
        /// </summary>
        public void ActionLoginCompleted()
        {
            _router.GoToHomePage();
        }

        public async void ActionLoginCompleted(Exception e)
        {
            await _view.CurrentPage.DisplayAlert(AppResources.LoginPageErrorTitle, e.Message, AppResources.LoginPageClose);
        }
    }
}
