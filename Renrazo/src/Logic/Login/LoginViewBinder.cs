/*
 * Exposes Username and Password for binding and writes them straight into the presenter's
 * LoginData. Each setter raises PropertyChanged. DoLogin trims the user name, rejects empty fields
 * with an alert, and only then asks the presenter to start the login.
 */
using Renrazo.Localization;
using Renrazo.Utilities;

namespace Renrazo.Logic.Login
{
    /// <summary>
    /// Joins LoginContentPage to its presenter: the two fields, and the login they start.
    /// </summary>
    public class LoginViewBinder : BaseViewModel, ILoginView
    {
        private readonly ILoginDataPresenter _dataPresenter;
        private readonly ILoginInputActionPresenter _presenter;

        /// <summary>
        /// One presenter instance serves as both the data source and the action target.
        /// </summary>
        public LoginViewBinder(LoginContentPage page)
        {
            CurrentPage = page;
            var presenter = new LoginPresenter(this);
            _dataPresenter = presenter;
            _presenter = presenter;
        }

        public LoginContentPage CurrentPage { get; }

        public string Username
        {
            get => _dataPresenter.LoginData.Username;
            set
            {
                _dataPresenter.LoginData.Username = value;
                OnPropertyChanged();
            }
        }

        public string Password
        {
            get => _dataPresenter.LoginData.Password;
            set
            {
                _dataPresenter.LoginData.Password = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A user name is taken without the blanks around it.
        /// </summary>
        public void CheckLoginData()
        {
            // Setting through the property raises PropertyChanged, so the field shows the trimmed
            // text, e.g. "  user1 " becomes "user1".
            Username = Username?.Trim();
        }

        public async void DoLogin()
        {
            CheckLoginData();
            // A user name of only spaces becomes empty after trimming and is rejected; the
            // password is not trimmed, so one of only spaces passes.
            if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Password))
            {
                await CurrentPage.DisplayAlert(AppResources.LoginPageErrorTitle, AppResources.LoginPageEmptyFields, AppResources.LoginPageClose);
                return;
            }
            _presenter.ActionStartLogin();
        }
    }
}
