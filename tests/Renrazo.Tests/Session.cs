using Microsoft.AspNetCore.Builder;
using Renrazo.Managers;
using RenrazoHost;
using Rg.Plugins.Popup.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Renrazo.Tests
{
    /// <summary>
    /// The server stand-in on a free loopback port and, unless asked not to, the app started on
    /// the phone stand-in against it, each with a new data folder.
    /// </summary>
    public sealed class Session : IDisposable
    {
        public Session(bool startPhone = true, string phoneData = null)
        {
            // The pages of earlier tests still listen to the app's messages until collected.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Folder = Path.Combine(Path.GetTempPath(), "renrazo-tests", Guid.NewGuid().ToString("N"));
            Server = RenrazoServer.Server.Start(0, Path.Combine(Folder, "server"), AppContext.BaseDirectory);
            Url = Server.Urls.First() + "/";
            Environment.SetEnvironmentVariable("RENRAZO_PHONE_DATA", phoneData ?? Path.Combine(Folder, "phone"));
            SessionManager.Instance.User = null;
            SessionManager.Instance.Machines = null;
            SessionManager.Instance.Maintenances = null;
            SessionManager.Instance.DataLists = null;
            SessionManager.Instance.BaseApi = Url;
            SessionManager.Instance.BaseAttachmentsApi = Url + "site/";
            PopupNavigation.Instance.PopAllAsync();
            if (startPhone)
                Phone = new Phone(Url);
            else
                PlatformServices.Init(new MainThread());
        }

        public string Folder { get; }
        public WebApplication Server { get; }
        public string Url { get; }
        public Phone Phone { get; set; }

        /// <summary>
        /// Runs the commands on the phone and returns the screen they leave.
        /// </summary>
        public string Do(params string[] commands)
        {
            foreach (var command in commands)
                Phone.Execute(command);
            return Phone.Screen();
        }

        public string Login(string user = "mario", string password = "caldaia2026") =>
            Do($"type UsernameEntry {user}", $"type PasswordEntry {password}", "tap Accedi");

        /// <summary>
        /// What the commands print (browser, share sheet, scanner), with the given console input.
        /// </summary>
        public string Printed(string input, params string[] commands)
        {
            var output = new StringWriter();
            var (oldOut, oldIn) = (Console.Out, Console.In);
            Console.SetOut(output);
            Console.SetIn(new StringReader(input));
            try
            {
                Do(commands);
            }
            finally
            {
                Console.SetOut(oldOut);
                Console.SetIn(oldIn);
            }
            return output.ToString();
        }

        public void Dispose()
        {
            PopupNavigation.Instance.PopAllAsync();
            Task.Run(() => Server.StopAsync()).Wait();
        }
    }
}
