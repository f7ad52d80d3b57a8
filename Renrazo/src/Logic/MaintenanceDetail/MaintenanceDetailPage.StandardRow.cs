/*
 * Defines the item template for standard maintenance records. A header row shows the record's Id,
 * its Date and an "Apri" button, and a second row pairs a "Manutenzione Base" caption with
 * BaseMaintenance shown through a converter. The button takes its command from the page's
 * BindingContext and passes the item itself, so opening is handled at page level. FindConverter
 * resolves the converter from page or application resources.
 */
using Renrazo.Utilities;
using Xamarin.Forms;

namespace Renrazo.Logic.MaintenanceDetail
{
    public partial class MaintenanceDetailPage : ContentPage
    {
        /// <summary>
        /// An instance method, because the template lambda captures this as the command source and
        /// for FindConverter. The lambda runs once per item.
        /// </summary>
        private DataTemplate CreateStandardItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star }
                    }
                };

                var header = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(header, 0);
                Grid.SetColumn(header, 0);
                Grid.SetColumnSpan(header, 2);

                var idLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                idLabel.SetBinding(Label.TextProperty, new Binding("Id"));
                header.Children.Add(idLabel);

                // Id keeps its natural width at the start, while the date's StartAndExpand takes
                // the spare width in the horizontal StackLayout and so pushes the button to the
                // end.
                var dateLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                dateLabel.SetBinding(Label.TextProperty, new Binding("Date"));
                header.Children.Add(dateLabel);

                var openButton = new Button
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Text = "Apri"
                };
                // Inside a template the default source is the item, so the binding is anchored on
                // the page to reach OpenAttachmentCommand on its BindingContext. The parameter "."
                // hands the item itself to the command.
                openButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.OpenAttachmentCommand", source: this));
                openButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                header.Children.Add(openButton);

                grid.Children.Add(header);

                var baseCaption = new Label
                {
                    Text = "Manutenzione Base",
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(baseCaption, 1);
                Grid.SetColumn(baseCaption, 0);
                grid.Children.Add(baseCaption);

                var baseValue = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(baseValue, 1);
                Grid.SetColumn(baseValue, 1);
                // FindConverter runs on every template instantiation, so a converter added to
                // resources after the page is built is still found for new items.
                baseValue.SetBinding(Label.TextProperty, new Binding("BaseMaintenance", converter: FindConverter("maintenanceToNameConverter")));
                grid.Children.Add(baseValue);

                return grid;
            });
        }

        /// <summary>
        /// Looks in the page's resources first, then in the application's. A value that is not an
        /// IValueConverter becomes null through as, and a missing key returns null, which leaves
        /// the binding without a converter.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as IValueConverter;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
    }
}
