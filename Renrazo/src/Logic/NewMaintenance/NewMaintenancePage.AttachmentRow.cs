/*
 * Builds the row template for the new-maintenance attachment list: a grid with the attachment name
 * in a stretching column and a remove button in a fixed 40-unit column.
 */
using Renrazo.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renrazo.Logic.NewMaintenance
{
    public partial class NewMaintenancePage : ContentPage
    {
        private DataTemplate CreateAttachmentTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });

                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name", stringFormat: "Nome: {0}"));
                grid.Children.Add(nameLabel, 0, 0);

                var removeButton = new ImageButton
                {
                    Source = "multiply_1",
                    BackgroundColor = Color.Transparent,
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(5),
                    VerticalOptions = LayoutOptions.Start
                };
                // Inside a row the BindingContext is the attachment itself, so the command is
                // looked up on the page's BindingContext via source: this; that context must
                // expose RemoveAttachmentCommand.
                removeButton.SetBinding(ImageButton.CommandProperty,
                    new Binding("BindingContext.RemoveAttachmentCommand", source: this));
                // Binding "." passes the whole row item as the command parameter, so the command
                // receives the attachment to remove.
                removeButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
                grid.Children.Add(removeButton, 1, 0);

                return grid;
            });
        }
    }
}
