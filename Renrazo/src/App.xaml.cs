/*
 * Boots the app: the constructor clears stored login and user data on the first launch ever, loads
 * color resources, follows the system light or dark theme, then picks the first page from the
 * session state. OnStart starts App Center crash reporting and repeats the version check, which a
 * flag makes a no-op after its first run. TrackError sends exceptions to App Center with the
 * caller's method, file and line.
 */
using Renrazo.Logic.Flyout;
using Renrazo.Logic.Login;
using Renrazo.Managers;
using Renrazo.Style;
using Renrazo.Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Web;
using Xamarin.Essentials;
using Xamarin.Forms;

using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Services;

namespace Renrazo
{
    public partial class App : Application
    {
        /// <summary>
        /// Set after the first full check, so the constructor call and the OnStart call wipe stored
        /// data at most once per App instance.
        /// </summary>
        private bool _hasCheckedVersioning;

        /// <summary>
        /// While true, TrackError reports every non-null exception.
        /// </summary>
        private static readonly bool TRACKERROR = true;

        public App()
        {
            InitializeComponent();
            // Runs before SetMainPage, so first-launch removal of stored login data happens before
            // the session is checked.
            CheckVersioning();
            InitializeStyle();
            SetMainPage();
        }

        protected override void OnStart()
        {
            // Enables the Crashes service that TrackError reports through.
            AppCenter.Start("ios={IOS_APP_SECRET};android={ANDROID_APP_SECRET}", typeof(Crashes));
            CheckVersioning();
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

        protected void CheckVersioning()
        {
            // Tracking runs on every call, even when the flag below skips the rest.
            VersionTracking.Track();
            if (_hasCheckedVersioning)
            {
                return;
            }
            if (VersionTracking.IsFirstLaunchEver)
            {
                LocalSecureStorage.RemoveLoginData(); //Padrao para casos de envio de novas versoes pela AppStore.
                LocalSecureStorage.RemoveUserData();
            }
            _hasCheckedVersioning = true;
        }

        protected void InitializeStyle()
        {
            Resources["WhiteColor"] = StyleConstants.WhiteColor;
            Resources["BlackColor"] = StyleConstants.BlackColor;
            Resources["PrimaryColor"] = StyleConstants.PrimaryColor;
            Resources["SecondaryColor"] = StyleConstants.SecondaryColor;
            Resources["PrimaryTextColor"] = StyleConstants.PrimaryTextColor;
            Resources["SecondaryTextColor"] = StyleConstants.SecondaryTextColor;
            Resources["PrimaryTextOnDarkBgColor"] = StyleConstants.PrimaryTextOnDarkBgColor;
            Resources["SecondaryTextOnDarkBgColor"] = StyleConstants.SecondaryTextOnDarkBgColor;
            Resources["WhiteColorDark"] = StyleConstants.WhiteColorDark;
            Resources["BlackColorDark"] = StyleConstants.BlackColorDark;
            Resources["PrimaryColorDark"] = StyleConstants.PrimaryColorDark;
            Resources["SecondaryColorDark"] = StyleConstants.SecondaryColorDark;
            Resources["PrimaryTextColorDark"] = StyleConstants.PrimaryTextColorDark;
            Resources["SecondaryTextColorDark"] = StyleConstants.SecondaryTextColorDark;
            Resources["PrimaryTextOnDarkBgColorDark"] = StyleConstants.PrimaryTextOnDarkBgColorDark;
            Resources["SecondaryTextOnDarkBgColorDark"] = StyleConstants.SecondaryTextOnDarkBgColorDark;

            // The resources above are filled before the helper applies the current theme, and the
            // handler below applies it again whenever the system theme changes at run time.
            if (Current.RequestedTheme == OSAppTheme.Dark) ResourcesHelper.UseDarkMode();
            else ResourcesHelper.UseLightMode();

            Current.RequestedThemeChanged += (s, a) =>
            {
                if (a.RequestedTheme == OSAppTheme.Dark) ResourcesHelper.UseDarkMode();
                else ResourcesHelper.UseLightMode();

            };



        }

        #region [Tracker]
        /// <summary>
        /// The compiler fills the caller arguments, so a call made inside a method named Load
        /// records CallerMethod "Load"; the line number becomes a string because the property
        /// values are strings.
        /// </summary>
        public static void TrackError(Exception e, [CallerMemberName] string callerMethod = default,
            [CallerFilePath] string filePath = default, [CallerLineNumber] int lineNumber = -1)
        {
            // Any failure while reporting is swallowed, so tracking never throws to the caller.
            try
            {
                if (TRACKERROR && e != null)
                {

                    var errorInformations = new Dictionary<string, string>
                    {
                        { "CallerMethod", callerMethod },
                        { "CallerFilePath", filePath },
                        { "CallerLineNumber", lineNumber.ToString() }
                    };

                    Crashes.TrackError(e, errorInformations);
                }
            }
            catch (Exception) { }
        }

        #endregion

        protected void SetMainPage()
        {
            // A logged-in user gets the flyout inside a NavigationPage; otherwise the login page
            // is shown alone, with no navigation stack.
            if (SessionManager.Instance.IsUserLogged)
                MainPage = new NavigationPage(new Flyout());
            else MainPage = new LoginContentPage();

        }
    }
}
