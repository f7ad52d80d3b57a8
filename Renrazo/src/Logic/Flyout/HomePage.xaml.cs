/*
 * This page is the menu's home; its binder is created once, and it is handed the hosting
 * FlyoutPage each time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renrazo.Logic.Flyout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {   
        HomePageViewBinder _viewBinder;


        public HomePage()
        {
            InitializeComponent();

            _viewBinder = new HomePageViewBinder(this);
            BindingContext = _viewBinder;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // This expects MainPage to be a NavigationPage whose root is a FlyoutPage, which is
            // how LoginRouter builds it. Doing it here runs on every appearing, once the page is
            // attached.
            var hostingFlyoutPage = (Application.Current.MainPage as NavigationPage).RootPage as FlyoutPage;
            _viewBinder.Flyout = hostingFlyoutPage;
        }
    }
}
