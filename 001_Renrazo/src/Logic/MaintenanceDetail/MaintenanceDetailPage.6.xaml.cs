using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;

namespace Renrazo.Logic.MaintenanceDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenanceDetailPage : ContentPage
    {
        #region -- Public Constructors --

        public MaintenanceDetailPage()
        {
            InitializeComponent();
        }

        #endregion
    }
}
