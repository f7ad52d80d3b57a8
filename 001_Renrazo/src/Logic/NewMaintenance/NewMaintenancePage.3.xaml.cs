using Renrazo.Logic.NewMaintenance.ViewModel;
using Renrazo.Models;
using Renrazo.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renrazo.Logic.NewMaintenance
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewMaintenancePage : ContentPage
    {
        public NewMaintenancePage()
        {
            InitializeComponent ();
        }
    }

}
