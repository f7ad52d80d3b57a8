/*
 * Builds the view for one accounting entry: a bordered frame around a three-row grid. The rows
 * hold the entry's DateString, an italic underlined "Eseguito da:" caption followed by DoneById
 * mapped through an id-to-name converter, and the Notes text. Each element spans both equal
 * columns.
 */
using Xamarin.Forms;

namespace Renrazo.Logic.MaintenanceDetail
{
    public partial class MaintenanceDetailPage : ContentPage
    {
        /// <summary>
        /// An instance method, because the converter is looked up first in this page's Resources.
        /// The constructor wraps it in a DataTemplate, so it runs once for each accounting item.
        /// </summary>
        private View CreateAccountingItemView()
        {
            var smallSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));

            var frame = new Frame
            {
                IsClippedToBounds = true,
                Padding = new Thickness(3),
                Margin = new Thickness(0),
                HasShadow = false
            };
            // The border colour follows the BlackColor resource dynamically, so changing that
            // resource later restyles rows that already exist.
            frame.SetDynamicResource(Frame.BorderColorProperty, "BlackColor");

            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var dateLabel = new Label();
            Grid.SetColumn(dateLabel, 0);
            Grid.SetRow(dateLabel, 0);
            Grid.SetColumnSpan(dateLabel, 2);
            dateLabel.SetBinding(Label.TextProperty, "DateString");
            grid.Children.Add(dateLabel);

            var doneByLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetColumn(doneByLayout, 0);
            Grid.SetRow(doneByLayout, 1);
            Grid.SetColumnSpan(doneByLayout, 2);

            var doneByCaption = new Label
            {
                Text = "Eseguito da:",
                FontSize = smallSize,
                FontAttributes = FontAttributes.Italic,
                TextDecorations = TextDecorations.Underline
            };
            doneByLayout.Children.Add(doneByCaption);

            // Looks in the page's resources first and falls back to the application's only when
            // the page has none and an application exists. If both miss, the out variable stays
            // null, the as cast yields null, and DoneById is bound with no converter.
            object idToNameConverter;
            if (!Resources.TryGetValue("idToNameConverter", out idToNameConverter) && Application.Current != null)
                Application.Current.Resources.TryGetValue("idToNameConverter", out idToNameConverter);

            var doneByLabel = new Label { FontSize = smallSize };
            doneByLabel.SetBinding(Label.TextProperty, new Binding("DoneById", converter: idToNameConverter as IValueConverter));
            doneByLayout.Children.Add(doneByLabel);
            grid.Children.Add(doneByLayout);

            var notesLabel = new Label { FontSize = smallSize };
            Grid.SetColumn(notesLabel, 0);
            Grid.SetRow(notesLabel, 2);
            Grid.SetColumnSpan(notesLabel, 2);
            notesLabel.SetBinding(Label.TextProperty, "Notes");
            grid.Children.Add(notesLabel);

            frame.Content = grid;
            return frame;
        }

    }
}
