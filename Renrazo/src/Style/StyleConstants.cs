/*
 * Defines light and dark palettes as pairs of fixed colours, plus a helper that writes one side of
 * every pair into the application's resource dictionary under a shared key. Switching the theme is
 * a single call to UseDarkMode or UseLightMode, and each call overwrites the same keys. Anything
 * that looks those keys up as a dynamic resource follows the switch. Application.Current must
 * exist before either call.
 */
using Xamarin.Forms;

namespace Renrazo.Style
{
    public static class StyleConstants
    {
        /// <summary>
        /// The names give the role in light mode. In the dark set each role keeps its name while
        /// the value flips, so BlackColorDark is #FFFFFF and WhiteColorDark is #121212.
        /// </summary>
        public static readonly Color WhiteColor = Color.FromHex("#FFFFFF");
        public static readonly Color BlackColor = Color.FromHex("#000000");
        public static readonly Color PrimaryColor = Color.FromHex("#FFFFFF");
        public static readonly Color SecondaryColor = Color.FromHex("#1F5C99");
        public static readonly Color PrimaryTextColor = Color.FromHex("#212121");
        public static readonly Color SecondaryTextColor = Color.FromHex("#FFFFFF");
        public static readonly Color PrimaryTextOnDarkBgColor = Color.FromHex("#FFFFFF");
        public static readonly Color SecondaryTextOnDarkBgColor = Color.FromHex("#B0BEC5");

        public static readonly Color WhiteColorDark = Color.FromHex("#121212");
        public static readonly Color BlackColorDark = Color.FromHex("#FFFFFF");
        public static readonly Color PrimaryColorDark = Color.FromHex("#121212");
        public static readonly Color SecondaryColorDark = Color.FromHex("#4A8FD6");
        public static readonly Color PrimaryTextColorDark = Color.FromHex("#EEEEEE");
        public static readonly Color SecondaryTextColorDark = Color.FromHex("#FFFFFF");
        public static readonly Color PrimaryTextOnDarkBgColorDark = Color.FromHex("#FFFFFF");
        public static readonly Color SecondaryTextOnDarkBgColorDark = Color.FromHex("#90A4AE");
    }

    /// <summary>
    /// Points the plain colour keys that the styles read at the light or the dark values.
    /// </summary>
    public static class ResourcesHelper
    {
        /// <summary>
        /// Each key must match the resource key that the styles ask for; a key the styles use but
        /// that is missing from this table is never set by either method. Adding a colour needs a
        /// light constant, a dark constant and a row here.
        /// </summary>
        private static readonly (string Key, Color Light, Color Dark)[] Colors =
        {
            ("WhiteColor", StyleConstants.WhiteColor, StyleConstants.WhiteColorDark),
            ("BlackColor", StyleConstants.BlackColor, StyleConstants.BlackColorDark),
            ("PrimaryColor", StyleConstants.PrimaryColor, StyleConstants.PrimaryColorDark),
            ("SecondaryColor", StyleConstants.SecondaryColor, StyleConstants.SecondaryColorDark),
            ("PrimaryTextColor", StyleConstants.PrimaryTextColor, StyleConstants.PrimaryTextColorDark),
            ("SecondaryTextColor", StyleConstants.SecondaryTextColor, StyleConstants.SecondaryTextColorDark),
            ("PrimaryTextOnDarkBgColor", StyleConstants.PrimaryTextOnDarkBgColor, StyleConstants.PrimaryTextOnDarkBgColorDark),
            ("SecondaryTextOnDarkBgColor", StyleConstants.SecondaryTextOnDarkBgColor, StyleConstants.SecondaryTextOnDarkBgColorDark),
        };

        public static void UseDarkMode()
        {
            foreach (var color in Colors)
                Application.Current.Resources[color.Key] = color.Dark;
        }

        public static void UseLightMode()
        {
            foreach (var color in Colors)
                Application.Current.Resources[color.Key] = color.Light;
        }
    }
}
