/*
 * Builds the view for one signing entry: a three-row grid inside a bordered frame. The first row
 * holds DateString plus a right-aligned "Rifiutato:" caption with RejectedText. The second holds
 * the "Eseguito da:" caption with DoneById shown through an id-to-name converter, and the third
 * holds Notes. The grid is filled completely before the frame is created around it.
 */
using Xamarin.Forms;

namespace Renrazo.Logic.MaintenanceDetail
{
    public partial class MaintenanceDetailPage : ContentPage
    {
        /// <summary>
        /// The constructor wraps this method in a DataTemplate, so it is called once per signing
        /// item and every item gets its own view tree.
        /// </summary>
        private View CreateSigningItemView()
        {
            double smallFontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));

            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The two star rows share the height left after the Auto notes row.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var dateLabel = new Label();
            Grid.SetColumn(dateLabel, 0);
            Grid.SetRow(dateLabel, 0);
            dateLabel.SetBinding(Label.TextProperty, new Binding("DateString"));
            grid.Children.Add(dateLabel);

            // The rejected group sits alone in column 1, and HorizontalOptions End keeps it
            // against the right edge while the date fills column 0.
            var rejectedLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(rejectedLayout, 1);
            Grid.SetRow(rejectedLayout, 0);
            rejectedLayout.Children.Add(new Label
            {
                Text = "Rifiutato:",
                FontSize = smallFontSize,
                FontAttributes = FontAttributes.Italic,
                TextDecorations = TextDecorations.Underline
            });
            var rejectedLabel = new Label { FontSize = smallFontSize };
            rejectedLabel.SetBinding(Label.TextProperty, new Binding("RejectedText"));
            rejectedLayout.Children.Add(rejectedLabel);
            grid.Children.Add(rejectedLayout);

            var doneByLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetColumn(doneByLayout, 0);
            Grid.SetRow(doneByLayout, 1);
            Grid.SetColumnSpan(doneByLayout, 2);
            doneByLayout.Children.Add(new Label
            {
                Text = "Eseguito da:",
                FontSize = smallFontSize,
                FontAttributes = FontAttributes.Italic,
                TextDecorations = TextDecorations.Underline
            });
            // Precondition: the converter must exist in the page's resources or, failing that,
            // under the same key in Application.Current.Resources, whose indexer is used directly
            // with no presence check. The value must also be an IValueConverter, because the
            // binding below casts it rather than using as.
            object idToNameConverter;
            if (!Resources.TryGetValue("idToNameConverter", out idToNameConverter))
                idToNameConverter = Application.Current.Resources["idToNameConverter"];
            var doneByLabel = new Label { FontSize = smallFontSize };
            doneByLabel.SetBinding(Label.TextProperty, new Binding("DoneById", converter: (IValueConverter)idToNameConverter));
            doneByLayout.Children.Add(doneByLabel);
            grid.Children.Add(doneByLayout);

            var notesLabel = new Label { FontSize = smallFontSize };
            Grid.SetColumn(notesLabel, 0);
            Grid.SetRow(notesLabel, 2);
            Grid.SetColumnSpan(notesLabel, 2);
            notesLabel.SetBinding(Label.TextProperty, new Binding("Notes"));
            grid.Children.Add(notesLabel);

            var frame = new Frame
            {
                IsClippedToBounds = true,
                Padding = new Thickness(3),
                Margin = new Thickness(0),
                HasShadow = false,
                Content = grid
            };
            frame.SetDynamicResource(Frame.BorderColorProperty, "BlackColor");
            return frame;
        }
    }
}
