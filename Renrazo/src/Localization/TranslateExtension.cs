using System;
using System.Globalization;
using Renrazo.DependencyServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renrazo.Localization
{
    /// <summary>
    /// {i18n:Translate Key} or {i18n:Translate Text=Key}: the text of AppResources under that key,
    /// in the culture that the platform reports.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return string.Empty;
            var culture = DependencyService.Get<ILocalize>()?.GetCurrentCultureInfo() ?? CultureInfo.CurrentUICulture;
            return AppResources.ResourceManager.GetString(Text, culture) ?? Text;
        }
    }
}
