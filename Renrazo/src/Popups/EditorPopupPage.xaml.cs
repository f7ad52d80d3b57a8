/*
 * Shows text in a popup, editable or read-only, and hands the final text back through a task. The
 * page binds to itself; confirming sets a flag and closes all popups, and the disappearing handler
 * completes the task only if that flag was set.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using Rg.Plugins.Popup.Extensions;


namespace Renrazo.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditorPopupPage : PopupPage
    {
        /// <summary>
        /// Completed only from OnDisappearing, after a confirm.
        /// </summary>
        private TaskCompletionSource<string> _taskCompletionSource;

        public Task<string> PopupClosedTask { get { return _taskCompletionSource.Task; } }

        private bool _edited = false;

        public EditorPopupPage(string title, string text, bool isReadonly)
        {
            InitializeComponent();

            BindingContext = this;

            TitleText = title;
            Text = text;
            IsReadOnly = isReadonly;
            IsEdit = !isReadonly;

            _taskCompletionSource = new TaskCompletionSource<string>();

            // The properties below have plain setters that raise nothing, so bindings see the
            // constructor's values only through these explicit notifications.
            OnPropertyChanged(nameof(TitleText));
            OnPropertyChanged(nameof(Text));
            OnPropertyChanged(nameof(IsReadOnly));
            OnPropertyChanged(nameof(IsEdit));
        }

        public string TitleText { get; set; }

        public string Text { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsEdit { get; set; }


        private async void ButtonConfirm_Clicked(object sender, EventArgs e)
        { 
            _edited = true;
            await Navigation.PopAllPopupAsync();
        }

        private async void ButtonCancel_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAllPopupAsync();
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            Device.BeginInvokeOnMainThread(async () =>
            {
                // Focus moves to the editor only after a 250 ms pause on the main thread.
                await Task.Delay(250);
                editor.Focus();
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Cancel leaves the flag false, so the task gets no result; a null or empty Text
            // completes it with an empty string.
            if (_edited)
                _taskCompletionSource.SetResult(string.IsNullOrEmpty(Text) ? string.Empty : Text);
        }
    }
}
