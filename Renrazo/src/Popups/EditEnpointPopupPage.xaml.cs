/*
 * Popup that lets the user choose the server endpoint, either from preset radio options or by
 * typing a custom address. Checking a radio option stores pending base and attachments addresses
 * in two fields. Apply writes them to the session singleton and closes the popup. The page is its
 * own binding context, so its properties feed the XAML.
 */
using System;
using Renrazo.Managers;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renrazo.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditEnpointPopupPage
    {
        /// <summary>
        /// Pending values stay null until a radio option is checked or the custom entry is applied.
        /// </summary>
        string _baseApi;
        string _baseAttachmentsApi;

        public EditEnpointPopupPage()
        {
            InitializeComponent();
            BindingContext = this;
            Content.BindingContext = this;
        }

        public string CustomEndpoint { get; set; }

        /// <summary>
        /// Raises no change notification by itself; the radio handler raises it explicitly after
        /// each change.
        /// </summary>
        public bool CustomInputIsVisible { get; set; }

        public string Endpoint => SessionManager.Instance.BaseApi;

        void ButtonApply_Clicked(object sender, EventArgs e)
        {
            if (CustomInputIsVisible)
            {
                _baseApi = CustomEntry.Text?.Contains("://") == true ? CustomEntry.Text : $"https://{CustomEntry.Text}";
                // No separator is inserted, so the base should end in a slash.
                _baseAttachmentsApi = $"{_baseApi}site/";
            }

            SessionManager.Instance.BaseApi = _baseApi;
            SessionManager.Instance.BaseAttachmentsApi = _baseAttachmentsApi;
            Navigation.PopPopupAsync();
        }

        void ButtonClose_Clicked(object sender, EventArgs e)
        {
            Navigation.PopPopupAsync();
        }

        void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // A non-string Value becomes null and matches no case, leaving the pending addresses
            // unchanged.
            var content = ((RadioButton)sender).Value as string;

            switch (content)
            {
                case "http://maintenance.customer.example/":
                    _baseApi = "http://maintenance.customer.example/";
                    _baseAttachmentsApi = "http://maintenance.customer.example/site/";
                    CustomInputIsVisible = false;
                    break;

                case "office.vendor.example/portal_web/portalweb/":
                    _baseApi = "http://office.vendor.example/portal_web/portalweb/";
                    _baseAttachmentsApi = "http://office.vendor.example/portal_web/portalweb/site/";
                    CustomInputIsVisible = false;
                    break;

                case "192.168.1.250/":
                    _baseApi = "http://192.168.1.250/";
                    _baseAttachmentsApi = "http://192.168.1.250/archivio/site/";
                    CustomInputIsVisible = false;
                    break;

                case "203.0.113.10:8080/":
                    _baseApi = "http://203.0.113.10:8080/";
                    _baseAttachmentsApi = "http://203.0.113.10:8080/site/";
                    CustomInputIsVisible = false;
                    break;

                case "Custom":
                    // Only shows the entry; the addresses are built from its text when Apply is
                    // pressed.
                    CustomInputIsVisible = true;
                    break;
            }
            OnPropertyChanged(nameof(CustomInputIsVisible));
        }
    }
}
