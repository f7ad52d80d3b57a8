/*
 * Builds one row of the attachment list as a grid with three rows and two columns. The header in
 * the first row puts the bound file name beside an open button, the bound path sits below it, and
 * a one-unit separator closes the row. Each element binds to the row's own data item, except the
 * button's command, which comes from the page's BindingContext.
 */
using Renrazo.Entities;
using Renrazo.Managers;
using Renrazo.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Renrazo.Logic.MachineDetail
{
    public partial class MachineDetailPage : ContentPage
    {
        /// <summary>
        /// Riga della lista allegati: nome del file, pulsante di apertura, percorso e separatore
        /// </summary>
        private View CreateAttachmentItem()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // Rows 0 and 2 size to the header and the separator, and row 1 takes the remaining
            // height for the path.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(header, 0);
            Grid.SetColumn(header, 0);
            Grid.SetColumnSpan(header, 2);

            var fileNameLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            fileNameLabel.SetBinding(Label.TextProperty, "FileName");
            header.Children.Add(fileNameLabel);

            var openButton = new Button
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Text = "Apri"
            };
            // The row's BindingContext is the list item, so this binding uses the page as its
            // source to reach OpenAttachmentCommand on the page's BindingContext instead of the
            // item.
            openButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.OpenAttachmentCommand", source: this));
            // The path "." passes the whole data item as the command parameter.
            openButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            header.Children.Add(openButton);

            grid.Children.Add(header);

            var pathLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(pathLabel, 1);
            Grid.SetColumn(pathLabel, 0);
            Grid.SetColumnSpan(pathLabel, 2);
            pathLabel.SetBinding(Label.TextProperty, "Path");
            grid.Children.Add(pathLabel);

            var separator = new BoxView
            {
                HeightRequest = 1d,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(separator, 2);
            // No column is set, so it starts at column 0, and spanning two columns covers the full
            // row width.
            Grid.SetColumnSpan(separator, 2);
            // A dynamic resource keeps the colour following SecondaryColor if that resource
            // changes at runtime.
            separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryColor");
            grid.Children.Add(separator);

            return grid;
        }
	}
}
