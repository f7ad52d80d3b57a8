/*
 * Shows maintenance records and turns user input into calls on a MaintenanceViewBinder, which is
 * also the page's binding context. Id, user and machine search bars, a machine-type picker, a date
 * picker with a checkbox, and reset buttons each pass their current value to a matching binder
 * filter method, with text changes and search-button presses taking the same path. Picking a list
 * row, scanning a machine's code or tapping the toolbar opens a maintenance through the binder.
 * Every handler uses the binder, so it is created in the constructor right after
 * InitializeComponent.
 */
using Renrazo.Entities;
using Renrazo.Managers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;

namespace Renrazo.Logic.Flyout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenancePage : ContentPage
    {
        private MaintenanceViewBinder _viewBinder;
        public MaintenancePage()
        {
            InitializeComponent();

            // The binder receives the page itself, then becomes the source for the XAML bindings.
            this._viewBinder = new MaintenanceViewBinder(this);
            this.BindingContext = _viewBinder;
        }

        void _MaintenanceListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection at the end of this handler raises ItemSelected again with a
            // null item; this guard stops a second navigation.
            if (e == null || e.SelectedItem == null)
                return;

            MaintenanceEntity maintenance = e.SelectedItem as MaintenanceEntity;

            _viewBinder.GoToMaintenance(maintenance);

            // Resetting the selection lets the same row be tapped again and still raise
            // ItemSelected.
            _MaintenanceListView.SelectedItem = null;
        }

        private void _IdSearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == null)
                return;

            string text = (sender as SearchBar).Text;

            // Empty or non-numeric text such as "12a" sends -1, while "42" sends 42.
            if (text != string.Empty && int.TryParse(text, out int id))
                _viewBinder.FilterById(id);
            else
                _viewBinder.FilterById(-1);
        }

        private void _UserSearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == null)
                return;

            string text = (sender as SearchBar).Text;

            if (text != string.Empty)
                _viewBinder.FilterByUser(text);
            else
                _viewBinder.FilterByUser("");
        }

        private void _MachineSearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == null)
                return;

            string text = (sender as SearchBar).Text;

            if (text != string.Empty)
                _viewBinder.FilterByMachine(text);
            else
                _viewBinder.FilterByMachine("");
        }

        /// <summary>
        /// Pressing search re-applies the text already in the bar, along the same path as a text
        /// change.
        /// </summary>
        private void _MachineSearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            string text = (sender as SearchBar).Text;

            if (text != string.Empty)
                _viewBinder.FilterByMachine(text);
            else
                _viewBinder.FilterByMachine("");
        }

        private void _UserSearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            string text = (sender as SearchBar).Text;

            if (text != string.Empty)
                _viewBinder.FilterByUser(text);
            else
                _viewBinder.FilterByUser("");
        }

        private void _IdSearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            string text = (sender as SearchBar).Text;

            if (text != string.Empty && int.TryParse(text, out int id))
                _viewBinder.FilterById(id);
            else
                _viewBinder.FilterById(-1);
        }

        void _TypePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            Picker picker = (sender as Picker);

            int index = picker.SelectedIndex;
            // SelectedIndex is -1 when no item is chosen, for example after a reset sets
            // SelectedItem to null, so no type filter call is made here.
            if (index != -1)
                _viewBinder.FilterByMachineType((MachineType)picker.ItemsSource[index]);
        }

        private void _DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            DateTime date = (sender as DatePicker).Date;

            _viewBinder.FilterByDate(date);
        }

        private void _ResetButton_Clicked(object sender, EventArgs e)
        {
            _TypePicker.SelectedItem = null;

            // Clearing the picker leaves index -1, which the picker handler ignores, so the type
            // filter is cleared directly with null.
            _viewBinder.FilterByMachineType(null);
        }

        private async void _QrCodeButton_Clicked(object sender, EventArgs e)
        {
            var scanner = new ZXing.Mobile.MobileBarcodeScanner();

            var options = new MobileBarcodeScanningOptions();
            options.UseNativeScanning = true;

            var result = await scanner.Scan(options);
            // A null result or empty text ends the scan without any action.
            if (result != null && !string.IsNullOrEmpty(result.Text))
            {
                Console.WriteLine("Scanned Barcode: " + result.Text);
                // Looks up the first loaded machine whose Code equals the scanned text exactly;
                // with no match nothing opens.
                MachineEntity machine = SessionManager.Instance.Machines.Machines.Find(m => m.Code == result.Text);
                if (machine != null)
                    _viewBinder.GoToNewMaintenance(machine);
            }
        }

        void _ResetFilters_Clicked(object sender, EventArgs e)
        {
            // Changing these controls can raise their own change handlers, which forward empty
            // values before ResetFilters runs.
            _IdSearchBar.Text = string.Empty;
            _UserSearchBar.Text = string.Empty;
            _MachineSearchBar.Text = string.Empty;
            _DatePicker.Date = DateTime.Now;
            _TypePicker.SelectedItem = null;

            _viewBinder.ResetFilters();
        }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            _viewBinder.GoToNewMaintenance();
        }

        private void ToolbarItemRefresh_Clicked(object sender, EventArgs e)
        {
            _viewBinder.GetMaintenances();
        }

        void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Toggling the box changes no filter value, so the flag is stored first and the filter
            // is then applied again.
            _viewBinder.IsDateChecked = e.Value;
            _viewBinder.Filter();
        }

        private void _DatePicker_Focused(object sender, FocusEventArgs e)
        {
            // Focusing the picker sends its current date, so a date can apply even when it is not
            // changed.
            DateTime date = (sender as DatePicker).Date;

            _viewBinder.FilterByDate(date);
        }
    }
}
