/*
 * Drives the new-maintenance form. Pickers for machine type, machine, position, user and date push
 * each selection into _viewBinder, which is also the page's BindingContext. Picking a type narrows
 * the session's machines, and picking a machine pre-selects its location and asks the binder for
 * the maintenance form. The clear buttons null the binder's selections and collections before
 * calling UpdateView. Long texts are edited in a popup opened on focus, and attachments come from
 * the camera or photo picker as cached files read into memory.
 */
using Renrazo.Entities;
using Renrazo.Managers;
using Renrazo.Popups;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Entry = Xamarin.Forms.Entry;

namespace Renrazo.Logic.NewMaintenance
{
    public partial class NewMaintenancePage : ContentPage
    {
        /// <summary>
        /// Created in the constructor and not reassigned afterwards; every handler below writes
        /// into it.
        /// </summary>
        private NewMaintenanceViewBinder _viewBinder;

        /// <summary>
        /// With a machine, the pickers and the binder are pre-filled from it. Without one, the page
        /// starts empty and UpdateView is not called here.
        /// </summary>
        public NewMaintenancePage(MachineEntity machine = null)
        {
            InitializeComponent();
            BindableLayout.SetItemTemplate(_SectionsLayout, CreateMaintenanceSectionsTemplate());
            BindableLayout.SetItemTemplate(_AttachmentsLayout, CreateAttachmentTemplate());

            _viewBinder = new NewMaintenanceViewBinder(this, machine);
            BindingContext = _viewBinder;

            if (machine != null)
                {
                    // The type is selected before the machine. If the type picker's change handler
                    // runs, it rebuilds Machines and clears SelectedMachine, so assigning the
                    // machine afterwards keeps it selected.
                    this._MachineTypePicker.SelectedItem = SessionManager.Instance.DataLists.MachineTypes.Find(m => m.Id == machine.Type);

                    this._MachinePicker.SelectedItem = machine;
                    // Both the picker and the binder are set, so the binder holds the machine even
                    // if the picker's handler does not fire.
                    this._viewBinder.SelectedMachine = machine;

                    // Position and User are nullable ids resolved against the session lists. The
                    // matching picker is only set when a match comes back.
                    this._viewBinder.SelectedPosition = machine.Position.HasValue ? SessionManager.Instance.DataLists.Locations.Find(l => l.Id == machine.Position.Value) : null;
                    if (this._viewBinder.SelectedPosition != null)
                    {
                        this._PositionPicker.SelectedItem = this._viewBinder.SelectedPosition;
                    }

                    this._viewBinder.SelectedUtilizer = machine.User.HasValue ? SessionManager.Instance.DataLists.Workers.Find(w => w.Id == machine.User.Value) : null;
                    if (this._viewBinder.SelectedUtilizer != null)
                    {
                        this._UtilizerPicker.SelectedItem = this._viewBinder.SelectedUtilizer;
                    }

                // This call sits inside the machine branch, so the refresh only happens when a
                // machine was passed.
                this._viewBinder.UpdateView();
            }
        }

        /// <summary>
        /// Rebuilds the machine list for the chosen type and drops any machine and form tied to the
        /// previous type. A cleared selection returns early and leaves the list as it was.
        /// </summary>
        private void _MachineTypePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (e == null || !(sender is Picker))
            {
                return;
            }

            if ((sender as Picker).SelectedItem == null)
            {
                return;
            }

            // Keeps only the session machines whose Type equals the selected MachineType's Id; for
            // example, type Id 4 keeps machines with Type 4. SelectedItem is expected to be a
            // MachineType.
            IEnumerable<MachineEntity> machines = SessionManager.Instance.Machines.Machines.Where(m => m.Type == ((sender as Picker).SelectedItem as MachineType).Id);

            if (machines != null)
            {
                this._viewBinder.Machines = new ObservableCollection<MachineEntity>(machines);
            }
            else
            {
                this._viewBinder.Machines = new ObservableCollection<MachineEntity>();
            }

            this._viewBinder.SelectedMachine = null;
            this._viewBinder.Form = null;
        }

        /// <summary>
        /// Stores the chosen machine and pre-selects its location when the position picker's list
        /// contains it. It always asks the binder for the maintenance form, even when the machine
        /// is null.
        /// </summary>
        private void _MachinePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (e == null || !(sender is Picker))
            {
                return;
            }

            MachineEntity machine = (sender as Picker).SelectedItem as MachineEntity;
            this._viewBinder.SelectedMachine = machine;

            if (machine != null && machine.Position.HasValue)
            {
                // Expects the position picker's ItemsSource to be an
                // ObservableCollection<Location>. The match is by Id, so Position 7 selects the
                // location whose Id is 7.
                Location location = (this._PositionPicker.ItemsSource as ObservableCollection<Location>).FirstOrDefault(l => l.Id == machine.Position.Value);
                if (location != null)
                {
                    this._PositionPicker.SelectedItem = location;
                    this._viewBinder.SelectedPosition = location;
                    this._viewBinder.UpdateView();
                }
            }

            this._viewBinder.GetMaintenanceForm();
        }

        /// <summary>
        /// Mirrors the picker into the binder; a cleared picker or a non-Location item sets
        /// SelectedPosition to null.
        /// </summary>
        private void _PositionPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (e == null || !(sender is Picker))
            {
                return;
            }

            Location location = (sender as Picker).SelectedItem as Location;
            this._viewBinder.SelectedPosition = location;
        }

        private void _DatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            this._viewBinder.Date = e.NewDate;
        }

        private void _UtilizerPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (e == null || !(sender is Picker))
            {
                return;
            }

            Worker worker = (sender as Picker).SelectedItem as Worker;
            this._viewBinder.SelectedUtilizer = worker;
        }

        /// <summary>
        /// Resets the whole form: it clears the type picker, every selection and every list on the
        /// binder, including MachineTypes, then refreshes. Attachments, Date and DoneBy are left as
        /// they are.
        /// </summary>
        private void RemoveTypeFilter_Clicked(object sender, EventArgs e)
        {
            _MachineTypePicker.SelectedItem = null;
            _viewBinder.SelectedMachine = null;
            _viewBinder.SelectedPosition = null;
            _viewBinder.SelectedUtilizer = null;

            _viewBinder.Form = null;
            _viewBinder.MachineTypes = null;
            _viewBinder.Machines = null;
            _viewBinder.Single = null;

            _viewBinder.Accountings = null;
            _viewBinder.Calls = null;
            _viewBinder.Counters = null;
            _viewBinder.Materials = null;
            _viewBinder.Positions = null;
            _viewBinder.Programs = null;
            _viewBinder.Signings = null;
            _viewBinder.Standard = null;

            this._viewBinder.UpdateView();
        }

        /// <summary>
        /// The same reset as the type filter, except that MachineTypes is kept.
        /// </summary>
        private void RemoveMachineFilter_Clicked(object sender, EventArgs e)
        {
            _MachineTypePicker.SelectedItem = null;
            _viewBinder.SelectedMachine = null;
            _viewBinder.SelectedPosition = null;
            _viewBinder.SelectedUtilizer = null;

            _viewBinder.Form = null;
            _viewBinder.Machines = null;
            _viewBinder.Single = null;
            _viewBinder.Single = null;

            _viewBinder.Accountings = null;
            _viewBinder.Calls = null;
            _viewBinder.Counters = null;
            _viewBinder.Materials = null;
            _viewBinder.Positions = null;
            _viewBinder.Programs = null;
            _viewBinder.Signings = null;
            _viewBinder.Standard = null;

            this._viewBinder.UpdateView();
        }

        private void RemovePosition_Clicked(object sender, EventArgs e)
        {
            _PositionPicker.SelectedItem = null;
            _viewBinder.SelectedPosition = null;
            this._viewBinder.UpdateView();
        }

        private void ResetDate_Clicked(object sender, EventArgs e)
        {
            // The reset uses the current local time, time of day included.
            this._viewBinder.Date = DateTime.Now;
            this._viewBinder.UpdateView();
        }

        private void RemoveUser_Clicked(object sender, EventArgs e)
        {
            _UtilizerPicker.SelectedItem = null;
            _viewBinder.SelectedUtilizer = null;
            this._viewBinder.UpdateView();
        }

        /// <summary>
        /// Clears the selection right after it happens. The reset raises ItemSelected again with a
        /// null item, which the first check turns into an early return.
        /// </summary>
        private void MultipleListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e == null || e.SelectedItem == null)
            {
                return;
            }

            (sender as ListView).SelectedItem = null;
        }

        private void ToolbarSave_Clicked(object sender, EventArgs e)
        {
            _viewBinder.SendMaintenanceData();
        }

        /// <summary>
        /// Only gaining focus opens the popup. The editor is unfocused first, so focus does not
        /// stay on it while the popup is shown.
        /// </summary>
        private void ProblemEditor_Focused(object sender, FocusEventArgs e)
        {
            if (e.IsFocused)
            {
                OpenPopupFromEditor((Editor)sender, "Problematica riscontrata");
            }
        }

        private void TasksEditor_Focused(object sender, FocusEventArgs e)
        {
            if (e.IsFocused)
            {
                OpenPopupFromEditor((Editor)sender, "Operazione eseguite");
            }
        }

        /// <summary>
        /// async void because it is started from event handlers. Once the popup closes, the text is
        /// replaced by whatever its closing task yields.
        /// </summary>
        private async void OpenPopupFromEditor(Editor editor, string title)
        {
            editor.Unfocus();
            editor.Text = await OpenPopup(title, editor.Text);
        }

        private async void OpenPopupFromEntry(Entry entry, string title)
        {
            entry.Unfocus();
            entry.Text = await OpenPopup(title, entry.Text);
        }

        /// <summary>
        /// Pushes an EditorPopupPage seeded with the current text, then awaits its PopupClosedTask,
        /// so the caller resumes only after the popup closes.
        /// </summary>
        private async Task<string> OpenPopup(string title, string text)
        {
            EditorPopupPage popup = new EditorPopupPage(title, text, false);

            await Navigation.PushPopupAsync(popup);

            return await popup.PopupClosedTask;
        }

        private async void AddAttachment_Clicked(object sender, EventArgs e)
        {
            var actionPayload = string.Empty;
            // Annulla is the cancel button and there is no destructive button. Any result other
            // than the two action labels, null included, ends in the Annulla case or in default.
            var action = await DisplayActionSheet("Scegli l'azione", "Annulla", null, "Scatta foto", "Seleziona file");

            switch (action)
            {
                case "Annulla":
                    return;

                case "Scatta foto":
                    // Camera permission is checked and, if missing, requested once; a refusal
                    // shows an alert and aborts. The file branch asks for no permission here.
                    var cameraStatus = await Permissions.CheckStatusAsync<Permissions.Camera>();
                    if (cameraStatus != PermissionStatus.Granted)
                    {
                        Console.WriteLine("Permissions.Camera not supported.");
                        var cameraPermission = await Permissions.RequestAsync<Permissions.Camera>();
                        if (cameraPermission != PermissionStatus.Granted)
                        {
                            await DisplayAlert("Avviso", "L'app non ha ricevuto l'autorizzazione per scattare una foto. Devi gestire le autorizzazioni nelle impostazioni di sistema prima di poter scattare una foto", "Chiudi");
                            Console.WriteLine("Permissions.Camera not granted.");
                            return;
                        }
                    }
                    actionPayload = await TakePhotoAsync();
                    break;
                case "Seleziona file":
                    actionPayload = await ChoosePhotoAsync();
                    break;
                default:
                    return;
            }

            // Both helpers return null on cancel or error, so nothing is added in those cases.
            if (string.IsNullOrEmpty(actionPayload))
            {
                return;
            }

            // The whole file is read into ByteArray at once, next to its cache path and file name;
            // a path ending in IMG_1.jpg gives Name IMG_1.jpg.
            AttachmentEntity attachment = new AttachmentEntity()
            {
                Name = Path.GetFileName(actionPayload),
                Path = actionPayload,
                ByteArray = File.ReadAllBytes(actionPayload),
            };
            this._viewBinder.Attachments.Add(attachment); 
            this._viewBinder.UpdateView();
        }

        /// <summary>
        /// Returns the cached copy of a new camera photo. It returns null when no photo comes back
        /// or any exception occurs, and exceptions are only logged.
        /// </summary>
        async Task<string> TakePhotoAsync()
        {
            try
            {
                var photo = await MediaPicker.CapturePhotoAsync();
                var loadPhoto = await LoadPhotoAsync(photo);
                Console.WriteLine($"CapturePhotoAsync COMPLETED: {loadPhoto}");
                return loadPhoto;
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Feature is not supported on the device
                Console.WriteLine(fnsEx);
                return null;
            }
            catch (PermissionException pEx)
            {
                // Permissions not granted
                Console.WriteLine(pEx);
                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"CapturePhotoAsync THREW: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// The same contract as TakePhotoAsync, but the photo comes from the device's picker; the
        /// log text reuses the capture wording.
        /// </summary>
        async Task<string> ChoosePhotoAsync()
        {
            try
            {
                var photo = await MediaPicker.PickPhotoAsync();
                var loadPhoto = await LoadPhotoAsync(photo);
                Console.WriteLine($"CapturePhotoAsync COMPLETED: {loadPhoto}");
                return loadPhoto;
            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Feature is not supported on the device
                Console.WriteLine(fnsEx);
                return null;
            }
            catch (PermissionException pEx)
            {
                // Permissions not granted
                Console.WriteLine(pEx);
                return null;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"CapturePhotoAsync THREW: {ex.Message}");
                return null;
            }
        }

        /// <summary>
        /// Copies the file into the app cache under its original file name and returns that path.
        /// File.Create overwrites an earlier copy with the same name, and both streams are disposed
        /// after the copy.
        /// </summary>
        async Task<string> LoadPhotoAsync(FileResult photo)
        {
            // canceled
            if (photo == null)
            {
                return null;
            }
            // save the file into local storage
            var newFile = Path.Combine(FileSystem.CacheDirectory, photo.FileName);
            using (var stream = await photo.OpenReadAsync())
            using (var newStream = File.Create(newFile))
                await stream.CopyToAsync(newStream);

            return newFile;
        }

        private void EntryDoneBy_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every keystroke, so DoneBy always holds the entry's current text.
            _viewBinder.DoneBy = e.NewTextValue;
        }
    }
}
