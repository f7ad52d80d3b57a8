/*
 * Provides a reusable Xamarin.Forms view for editing a list of material rows, exposed as the
 * two-way bindable Data collection alongside a bindable IsEditingEnabled flag. The add and remove
 * buttons change that collection in place and then raise a change notification for Data. Focusing
 * the description entry or the notes editor first drops focus, then opens an editor popup and
 * writes the popup's result back into the same control.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Renrazo.Entities;
using Renrazo.Popups;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renrazo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaterialsContentView : ContentView
    {
        /// <summary>
        /// The creator runs per instance, so each view gets its own collection, seeded with one
        /// zero-valued row whose RenrazoProvidedString is 1; rows added later by the button use 0.
        /// </summary>
        public static readonly BindableProperty DataProperty =
              BindableProperty.Create(
                  nameof(Data),
                  typeof(ObservableCollection<MaintenanceMaterialsFormEntity>),
                  typeof(MaterialsContentView),
                  defaultValueCreator: bindable => new ObservableCollection<MaintenanceMaterialsFormEntity>() { new MaintenanceMaterialsFormEntity
                  {
                     Cost = "0",
                     Description = string.Empty,
                     RenrazoProvidedString = 1,
                     Quantity = "0"
                  } },
                  defaultBindingMode: BindingMode.TwoWay);


        public static readonly BindableProperty IsEditingEnabledProperty =
        BindableProperty.Create(nameof(IsEditingEnabled), typeof(bool), typeof(MaterialsContentView), false,
            defaultBindingMode: BindingMode.TwoWay);

        public bool IsEditingEnabled
        {
            get { return (bool)GetValue(IsEditingEnabledProperty); }
            set { SetValue(IsEditingEnabledProperty, value); }
        }

        public ObservableCollection<MaintenanceMaterialsFormEntity> Data
        {
            get { return (ObservableCollection<MaintenanceMaterialsFormEntity>)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        public MaterialsContentView()
        {
            InitializeComponent();
            // Only the inner content binds to this view, so bindings set on the view from outside
            // still resolve against the parent's context.
            Content.BindingContext = this;
        }

        private void AddButton_Pressed(object sender, EventArgs e)
        {
            Data.Add(new MaintenanceMaterialsFormEntity
            {
                Cost = "0",
                Description = string.Empty,
                RenrazoProvidedString = 0,
                Quantity = "0"
            });

            OnPropertyChanged(nameof(Data));
        }

        private void RemoveButton_Pressed(object sender, EventArgs e)
        {
            var deletedItem = new List<MaintenanceMaterialsFormEntity>();

            OnPropertyChanged(nameof(Data));

            // Flagged rows are gathered first because removing from an ObservableCollection while
            // enumerating it throws InvalidOperationException.
            foreach (var item in Data)
            {
                if (item.IsToDelete)
                    deletedItem.Add(item);
            }

            foreach (var item in deletedItem)
                Data.Remove(item);

            OnPropertyChanged(nameof(Data));
        }

        private void Entry_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (e.IsFocused)
            {
                OpenPopupFromEntry((Entry)sender, "Descrizione");
            }
        }

        private async void OpenPopupFromEntry(Entry entry, string title)
        {
            // Dropping focus before the popup opens keeps the keyboard from staying up behind it
            // and lets Focused fire again on a later tap.
            entry.Unfocus();
            // The assignment runs only after the popup closes, overwriting the text with the
            // popup's result.
            entry.Text = await OpenPopup(title, entry.Text);
        }

        private void Editor_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (e.IsFocused)
            {
                OpenPopupFromEditor((Editor)sender, "Note");
            }
        }

        private async void OpenPopupFromEditor(Editor editor, string title)
        {
            editor.Unfocus();
            editor.Text = await OpenPopup(title, editor.Text);
        }

        private async Task<string> OpenPopup(string title, string text)
        {
            var popup = new EditorPopupPage(title, text, false);
            await Navigation.PushPopupAsync(popup);

            // The caller resumes only when the popup's PopupClosedTask completes, and receives the
            // string that task yields.
            return await popup.PopupClosedTask;
        }

    }
}
