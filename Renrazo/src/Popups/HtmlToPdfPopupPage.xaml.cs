/*
 * Displays a maintenance document from the server in a WebView and lets the user share it as a
 * PDF. The constructor builds the page address from BaseApi and the given relative path, applies
 * the print effect and hooks the share button. The share handler converts that same address to a
 * PDF with the Forms9Patch ToPdfService, then opens the system share sheet from
 * Xamarin.Essentials; failures end in an alert.
 */
using System;
using System.IO;
using Renrazo.Managers;
using Forms9Patch;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Renrazo.Popups
{
    public partial class HtmlToPdfPopupPage : Xamarin.Forms.ContentPage
    {
        private int _maintenanceId;
        private string _htmlString;
        public HtmlToPdfPopupPage(string htmlString, int maintenanceId)
        {
            InitializeComponent();

            _maintenanceId = maintenanceId;
            // Every "cosmanweb/" is removed from BaseApi and every "../" from the path, so
            // "../a/b.html" is appended as "a/b.html".
            _htmlString = SessionManager.Instance.BaseApi.Replace("cosmanweb/", "") + htmlString.Replace("../", "");

            WebViewPrintEffect.ApplyTo(webView);
            webView.Source = _htmlString; 

            shareButton.Clicked += ShareButton_Clicked;
        }

        private async void ShareButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                ToFileResult result = await ToPdfService.ToPdfAsync(_htmlString, $"manutenzione_{_maintenanceId}");

                // A null result ends the handler silently, with no alert.
                if(result != null)
                {
                    // When IsError is set, Result is only logged and never treated as a file path.
                    if(result.IsError)
                    {
                        await DisplayAlert("Errore", "Non è stato possibile condividere il documento al momento.", "Chiudi");
                        System.Console.WriteLine(result.Result);
                        return;
                    } 

                    // Length throws if the file is missing; that exception reaches the catch below
                    // and shows the alert.
                    FileInfo info = new FileInfo(result.Result);
                    System.Console.WriteLine("Export file " + result.Result + "\n size: " + info.Length);

                    ShareFileRequest request = new ShareFileRequest();
                    request.Title = "Renrazo - Manutenzione";
                    request.File = new ShareFile(result.Result);
                    await Xamarin.Essentials.Share.RequestAsync(request);
                }
            }
            catch(Exception err)
            {
                // Any exception from conversion, file access or sharing is logged and turned into
                // the same alert as the error result.
                System.Console.WriteLine(err);
                await DisplayAlert("Errore", "Non è stato possibile condividere il documento al momento.", "Chiudi");
            }
        }
    }
}
