/*
 * Holds the template for a maintenance-form section. Each item renders materials, counters and
 * intervention editors in the same grid cell, and maintenanceFormMultiConverter, given the item
 * and a section name, decides which of them is visible.
 */
using Renrazo.Utilities;
using Renrazo.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renrazo.Logic.NewMaintenance
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewMaintenancePage : ContentPage
	{
		private const string MaintenanceFormConverterKey = "maintenanceFormMultiConverter";

		/// <summary>
		/// Page resources are searched first. The application lookup uses the indexer, so the key
		/// must exist there whenever the page lacks it, and its value must be an IValueConverter
		/// for the cast.
		/// </summary>
		private IValueConverter MaintenanceFormConverter
		{
			get
			{
				if (Resources != null && Resources.TryGetValue(MaintenanceFormConverterKey, out var converter))
					return (IValueConverter)converter;
				return (IValueConverter)Application.Current.Resources[MaintenanceFormConverterKey];
			}
		}

		private DataTemplate CreateMaintenanceSectionsTemplate()
		{
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					HorizontalOptions = LayoutOptions.FillAndExpand
				};

				var materials = new MaterialsContentView
				{
					Margin = new Thickness(0, 5)
				};
				// All three editors occupy row 0, column 0, so only their visibility separates
				// them.
				Grid.SetColumn(materials, 0);
				Grid.SetRow(materials, 0);
				materials.SetValue(MaterialsContentView.IsEditingEnabledProperty, true);
				// The source is the page, so every section item edits the same
				// BindingContext.Materials two-way, not data on the item itself. Counters and
				// Programs follow the same pattern below.
				materials.SetBinding(MaterialsContentView.DataProperty,
					new Binding("BindingContext.Materials", BindingMode.TwoWay, source: this));
				materials.SetBinding(VisualElement.IsVisibleProperty,
					new Binding(".", converter: MaintenanceFormConverter, converterParameter: "MaterialeManutenzione"));
				grid.Children.Add(materials);

				var counters = new CountersContentView
				{
					Margin = new Thickness(0, 5)
				};
				Grid.SetColumn(counters, 0);
				Grid.SetRow(counters, 0);
				counters.SetBinding(CountersContentView.DataProperty,
					new Binding("BindingContext.Counters", BindingMode.TwoWay, source: this));
				counters.SetValue(CountersContentView.IsEditingEnabledProperty, true);
				counters.SetBinding(VisualElement.IsVisibleProperty,
					new Binding(".", converter: MaintenanceFormConverter, converterParameter: "ContatoreManutenzione"));
				grid.Children.Add(counters);

				var interventions = new InterventionContentView
				{
					Margin = new Thickness(0, 5)
				};
				Grid.SetColumn(interventions, 0);
				Grid.SetRow(interventions, 0);
				interventions.SetBinding(InterventionContentView.DataProperty,
					new Binding("BindingContext.Programs", BindingMode.TwoWay, source: this));
				interventions.SetValue(InterventionContentView.IsEditingEnabledProperty, true);
				interventions.SetBinding(VisualElement.IsVisibleProperty,
					new Binding(".", converter: MaintenanceFormConverter, converterParameter: "ProgrammazioneIntervento"));
				grid.Children.Add(interventions);

				return grid;
			});
		}
	}
}
