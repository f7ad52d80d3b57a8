/*
 * Lets the user edit a bindable list of accounting maintenance entries: new rows are added dated
 * now, rows flagged for deletion are removed, and notes are edited in a popup. The view binds its
 * own content to itself, so its XAML can bind to Data, IsEditingEnabled and Workers. Data binds
 * two-way by default, so a replaced collection flows back to the host.
 */
using Renrazo.Entities;
using Renrazo.Managers;
using Renrazo.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

using Rg.Plugins.Popup.Extensions;
using Renrazo.Popups;
using System.Threading.Tasks;

namespace Renrazo.Views
{
    public partial class AccountingContentView : ContentView
    {
        /// <summary>
        /// The default creator runs once per instance, so each view gets its own collection, seeded
        /// with one blank entry dated now.
        /// </summary>
        public static readonly BindableProperty DataProperty = BindableProperty.Create(
            "Data",
            typeof(ObservableCollection<AccountingMaintenanceFormEntity>),
            typeof(AccountingContentView),
            defaultValueCreator: bindable => new ObservableCollection<AccountingMaintenanceFormEntity>() { new AccountingMaintenanceFormEntity() { DateString = DateTime.Now.ToInt().ToString(), DoneById = null, Notes = string.Empty } },
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IsEditingEnabledProperty = BindableProperty.Create(
           "IsEditingEnabled",
           typeof(bool),
           typeof(AccountingContentView),
           false,
           defaultBindingMode: BindingMode.TwoWay);

        public AccountingContentView()
        {
            InitializeComponent();
            // Only the content is bound to the view, so the host can still set the view's own
            // BindingContext for its bindings of Data and IsEditingEnabled.
            this.Content.BindingContext = this;
        }

        public ObservableCollection<AccountingMaintenanceFormEntity> Data
        {
            get => (ObservableCollection<AccountingMaintenanceFormEntity>)GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        public bool IsEditingEnabled
        {
            get => (bool)GetValue(IsEditingEnabledProperty);
            set => SetValue(IsEditingEnabledProperty, value);
        }

        /// <summary>
        /// A new collection is built from the session's workers on every read, so it shows later
        /// changes only when it is read again.
        /// </summary>
        public ObservableCollection<Worker> Workers => new ObservableCollection<Worker>(SessionManager.Instance.DataLists.Workers);

        private void AddButton_Pressed(object sender, EventArgs e)
        {
            this.Data.Add(new AccountingMaintenanceFormEntity()
            {
                DateString = DateTime.Now.ToInt().ToString(),
                DoneById = null,
                Notes = string.Empty
            });
            this.OnPropertyChanged("Data");
        }

        private void RemoveButton_Pressed(object sender, EventArgs e)
        {
            // Flagged items are gathered first, because removing from Data while enumerating it
            // would throw.
            var listToRemove = new List<AccountingMaintenanceFormEntity>();

            this.OnPropertyChanged("Data");
            foreach (var item in Data)
            {
                if (item.IsToDelete)
                    listToRemove.Add(item);
            }

            foreach (var item in listToRemove)
            {
                Data.Remove(item);
            }

            this.OnPropertyChanged("Data");
        }

        private void Editor_Focused(object sender, FocusEventArgs e)
        {
            if (e.IsFocused)
            {
                OpenPopupFromEditor((Editor)sender, "Note");
            }
        }

        private async void OpenPopupFromEditor(Editor editor, string title)
        {
            // Dropping focus lets the editor raise Focused again on the next tap, which reopens
            // the popup.
            editor.Unfocus();
            editor.Text = await OpenPopup(title, editor.Text);
        }

        private async Task<string> OpenPopup(string title, string text)
        {
            var popup = new EditorPopupPage(title, text, false);
            await Navigation.PushPopupAsync(popup);
            // The task finishes only when the popup closes, and its result becomes the editor's
            // new text.
            return await popup.PopupClosedTask;
        }
    }
}
