/*
 * Shows one machine's details by making a view binder from this page and the machine, then binding
 * the page to it; the toolbar click asks the binder to start new maintenance.
 */
using Renrazo.Entities;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renrazo.Logic.MachineDetail
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MachineDetailPage : ContentPage
	{
        private MachineDetailViewBinder _viewBinder;
		public MachineDetailPage (MachineEntity machine)
		{
			InitializeComponent ();
            _viewBinder = new MachineDetailViewBinder(this, machine);
            // Bindings in the XAML resolve against the binder's properties.
            BindingContext = _viewBinder;
        }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            _viewBinder.GoToNewMaintenance();
        }
    }
}
