/*
 * Builds the view for one single-value maintenance field: a bold title bound to Title and six
 * typed field views, all in the same grid cell. Each field binds its visibility to
 * Data.DataDescription.FieldType through a converter given its own type tag, so that converter
 * decides which field shows.
 */
using Xamarin.Forms;
using Renrazo.Views;

namespace Renrazo.Logic.MaintenanceDetail
{    
    public partial class MaintenanceDetailPage : ContentPage
    {
        object CreateSingleFieldView()
        {
			var grid = new Grid()
			{
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			//Title Bar
			var titleLabel = new Label
			{
				FontAttributes = FontAttributes.Bold,
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
			};
			titleLabel.SetBinding(Label.TextProperty, "Title");
			grid.Children.Add(titleLabel);

			//Text
			grid.Children.Add(CreateTextField("TextValue", "text"));

			//LongText
			grid.Children.Add(CreateTextField("LongTextValue", "longtext"));

			//Bool
			grid.Children.Add(CreateTextField("NumberValue", "bool"));

			//Int
			grid.Children.Add(CreateNumberField("NumberValue", "int"));

			//Double
			grid.Children.Add(CreateNumberField("NumberValue", "double"));

			//Date
			grid.Children.Add(CreateTextField("DateValue", "date"));

			return grid;
        }

        View CreateTextField(string valuePath, string fieldType)
        {
			return CreateField(new TextContentView(), TextContentView.IsViewingProperty, TextContentView.TitleProperty,
				TextContentView.TextValueProperty, valuePath, fieldType);
        }

        View CreateNumberField(string valuePath, string fieldType)
        {
			return CreateField(new NumberContentView(), NumberContentView.IsViewingProperty, NumberContentView.TitleProperty,
				NumberContentView.TextValueProperty, valuePath, fieldType);
        }

        /// <summary>
        /// Shared setup for both field kinds. The caller passes the bindable properties of the
        /// concrete view type, so one method configures TextContentView and NumberContentView
        /// alike.
        /// </summary>
        View CreateField(View field, BindableProperty isViewingProperty, BindableProperty titleProperty,
			BindableProperty textValueProperty, string valuePath, string fieldType)
        {
			Grid.SetColumn(field, 0);
			Grid.SetRow(field, 0);
			field.SetValue(isViewingProperty, true);
			field.SetBinding(titleProperty, "Data.DataDescription.Name");
			field.SetBinding(textValueProperty, valuePath);
			field.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("Data.DataDescription.FieldType", converter: FindFieldTypeConverter(), converterParameter: fieldType));
			return field;
        }

        /// <summary>
        /// Page resources win over application resources. If neither has
        /// maintenanceFormTypeConverter, the method returns null and the visibility binding runs
        /// with no converter.
        /// </summary>
        IValueConverter FindFieldTypeConverter()
        {
			object converter;
			if (Resources != null && Resources.TryGetValue("maintenanceFormTypeConverter", out converter))
				return (IValueConverter)converter;
			if (Application.Current != null && Application.Current.Resources != null
				&& Application.Current.Resources.TryGetValue("maintenanceFormTypeConverter", out converter))
				return (IValueConverter)converter;
			return null;
        }
    }
}
