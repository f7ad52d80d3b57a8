using System;
using Xamarin.Forms;

namespace Renrazo.Logic.Flyout
{
    /// <summary>
    /// The app's main page: the menu beside the home page, or the page chosen from the menu.
    /// </summary>
    public class Flyout : FlyoutPage
    {
        public Flyout()
        {
            var menu = new FlyoutMenuPage();
            Flyout = menu;
            Detail = new NavigationPage(new HomePage());
            menu.ListView.ItemSelected += (sender, e) =>
            {
                if (!(e.SelectedItem is FlyoutPageItem item))
                    return;
                Detail = new NavigationPage((Page)Activator.CreateInstance(item.TargetType));
                IsPresented = false;
                menu.ListView.SelectedItem = null;
            };
        }
    }

    public class FlyoutPageItem
    {
        public string Title { get; set; }

        public string IconSource { get; set; }

        public Type TargetType { get; set; }
    }
}
