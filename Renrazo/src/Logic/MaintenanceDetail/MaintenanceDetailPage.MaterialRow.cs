/*
 * Supplies the item template for maintenance articles. Each item is drawn as a bordered frame
 * around a two-row grid: the first row holds description, quantity and cost, and the second holds
 * an italic supply caption with the bound supply text.
 */
using Xamarin.Forms;

namespace Renrazo.Logic.MaintenanceDetail
{
    public partial class MaintenanceDetailPage : ContentPage
    {
        /// <summary>
        /// Template di una riga articolo: descrizione, quantità, costo e fornitura
        /// </summary>
        static DataTemplate CreateArticleItemTemplate()
        {
            // The method is static, so the template uses nothing from the page instance. The
            // lambda runs once per bound item and builds a fresh frame each time.
            return new DataTemplate(() =>
            {
                var frame = new Frame
                {
                    IsClippedToBounds = true,
                    Padding = new Thickness(3),
                    Margin = new Thickness(0),
                    HasShadow = false
                };
                frame.SetDynamicResource(Frame.BorderColorProperty, "BlackColor");

                var grid = new Grid();
                // Weights 1, 0.25 and 0.25 give the description two thirds of the width and
                // quantity and cost one sixth each; for example, 300 units become 200, 50 and 50.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) });
                // The first row sizes to its content and the second takes whatever height remains.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                // Descrizione
                var descriptionLabel = new Label();
                Grid.SetColumn(descriptionLabel, 0);
                Grid.SetRow(descriptionLabel, 0);
                descriptionLabel.SetBinding(Label.TextProperty, "Description");
                grid.Children.Add(descriptionLabel);

                // Quantità
                var quantityLabel = new Label();
                Grid.SetColumn(quantityLabel, 1);
                Grid.SetRow(quantityLabel, 0);
                quantityLabel.SetBinding(Label.TextProperty, "Quantity");
                grid.Children.Add(quantityLabel);

                // Costo
                var costLabel = new Label();
                Grid.SetColumn(costLabel, 2);
                Grid.SetRow(costLabel, 0);
                costLabel.SetBinding(Label.TextProperty, "Cost");
                grid.Children.Add(costLabel);

                // Fornitura
                var providedCaptionLabel = new Label
                {
                    Text = "Fornito da Renrazo",
                    FontAttributes = FontAttributes.Italic
                };
                Grid.SetColumn(providedCaptionLabel, 0);
                Grid.SetRow(providedCaptionLabel, 1);
                // The caption covers columns 0 and 1, so it can run under quantity, leaving column
                // 2 for the supply value.
                Grid.SetColumnSpan(providedCaptionLabel, 2);
                grid.Children.Add(providedCaptionLabel);

                var providedLabel = new Label();
                Grid.SetColumn(providedLabel, 2);
                Grid.SetRow(providedLabel, 1);
                providedLabel.SetBinding(Label.TextProperty, "RenrazoProvidedText");
                // EndAndExpand pushes the supply value to the right edge of the cost column.
                providedLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                grid.Children.Add(providedLabel);

                frame.Content = grid;
                return frame;
            });
        }
    }
}
