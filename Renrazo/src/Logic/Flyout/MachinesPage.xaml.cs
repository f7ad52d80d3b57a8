/*
 * Code-behind for a page that lists machines and lets the user filter them by type, brand, model,
 * position and code, or open one machine's detail from a list tap or a QR scan. The constructor
 * creates a MachinesViewBinder, which is the page's binding context, and every handler forwards
 * user actions to it. Each picker works in two steps: SelectedIndexChanged stores the pending
 * choice in a Selected* property on the binder, and Unfocused applies it through the matching
 * Filter* call. UpdatePickerSelections goes the other way and copies the binder's stored
 * selections back into the pickers.
 */
using Renrazo.Entities;
using Renrazo.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;
using Renrazo.Managers;

namespace Renrazo.Logic.Flyout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MachinesPage : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and used by every handler, so filter state lives in the
        /// binder rather than in the controls.
        /// </summary>
        private MachinesViewBinder _viewBinder;

        public MachinesPage()
        {
            InitializeComponent();

            // The binder gets this page and is created after InitializeComponent, so the XAML
            // bindings resolve against it once BindingContext is set.
            _viewBinder = new MachinesViewBinder(this);
            BindingContext = _viewBinder;
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e == null || e.SelectedItem == null)
            {
                return;
            }

            // The "as" cast yields null for an item that is not a MachineEntity, and that null is
            // still passed on.
            MachineEntity selectedItem = e.SelectedItem as MachineEntity;
            _viewBinder.GoToMachineDetail(selectedItem);

            // Clearing the selection lets the same row be tapped again. Clearing it also raises
            // ItemSelected with a null item, which the guard above ignores.
            var list = (sender as ListView);
            list.SelectedItem = null;
        }

        private void RemoveTypeFilter_Clicked(object sender, System.EventArgs e)
        {
            _TypePicker.SelectedItem = null;
            _viewBinder.FilterByMachineType(null);
        }

        private void RemoveBrandFilter_Clicked(object sender, System.EventArgs e)
        {
            _BrandPicker.SelectedItem = null;
            _viewBinder.FilterByBrand("");
        }

        private void RemoveModelFilter_Clicked(object sender, System.EventArgs e)
        {
            _ModelPicker.SelectedItem = null;
            _viewBinder.FilterByModel("");
        }

        private void RemovePositionFilter_Clicked(object sender, System.EventArgs e)
        {
            _PositionPicker.SelectedItem = null;
            _viewBinder.FilterByLocation("");
        }

        private void Code_SearchButtonPressed(object sender, System.EventArgs e)
        {
            if(sender == null)
            {
                return;
            }

            var searchBar = (sender as SearchBar);
            var query = searchBar.Text;

            // Non-empty text goes through as typed, and empty text clears the code filter with "".
            // Null text does not equal string.Empty, so it takes the first branch.
            if (query != string.Empty)
            {
                _viewBinder.FilterByCode(query);
            } else
            {
                _viewBinder.FilterByCode("");
            }
        }

        /// <summary>
        /// Typing only stores the text through UpdateCode, and filtering waits for the search
        /// button. Emptying the bar removes the code filter at once.
        /// </summary>
        private void _CodeSearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(e.NewTextValue == string.Empty)
            {
                _viewBinder.FilterByCode("");
            } else
            {
                _viewBinder.UpdateCode(e.NewTextValue);
            } 
        }

        private void ResetFilters_Clicked(object sender, System.EventArgs e)
        {
            // Setting the text to empty raises TextChanged, which calls FilterByCode("") before
            // ResetFilters runs. Nulling the pickers raises SelectedIndexChanged with index -1,
            // which those handlers skip.
            _CodeSearchBar.Text = string.Empty;
            _BrandPicker.SelectedItem = null;
            _PositionPicker.SelectedItem = null;
            _ModelPicker.SelectedItem = null;
            _TypePicker.SelectedItem = null;

            _viewBinder.ResetFilters();
        }

        private void OpenMaintenance_Clicked(object sender, System.EventArgs e)
        {
            
        }

        /// <summary>
        /// This is an async void event handler, so an exception after the await is not returned to
        /// any caller.
        /// </summary>
        private async void OpenQrCodeReader_Clicked(object sender, System.EventArgs e)
        {
            var scanner = new MobileBarcodeScanner();

            var options = new MobileBarcodeScanningOptions();
            options.UseNativeScanning = true;

            // Awaits the native scanner screen. A null result or empty text leaves the page
            // unchanged.
            var result = await scanner.Scan(options);

            if (result != null && !string.IsNullOrEmpty(result.Text))
            {
                System.Console.WriteLine("Scanned Barcode: " + result.Text);

                // Find returns the first machine whose Code exactly equals the scanned text, or
                // null if none matches, in which case nothing opens.
                var machine = SessionManager.Instance.Machines.Machines.Find(m => m.Code == result.Text);

                if(machine != null)
                {
                    _viewBinder.GoToMachineDetail(machine);
                }
            }
        }

        private void _PositionPicker_Unfocused(object sender, FocusEventArgs e)
        {
            Picker picker = (Picker)sender;
            int selectedIndex = picker.SelectedIndex;

            // An index of -1 means no selection, so closing an empty picker applies no filter. For
            // example, index 2 passes ItemsSource[2] to FilterByLocation.
            if (selectedIndex != -1)
            {
                string selectedItem = (string)picker.ItemsSource[selectedIndex];
                _viewBinder.FilterByLocation(selectedItem);
            }
        }

        private void _ModelPicker_Unfocused(object sender, FocusEventArgs e)
        {
            Picker picker = (Picker)sender;
            int selectedIndex = picker.SelectedIndex;

            if (selectedIndex != -1)
            {
                string selectedItem = (string)picker.ItemsSource[selectedIndex];
                _viewBinder.FilterByModel(selectedItem);
            }
        }

        private void _BrandPicker_Unfocused(object sender, FocusEventArgs e)
        {
            Picker picker = (Picker)sender;
            int selectedIndex = picker.SelectedIndex;

            if (selectedIndex != -1)
            {
                string selectedItem = (string)picker.ItemsSource[selectedIndex];
                _viewBinder.FilterByBrand(selectedItem);
            }
        }

        private void _TypePicker_Unfocused(object sender, FocusEventArgs e)
        {
            Picker picker = (Picker)sender;
            int selectedIndex = picker.SelectedIndex;

            if (selectedIndex != -1)
            {
                MachineType selectedItem = (MachineType)picker.ItemsSource[selectedIndex];
                _viewBinder.FilterByMachineType(selectedItem);
            }
        }

        /// <summary>
        /// Only records the choice on the binder, and filtering happens when the picker loses
        /// focus. This also fires when SelectedItem is set from code, such as in
        /// UpdatePickerSelections.
        /// </summary>
        private void _PositionPicker_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Picker picker = (Picker)sender;
            int selectedIndex = picker.SelectedIndex;

            if (selectedIndex != -1)
            {
                string selectedItem = (string)picker.ItemsSource[selectedIndex];
                _viewBinder.SelectedPosition = selectedItem;
            }
        }

        private void _ModelPicker_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Picker picker = (Picker)sender;
            int selectedIndex = picker.SelectedIndex;

            if (selectedIndex != -1)
            {
                string selectedItem = (string)picker.ItemsSource[selectedIndex];
                _viewBinder.SelectedModel = selectedItem;
            }
        }

        private void _BrandPicker_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Picker picker = (Picker)sender;
            int selectedIndex = picker.SelectedIndex;

            if (selectedIndex != -1)
            {
                string selectedItem = (string)picker.ItemsSource[selectedIndex];
                _viewBinder.SelectedBrand = selectedItem;
            }
        }

        /// <summary>
        /// ItemsSource holds MachineType values here, unlike the string lists of the other pickers,
        /// so the cast differs.
        /// </summary>
        private void _TypePicker_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Picker picker = (Picker)sender;
            int selectedIndex = picker.SelectedIndex;

            if (selectedIndex != -1)
            {
                MachineType selectedItem = (MachineType)picker.ItemsSource[selectedIndex];
                _viewBinder.SelectedType = selectedItem;
            }
        }

        /// <summary>
        /// Each assignment raises SelectedIndexChanged, which writes the same value back to the
        /// binder. A null value gives index -1 and is skipped.
        /// </summary>
        public void UpdatePickerSelections()
        {
            _BrandPicker.SelectedItem = _viewBinder.SelectedBrand;
            _ModelPicker.SelectedItem = _viewBinder.SelectedModel;
            _PositionPicker.SelectedItem = _viewBinder.SelectedPosition;
            _TypePicker.SelectedItem = _viewBinder.SelectedType;
        }
    }
}
