/*
 * Turns a server-returned PDF path into a full URL and lets the user either open it or share it,
 * chosen through an action sheet on the view's current page.
 */
using Renrazo.Managers;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Renrazo.Logic.MaintenanceDetail
{
    public class MaintenanceDetailRouter : IMaintenanceDetailRouter
    {
        #region Params
        private IMaintenanceDetailView _view;
    
        #endregion

        #region Constructor
        
        public MaintenanceDetailRouter(IMaintenanceDetailView view)
        {
            _view = view;
        }

        #endregion

        public async void GoToPdfPopupPage(string htmlString, int idMaintenance)
        {
            // Strips "cosmanweb/" from BaseApi and every "../" from the path before joining them;
            // e.g. BaseApi "X/cosmanweb/" and path "../docs/a.pdf" give "X/docs/a.pdf".
            htmlString = SessionManager.Instance.BaseApi.Replace("cosmanweb/", "") + htmlString.Replace("../", "");

            // Removes any "cosmanweb/" still left in the joined string, which can only come from
            // the path part.
            var url = htmlString.Replace("cosmanweb/", "");
            
            var action = await _view.CurrentPage.DisplayActionSheet("Cosa vuoi fare?", "Annulla", null, "Visualizza",
                "Condividi");

            // Cancelling returns "Annulla", which matches no case, so the method ends without
            // doing anything.
            switch (action)
            {
                case "Visualizza":
                    // On Android the URL is passed to the Google Drive viewer instead of being
                    // opened directly.
                    if (DeviceInfo.Platform == DevicePlatform.Android)
                    {
                        await Launcher.OpenAsync(new Uri("https://drive.google.com/viewerng/viewer?url=" + url));
                        return;
                    }

                    await Launcher.OpenAsync(new Uri(url));
                    return;
                case "Condividi":
                    await Share.RequestAsync(new ShareTextRequest
                    {
                        Uri = url,
                        Title = $"Manutenzione {idMaintenance}"
                    });
                    return;
            }
        }
    }
}
