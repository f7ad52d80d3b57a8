/*
 * Builds the item template for a machine's registry fields. Each item becomes a one-row grid with
 * the bold field name on the left and its value on the right, bound to the item's DisplayName and
 * DisplayValue.
 */
using Xamarin.Forms;

namespace Renrazo.Logic.MachineDetail
{
    public partial class MachineDetailPage : ContentPage
    {
        /// <summary>
        /// DataTemplate calls this factory once per row, so each item gets its own grid and labels.
        /// </summary>
        private static DataTemplate CreateDetailRowTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 3d,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0d, 5d, 0d, 0d)
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Two 1* columns split the row width equally after the 3-unit spacing.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });

                var nameLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    LineBreakMode = LineBreakMode.WordWrap,
                    MaxLines = 2
                };
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 0);
                // The binding paths are strings resolved against each item at runtime; the name
                // wraps over at most two lines.
                nameLabel.SetBinding(Label.TextProperty, "DisplayName");
                grid.Children.Add(nameLabel);

                var valueLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                };
                Grid.SetRow(valueLabel, 0);
                Grid.SetColumn(valueLabel, 1);
                // The value label sets no line limit, so a long value may take more lines than its
                // name.
                valueLabel.SetBinding(Label.TextProperty, "DisplayValue");
                grid.Children.Add(valueLabel);

                return grid;
            });
        }
    }
}
