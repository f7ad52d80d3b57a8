/*
 * Builds the machine detail page in code: a bold title bound to Machine.Name, then a scrolling
 * grid holding ten caption/value rows for the machine, a list of extras and two attachment lists,
 * all bound by path to the page's BindingContext.
 */
using Renrazo.Utilities;
using System;
using Xamarin.Forms;

namespace Renrazo.Logic.MachineDetail
{
    public partial class MachineDetailPage : ContentPage
    {
        private MachineDetailPage machineDetailPage;

        private void InitializeComponent()
        {
            machineDetailPage = this;

            Resources = new ResourceDictionary
            {
                { "maintenanceToNameConverter", new IdMaintenanceToNameConverter() }
            };

            var toolbarItem = new ToolbarItem
            {
                Icon = "wrench_white",
                Text = ""
            };
            toolbarItem.Clicked += ToolbarItem_Clicked;
            ToolbarItems.Add(toolbarItem);

            var rootLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5)
            };

            var titleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label))
            };
            titleLabel.SetBinding(Label.TextProperty, "Machine.Name");
            rootLayout.Children.Add(titleLabel);

            rootLayout.Children.Add(CreateSeparator());

            var scrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill
            };

            var contentGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var detailGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 3,
                RowSpacing = 3
            };
            for (int i = 0; i < 10; i++)
            {
                detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            AddDetailRow(detailGrid, 0, "Codice/Matricola", "Machine.Code");
            AddDetailRow(detailGrid, 1, "Marca", "Machine.Brand");
            AddDetailRow(detailGrid, 2, "Modello", "Machine.Model");
            AddDetailRow(detailGrid, 3, "Scheda Anagrafica", "Machine.RegistryTypeString");
            AddDetailRow(detailGrid, 4, "Scheda Manutenzione", "Machine.MaintenanceCardString");
            AddDetailRow(detailGrid, 5, "Tipo", "Machine.TypeString");
            AddDetailRow(detailGrid, 6, "Sottotipo", "Machine.SubtypeString");
            AddDetailRow(detailGrid, 7, "Ubicazione", "Machine.PositionString");
            AddDetailRow(detailGrid, 8, "Utilizzatore", "Machine.UserString");
            AddDetailRow(detailGrid, 9, "Archiviato", "Machine.ArchivedText");
            contentGrid.Children.Add(detailGrid, 0, 0);

            contentGrid.Children.Add(CreateSeparator(), 0, 1);

            var extrasLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 10, 0, 0)
            };
            extrasLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Extras");
            BindableLayout.SetItemTemplate(extrasLayout, CreateDetailRowTemplate());
            contentGrid.Children.Add(extrasLayout, 0, 2);

            var externalAttachmentsSection = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            externalAttachmentsSection.Children.Add(CreateSectionLabel("Allegati Esterni"));
            var externalAttachmentsLayout = new StackLayout
            {
                Padding = new Thickness(15),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            externalAttachmentsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "ExternalAttachments");
            BindableLayout.SetItemTemplate(externalAttachmentsLayout, new DataTemplate(CreateAttachmentItem));
            externalAttachmentsSection.Children.Add(externalAttachmentsLayout);
            contentGrid.Children.Add(externalAttachmentsSection, 0, 3);

            var attachmentsSection = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            attachmentsSection.Children.Add(CreateSectionLabel("Allegati"));
            var attachmentsLayout = new StackLayout
            {
                Padding = new Thickness(15),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            attachmentsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Attachments");
            BindableLayout.SetItemTemplate(attachmentsLayout, new DataTemplate(CreateAttachmentItem));
            attachmentsSection.Children.Add(attachmentsLayout);
            contentGrid.Children.Add(attachmentsSection, 0, 4);

            scrollView.Content = contentGrid;
            rootLayout.Children.Add(scrollView);

            Content = rootLayout;
        }

        private static BoxView CreateSeparator()
        {
            var separator = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 2,
                Margin = new Thickness(0)
            };
            separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryColor");
            return separator;
        }

        private static Label CreateSectionLabel(string text)
        {
            return new Label
            {
                Text = text,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                FontAttributes = FontAttributes.Bold
            };
        }

        /// <summary>
        /// Puts a bold caption in column 0 and a value label bound to path in column 1 of the given
        /// row. The grid must already define that row, which is why detailGrid gets ten Auto rows
        /// for indices 0 to 9.
        /// </summary>
        private static void AddDetailRow(Grid grid, int row, string caption, string path)
        {
            var captionLabel = new Label
            {
                Text = caption,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                FontAttributes = FontAttributes.Bold
            };
            grid.Children.Add(captionLabel, 0, row);

            var valueLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                FontAttributes = FontAttributes.None
            };
            valueLabel.SetBinding(Label.TextProperty, path);
            grid.Children.Add(valueLabel, 1, row);
        }
    }
}
