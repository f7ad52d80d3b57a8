/*
 * Shows a page that binds to itself and exposes the given media path through its Media property
 * for the page's bindings.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renrazo.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentPopupPage : ContentPage
    {
        public AttachmentPopupPage(string mediaPath)
        {
            InitializeComponent();
            BindingContext = this;
            Media = mediaPath;
            // Media is a plain auto-property with no change notification, so this call pushes the
            // new value to bindings made earlier in the constructor.
            OnPropertyChanged(nameof(Media));
        }

        public string Media { get; set; }
    }
}
