/*
 * Shows an editable list of counter entries. The constructor binds the view's content to the
 * view's own Data and IsEditingEnabled properties. The add handler appends a blank counter row.
 * The remove handler deletes each row flagged IsToDelete, and each handler raises a change notice
 * for Data. Both properties are two-way, so changes flow back to the binding source.
 */
using Renrazo.Entities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renrazo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountersContentView : ContentView
    {
        public CountersContentView()
        {
            InitializeComponent();
            // Without this, bindings inside Content would resolve against the inherited binding
            // context instead of this view's properties.
            Content.BindingContext = this;
        }		
		
		#region Data property

        /// <summary>
        /// The default collection holds one counter with Value "0" and empty unit and name. It is
        /// built once, at registration.
        /// </summary>
        public readonly static BindableProperty DataProperty = BindableProperty.Create(
            "Data",
            typeof(ObservableCollection<CounterMaintenanceFormEntity>),
            typeof(CountersContentView),
            new ObservableCollection<CounterMaintenanceFormEntity>(){
                new CounterMaintenanceFormEntity(){
                    Value = "0",
                    MeasurementUnit = string.Empty,
                    Counter = string.Empty
                }
            },
            BindingMode.TwoWay);

        public ObservableCollection<CounterMaintenanceFormEntity> Data
        {
            set { SetValue(DataProperty, value); }
            get { return (ObservableCollection<CounterMaintenanceFormEntity>)GetValue(DataProperty); }
        }
        #endregion				
		
		#region IsEditingEnabled property

        public readonly static BindableProperty IsEditingEnabledProperty = BindableProperty.Create(
            "IsEditingEnabled",
            typeof(bool),
            typeof(CountersContentView),
            default(bool),
            BindingMode.TwoWay);

        public bool IsEditingEnabled
        {
            set 
            { 
                SetValue(IsEditingEnabledProperty, value);
            }
            get
            {
                return (bool)GetValue(IsEditingEnabledProperty);
            }
        }
        #endregion

        void AddButton_Pressed(object sender, System.EventArgs e)
		{
			// New rows start with Value "0" and empty strings, matching the default entry.
			Data.Add(new CounterMaintenanceFormEntity()
            {
                Value = "0",
                MeasurementUnit = string.Empty,
                Counter = string.Empty
            });

			OnPropertyChanged("Data");
		}

		void RemoveButton_Pressed(object sender, System.EventArgs e)
		{
			// Flagged rows are gathered first because removing items from Data while enumerating
			// it would throw.
			var toBeRemoved = new List<CounterMaintenanceFormEntity>();

			OnPropertyChanged("Data");

			foreach (var item in Data)
			{
				if (item.IsToDelete)
				{
					toBeRemoved.Add(item);
				}
			}

			foreach (var item in toBeRemoved)
			{
				Data.Remove(item);
			}

			OnPropertyChanged("Data");
		}
    }
}
