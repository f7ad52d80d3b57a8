using Renrazo.Utilities;
using Xamarin.Forms;

namespace Renrazo.Logic.MaintenanceDetail
{
	public partial class MaintenanceDetailPage : ContentPage
	{
		public string ToAssingMantenince { get; set; }
		public MaintenanceItem CurrentCall { get; set; }
		public bool IsNewCall { get; set; }


		public MaintenanceDetailPage(MaintenanceItem currentCall, bool isNewOrder = false)
		{
			CurrentCall = currentCall;
			IsNewCall = isNewOrder;
			InitializeComponent();

			BindingContext = currentCall;
		}
	}
}
