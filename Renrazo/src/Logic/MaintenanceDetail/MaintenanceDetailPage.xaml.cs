/*
 * Sets up the maintenance detail page. The constructor attaches an item template to each of six
 * named lists and then binds the page to a MaintenanceDetailViewBinder built for the given
 * maintenance. The toolbar handlers forward print and PDF requests to that binder.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Renrazo.Entities;

namespace Renrazo.Logic.MaintenanceDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenanceDetailPage : ContentPage
    {
        private MaintenanceDetailViewBinder _viewBinder;

        public MaintenanceDetailPage(MaintenanceEntity maintenance)
        {
            // InitializeComponent must run first, because it creates the named layouts that
            // receive the templates. The binder becomes BindingContext last, after every template
            // is in place.
            InitializeComponent();
            BindableLayout.SetItemTemplate(_SingleLayout, new DataTemplate(CreateSingleFieldView));
            BindableLayout.SetItemTemplate(_StandardLayout, CreateStandardItemTemplate());
            BindableLayout.SetItemTemplate(_MaterialsLayout, CreateArticleItemTemplate());
            BindableLayout.SetItemTemplate(_CountersLayout, LoadCounterDataTemplate());
            BindableLayout.SetItemTemplate(_SigningsLayout, new DataTemplate(CreateSigningItemView));
            BindableLayout.SetItemTemplate(_AccountingsLayout, new DataTemplate(CreateAccountingItemView));
            _viewBinder = new MaintenanceDetailViewBinder(this, maintenance);
            BindingContext = _viewBinder;
        }

        private async void ToolbarPrint_Clicked(object sender, EventArgs e)
        {
            // Printing only proceeds when the user confirms with Stampa; Annulla returns false and
            // nothing is sent.
            bool answer = await DisplayAlert("Avviso", "Vuoi mandare in stampa questo documento?", "Stampa", "Annulla");
            if (answer)
            {
                _viewBinder.RequestServerPrint();
            }
        }

        private void ToolbarPdf_Clicked(object sender, EventArgs e)
        {
            _viewBinder.RequestPdf();
        }
    }
}
