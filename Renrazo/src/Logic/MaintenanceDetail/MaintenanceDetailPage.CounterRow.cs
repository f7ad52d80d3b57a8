/*
 * Returns an item template for counter readings: each item becomes a bordered frame with one row
 * showing Counter, MeasurementUnit and a right-aligned Value.
 */
using System;
using Xamarin.Forms;

namespace Renrazo.Logic.MaintenanceDetail
{
	public partial class MaintenanceDetailPage : ContentPage
	{
		public static DataTemplate LoadCounterDataTemplate()
		{
			return new DataTemplate(() =>
			{
				var frame = new Frame()
				{
					IsClippedToBounds = true,
					Padding = new Thickness(3),
					Margin = new Thickness(0),
					HasShadow = false,
				};

				// Star weights 1, 0.3 and 0.25 split the width by 1/1.55. On 310 units that is
				// about 200 for the counter name, 60 for the unit and 50 for the value.
				var grid = new Grid() { ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) } }, RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Star } } };
				var nameLabel = new Label();
				nameLabel.SetValue(Grid.ColumnProperty, 0);
				nameLabel.SetValue(Grid.RowProperty, 0);
				nameLabel.SetBinding(Label.TextProperty, new Binding("Counter"));
				grid.Children.Add(nameLabel);

				var numberLabel = new Label();
				numberLabel.SetValue(Grid.ColumnProperty, 1);
				numberLabel.SetValue(Grid.RowProperty, 0);
				numberLabel.SetBinding(Label.TextProperty, new Binding("MeasurementUnit"));
				grid.Children.Add(numberLabel);

				var yearLabel = new Label();
				yearLabel.SetValue(Grid.ColumnProperty, 2);
				yearLabel.SetValue(Grid.RowProperty, 0);
				yearLabel.SetBinding(Label.TextProperty, new Binding("Value"));
				// Enum.Parse returns the boxed TextAlignment.End, so the value text hugs the right
				// edge of its column.
				yearLabel.SetValue(Label.HorizontalTextAlignmentProperty, Enum.Parse(typeof(TextAlignment), "End"));
				grid.Children.Add(yearLabel);

				frame.Content = grid;

				frame.SetDynamicResource(Frame.BorderColorProperty, "BlackColor");
				return frame;
			});
        }
	}
}
