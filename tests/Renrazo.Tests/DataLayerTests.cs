/*
 * Calls the authentication and data remotes through the real HTTP client against a live test
 * server, with no phone started. Run blocks on each call, and each outcome carries an Event, an
 * Element on success and a typed Error on failure. Logging in stores the returned user in
 * SessionManager.Instance, and later calls use that user's token, so logout in one call makes
 * later calls fail with authFailed.
 */
using Renrazo.Entities;
using Renrazo.Managers;
using Renrazo.Server.Error;
using Renrazo.Server.Remote;
using Renrazo.Utilities;
using Xunit;

namespace Renrazo.Tests
{
    /// <summary>
    /// The remotes through the real Client against the server stand-in.
    /// </summary>
    public class DataLayerTests
    {
        /// <summary>
        /// GetResult rethrows an exception as it is rather than wrapped in an AggregateException.
        /// </summary>
        static T Run<T>(Task<T> task) => task.GetAwaiter().GetResult();

        static (AuthenticationRemote Auth, DataRemote Data) Remotes() =>
            (new AuthenticationRemote(new Server.Client.Client()), new DataRemote(new Server.Client.Client()));

        static void LogIn(AuthenticationRemote auth)
        {
            // The user is stored because the remotes take their token from the shared session, not
            // from a parameter.
            SessionManager.Instance.User = Run(auth.Login(new LoginEntity { Username = "lucia", Password = "compressore2026" })).Element;
        }

        [Fact]
        public void Login_checks_the_password_and_logout_ends_the_token()
        {
            // Without a phone the Session only initialises platform services, which these calls
            // need.
            using var session = new Session(startPhone: false);
            var (auth, _) = Remotes();

            var wrong = Run(auth.Login(new LoginEntity { Username = "lucia", Password = "sbagliata" }));
            Assert.Equal(OutcomeEvents.error, wrong.Event);
            // A wrong password comes back as an error outcome of type authFailed, not as an
            // exception.
            Assert.Equal(LoginException.Types.authFailed, wrong.Error.Type);

            var login = Run(auth.Login(new LoginEntity { Username = "lucia", Password = "compressore2026" }));
            Assert.Equal("Lucia Bianchi", login.Element.Name);
            Assert.False(string.IsNullOrEmpty(login.Element.Token));
            SessionManager.Instance.User = login.Element;
            // CheckToken succeeds only after the returned user has been stored in the session.
            Assert.Equal(OutcomeEvents.success, Run(auth.CheckToken()).Event);

            Assert.Equal(OutcomeEvents.success, Run(auth.Logout()).Event);
            // Logout invalidates the token on the server, so the same token is then refused.
            Assert.Equal(OutcomeEvents.error, Run(auth.CheckToken()).Event);
        }

        [Fact]
        public void Data_calls_return_the_server_data_and_refuse_an_ended_token()
        {
            using var session = new Session(startPhone: false);
            var (auth, data) = Remotes();
            LogIn(auth);

            Assert.Equal(5, Run(data.GetMachines()).Element.Machines.Count);
            Assert.Equal(4, Run(data.GetMaintenances()).Element.Maintenances.Count);
            Assert.Equal(3, Run(data.GetDataLists()).Element.Workers.Count);
            var form = Run(data.GetMaintenanceForm(3)).Element;
            // The multiple extra field names come back in this order.
            Assert.Equal(new[] { "MaterialeManutenzione", "ProgrammazioneIntervento" }, form.ExtraFields.Multiple);
            Assert.Equal("Ore di funzionamento", form.ExtraFields.Single[0].DataDescription.Name);
            var maintenance = Run(data.GetMaintenanceData(2)).Element;
            Assert.Equal("Filtro aria", maintenance.ExtraFields.Multiple.Materials[0].Description);
            // Numeric extra values arrive as strings.
            Assert.Equal("12040", maintenance.ExtraFields.Single[0].NumberValue);
            // The boolean argument selects which attachment list is returned, one file for true
            // and two for false.
            Assert.Single(Run(data.GetAttachments("2", true)).Element.Attachments);
            Assert.Equal(2, Run(data.GetAttachments("2", false)).Element.Attachments.Count);
            // GetPdf returns a report path relative to the API base, not HTML content.
            Assert.Equal("../report/manutenzione_2.html", Run(data.GetPdf("2")).Element.HtmlString);
            Assert.Equal("ok", Run(data.ServerPrint("2")).Element.Status);
            // Printing an unknown maintenance gives an error status in a successful outcome.
            Assert.Equal("errore", Run(data.ServerPrint("99")).Element.Status);

            Run(auth.Logout());
            var refused = Run(data.GetMachines());
            Assert.Equal(OutcomeEvents.error, refused.Event);
            // After logout every data call is refused with authFailed.
            Assert.Equal(DataException.Types.authFailed, refused.Error.Type);
        }

        [Fact]
        public void A_created_maintenance_and_its_files_appear_in_later_lists()
        {
            using var session = new Session(startPhone: false);
            var (auth, data) = Remotes();
            LogIn(auth);
            var files = new List<AttachmentEntity>
            {
                new AttachmentEntity { Name = "a.txt", ByteArray = new byte[] { 65 } },
                new AttachmentEntity { Name = "b.txt", ByteArray = new byte[] { 66 } }
            };
            // The extra fields are empty but not null.
            var form = new MaintenanceFormEntity
            {
                MaintenanceData = new MaintenanceFormDataEntity { Machine = 3, Type = 2, DateString = "2026-12-18", ProblemFound = "Perdita" },
                ExtraFields = new FormExtraFieldsEntity { Single = new List<SingleFormFieldEntity>(), Multiple = new MultipleFormFieldEntity() }
            };

            var created = Run(data.CreateMaintenance(form, files));

            // The created maintenance takes the next ID after the four already stored.
            Assert.Equal(5, created.Element.IdManutenzione);
            Assert.Contains(Run(data.GetMaintenances()).Element.Maintenances, m => m.Id == 5 && m.Machine == 3);
            // The uploaded files are listed under true, by name and in upload order.
            Assert.Equal(new[] { "a.txt", "b.txt" }, Run(data.GetAttachments("5", true)).Element.Attachments.Select(a => a.FileName));
        }

        [Fact]
        public void With_the_server_stopped_each_call_returns_an_error()
        {
            // No using here, because the server must stop partway through the test.
            var session = new Session(startPhone: false);
            var (auth, data) = Remotes();
            LogIn(auth);
            // Dispose stops the server while the stored token is still valid, so the failures
            // below come from the connection, not from the token.
            session.Dispose();

            Assert.Equal(OutcomeEvents.error, Run(data.GetMachines()).Event);
            // An unreachable server is reported as nointernet.
            Assert.Equal(DataException.Types.nointernet, Run(data.GetMaintenances()).Error.Type);
            // Login with the server down also returns an error outcome instead of throwing.
            Assert.Equal(OutcomeEvents.error, Run(auth.Login(new LoginEntity { Username = "lucia", Password = "x" })).Event);
        }
    }
}
