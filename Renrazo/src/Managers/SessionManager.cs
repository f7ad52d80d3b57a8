/*
 * Process-wide session state, reached through a lazily created Instance, holding the user, the
 * downloaded machine, maintenance and list data, the endpoint addresses and the download flags.
 * The User setter writes through to LocalSecureStorage and raises PropertyChanged, and the getter
 * falls back to stored data when nothing is held in memory. Logout asks the authentication service
 * to log out, then clears all session data and storage whatever the outcome and shows the login
 * page. CheckToken reduces the service outcome to a bool.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Renrazo.Entities;
using Renrazo.Utilities;
using Xamarin.Forms;
using Renrazo.Logic.Login;
using static Renrazo.Server.Client.ClientConstants;

namespace Renrazo.Managers
{
    public class SessionManager : INotifyPropertyChanged
    {
    #region Init

        private static readonly Lazy<SessionManager> lazy = new Lazy<SessionManager>(() => new SessionManager());

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the caller's member name when no name is passed.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private UserEntity _user;

        public static SessionManager Instance => lazy.Value;
        public string BaseApi { get; set; } = BaseEndpoint.BaseApi;
        public string BaseAttachmentsApi { get; set; } = BaseEndpoint.BaseAttachmentsApi;
        public string AttachmentBasePath { get; set; } = BaseEndpoint.BaseAttachmentsApi;
        public string AttachmentExternalPath { get; set; } = BaseEndpoint.BaseAttachmentsApi;

        private SessionManager() { }
        
    #endregion

    #region Properties

        /// <summary>
        /// Counts as logged in only when a user exists and its token is not null, empty or
        /// whitespace; reading User here may fall through to storage.
        /// </summary>
        public bool IsUserLogged => User != null && !string.IsNullOrWhiteSpace(User.Token);

        public bool IsDownloadingMachineData { get; set; } = false;
        public bool IsDownloadingMaintenanceData { get; set; } = false;
        public bool IsDownloadingListsData { get; set; } = false;



        public UserEntity User
        {
            // The in-memory field takes priority; when it is null, each read waits synchronously
            // on the storage task's Result, and a null task yields a null user.
            get => _user ?? LocalSecureStorage.GetUserData()?.Result;
            set
            {
            _user = value;
            LocalSecureStorage.SetUserData(value);
            // Raised after both the field and storage are updated, so handlers see the new value
            // through the getter.
            OnPropertyChanged(nameof(User));
            }
        }
        public MachinesEntity Machines { get; set; }
        public MaintenancesEntity Maintenances { get; set; }
        public ListsEntity DataLists { get; set; }
        public Server.Service.FtpData FtpModel { get; set; }
        public bool RefreshingSet { get; set; }

    #endregion

    #region Func

        public async void Logout()
        {
            // The logout call is awaited before any local data is cleared, so the server request
            // still carries the current session.
            Outcome<string, Server.Error.LoginException> response = await RemoteDataManager.Instance.AuthenticationService.Logout();

            switch (response.Event)
            {
                case OutcomeEvents.success:
                    {
                        System.Console.WriteLine("Logged out: " + response.Element);
                        break;
                    }
                case OutcomeEvents.error:
                    {
                        System.Console.WriteLine("Log out error: " + response.Element);
                        break;
                    }
            }

            // Clearing runs for both outcomes; assigning null to User also goes through its
            // setter, which updates storage and raises PropertyChanged.
            User = null;
            FtpModel = null;
            Machines = null;
            Maintenances = null;
            DataLists = null;

            LocalSecureStorage.RemoveLoginData();
            LocalSecureStorage.RemoveUserData();

            // Replacing the main page drops the current navigation stack and shows the login
            // screen.
            Xamarin.Forms.Application.Current.MainPage = new LoginContentPage();
        }

        public async Task<bool> CheckToken()
        {
            var response = await RemoteDataManager.Instance.AuthenticationService.CheckToken();

            switch (response.Event)
            {
                case OutcomeEvents.success:
                    {
                        return true;
                    }
                case OutcomeEvents.error:
                    {
                        return false;
                    }
                default:
                    // Any outcome other than success, including unexpected events, is treated as
                    // an invalid token.
                    return false;
            }
        }
    #endregion

   
    }
}
