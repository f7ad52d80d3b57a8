/*
 * A Xamarin.Forms view for editing a list of maintenance form entries. It exposes the list and an
 * editing flag as bindable properties and binds its inner content to itself. Its add and remove
 * button handlers change that list in place and then raise property change for Data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Renrazo.Entities;
using Renrazo.Utilities;
using Xamarin.Forms;

namespace Renrazo.Views
{
    public partial class InterventionContentView : ContentView
    {
        /// <summary>
        /// The creator gives each view instance its own collection, seeded with one blank entry
        /// whose Expiry is the current time converted by ToInt.
        /// </summary>
        public static readonly BindableProperty DataProperty = BindableProperty.Create(nameof(Data), typeof(ObservableCollection<ProgramMaintenanceFormEntity>), typeof(InterventionContentView), null, BindingMode.OneWay, null, null, defaultValueCreator: bindable => new ObservableCollection<ProgramMaintenanceFormEntity>()
        { new ProgramMaintenanceFormEntity() { Problem = string.Empty, Intervention = string.Empty, Expiry = DateTime.Now.ToInt().ToString() } });

        public static readonly BindableProperty IsEditingEnabledProperty = BindableProperty.Create(nameof(IsEditingEnabled), typeof(bool), typeof(InterventionContentView), false);

        public InterventionContentView()
        {
            InitializeComponent();

            // Binding only the content lets the inner XAML read Data and IsEditingEnabled, while
            // the view's own BindingContext stays free for the host page.
            this.Content.BindingContext = this;
        }

        public ICommand RemoveEntryCommand { get; set; }

        public ObservableCollection<ProgramMaintenanceFormEntity> Data
        {
            get => (ObservableCollection<ProgramMaintenanceFormEntity>)GetValue(InterventionContentView.DataProperty);
            set => SetValue(InterventionContentView.DataProperty, value);
        }

        public bool IsEditingEnabled
        {
            get => (bool)GetValue(InterventionContentView.IsEditingEnabledProperty);
            set => SetValue(InterventionContentView.IsEditingEnabledProperty, value);
        }

        private void AddButton_Pressed(object sender, EventArgs e)
        {
            // New rows match the seeded default: empty text and the current time as Expiry.
            Data.Add(new ProgramMaintenanceFormEntity() { Expiry = DateTime.Now.ToInt().ToString(), Problem = string.Empty, Intervention = string.Empty });
            OnPropertyChanged(nameof(Data));
        }

        private void RemoveButton_Pressed(object sender, EventArgs e)
        {
            var itemsToRemove = new List<ProgramMaintenanceFormEntity>();
            OnPropertyChanged(nameof(Data));

            // Flagged items are gathered first because removing from the collection while
            // enumerating it would throw.
            foreach (var item in Data)
            {
                if (item.IsToDelete)
                {
                    itemsToRemove.Add(item);
                }
            }

            foreach (var item in itemsToRemove)
            {
                Data.Remove(item);
            }

            OnPropertyChanged(nameof(Data));
        }
    }
}
