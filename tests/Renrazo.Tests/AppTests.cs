/*
 * Drives the app through text commands on a phone host backed by a live test server, with a fresh
 * Session per test: Do runs commands and returns the rendered screen text, and Printed also feeds
 * console input and captures what the browser, share and scanner calls print. Assertions match
 * substrings of that screen text, so labels, control numbers such as #8, and "(n rows)" counts are
 * what the tests depend on. SessionManager.Instance and SecureStorage are process-wide, so each
 * Session resets them and the tests run one at a time. ControlNumber finds controls by a nearby
 * label because their numbers shift as a form grows.
 */
using Renrazo.Managers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Renrazo.Tests
{
    /// <summary>
    /// The app's jobs, run on the phone stand-in as a user would.
    /// </summary>
    public class AppTests
    {
        [Fact]
        public void Login_opens_the_home_page_and_refusals_show_in_an_alert()
        {
            using var session = new Session();
            // A new session with no stored login starts on the login page.
            Assert.Contains("UsernameEntry (Nome utente)", session.Phone.Screen());

            // Tapping Accedi with both fields empty is refused before any server call, and the
            // refusal appears as an alert that must be answered before the next step.
            Assert.Contains("!! Errore: Inserisci nome utente e password.", session.Do("tap Accedi"));
            session.Do("answer Chiudi");
            // A wrong password reaches the server and comes back as the same kind of alert, with a
            // different message.
            Assert.Contains("!! Errore: Nome utente o password errati", session.Login("mario", "sbagliata"));
            // Closing the alert returns to the login page, recognised here by its logo.
            Assert.Contains("[logo_renrazo]", session.Do("answer Chiudi"));

            // Completing the username entry moves focus to the password entry, which still holds
            // the earlier wrong password, shown masked.
            Assert.Contains("PasswordEntry (Password): \"****\" (focused)", session.Do("done UsernameEntry"));
            // Completing the password entry submits the form, just as tapping Accedi does, so no
            // tap is needed to log in.
            var home = session.Do("type PasswordEntry caldaia2026", "done PasswordEntry");
            Assert.Contains("== Home", home);
            Assert.Contains("Apparecchiature", home);
            // A successful login leaves the server's user in the shared SessionManager, where the
            // later calls read the token.
            Assert.Equal("Mario Rossi", SessionManager.Instance.User.Name);
        }

        [Fact]
        public void Colours_follow_the_requested_theme()
        {
            // The theme variable is read when the phone starts, so it must be set before the
            // Session is built.
            Environment.SetEnvironmentVariable("RENRAZO_PHONE_THEME", "dark");
            try
            {
                using var session = new Session();
                Assert.Equal(Renrazo.Style.StyleConstants.PrimaryColorDark, session.Phone.App.Resources["PrimaryColor"]);
            }
            finally
            {
                // The variable is cleared in finally so that a failed assertion cannot leave every
                // later session dark.
                Environment.SetEnvironmentVariable("RENRAZO_PHONE_THEME", null);
            }
            // With the variable gone, a new phone falls back to the light palette.
            using var light = new Session();
            Assert.Equal(Renrazo.Style.StyleConstants.PrimaryColor, light.Phone.App.Resources["PrimaryColor"]);
        }

        [Fact]
        public void A_stored_session_starts_on_home_unless_the_server_refuses_its_token()
        {
            using var session = new Session();
            // Logging in stores the user in the phone's data folder.
            session.Login();
            // A second phone on the same data folder acts as an app restart, and the token is
            // accepted, so the restart opens Home directly.
            session.Phone = new RenrazoHost.Phone(session.Url);
            Assert.Contains("== Home", session.Phone.Screen());

            // StopAsync runs on the thread pool and this thread blocks until the first server is
            // down.
            Task.Run(() => session.Server.StopAsync()).Wait();
            // The new session reuses the previous phone folder, which the variable still names,
            // but its new server has never issued that token.
            using var other = new Session(startPhone: false, phoneData: Environment.GetEnvironmentVariable("RENRAZO_PHONE_DATA"));
            other.Phone = new RenrazoHost.Phone(other.Url);
            // The refused token sends the restarted app to the login page.
            Assert.Contains("UsernameEntry", other.Phone.Screen());
            // The refused token's stored user data is removed as well.
            Assert.Null(SecureStorage.GetAsync("user_data").Result);
        }

        [Fact]
        public void Five_taps_on_the_logo_open_the_endpoint_popup()
        {
            using var session = new Session();
            // Exactly five taps on the logo open the endpoint popup.
            var popup = session.Do("tap logo_renrazo", "tap logo_renrazo", "tap logo_renrazo", "tap logo_renrazo", "tap logo_renrazo");
            Assert.Contains("popup EditEnpointPopupPage", popup);

            // Closing with Chiudi discards the typed custom address, so BaseApi keeps the session
            // URL.
            session.Do("tap ( ) Custom", "type CustomEntry 127.0.0.1:1/", "tap Chiudi");
            Assert.Equal(session.Url, SessionManager.Instance.BaseApi);

            session.Do("tap logo_renrazo", "tap logo_renrazo", "tap logo_renrazo", "tap logo_renrazo", "tap logo_renrazo");
            // Substring(7) drops the scheme from the session URL to give the bare host and port.
            session.Do("tap ( ) Custom", $"type CustomEntry {session.Url.Substring(7)}", "tap Applica");
            Assert.Equal("https://" + session.Url.Substring(7), SessionManager.Instance.BaseApi);
            // The attachments base is derived from the API base by appending "site/".
            Assert.Equal("https://" + session.Url.Substring(7) + "site/", SessionManager.Instance.BaseAttachmentsApi);

            session.Do("tap logo_renrazo", "tap logo_renrazo", "tap logo_renrazo", "tap logo_renrazo", "tap logo_renrazo");
            session.Do("tap ( ) Custom", "tap 203.0.113.10:8080/", "tap Applica");
            Assert.Equal("http://203.0.113.10:8080/", SessionManager.Instance.BaseApi);
            session.Do("tap logo_renrazo", "tap logo_renrazo", "tap logo_renrazo", "tap logo_renrazo", "tap logo_renrazo");
            // A listed preset endpoint is applied as it stands.
            session.Do("tap http://maintenance.customer.example/", "tap Applica");
            Assert.Equal("http://maintenance.customer.example/", SessionManager.Instance.BaseApi);

            // The second server has its own data folder and takes its own free port.
            var other = RenrazoServer.Server.Start(0, Path.Combine(session.Folder, "other"), AppContext.BaseDirectory);
            session.Do("tap logo_renrazo", "tap logo_renrazo", "tap logo_renrazo", "tap logo_renrazo", "tap logo_renrazo");
            // The typed address here carries its own scheme, since Urls yields a full URL.
            session.Do("tap ( ) Custom", $"type CustomEntry {other.Urls.First()}/", "tap Applica");
            // With the first server stopped, the login below can only succeed through the applied
            // endpoint.
            Task.Run(() => session.Server.StopAsync()).Wait();
            Assert.Contains("== Home", session.Login());
            Task.Run(() => other.StopAsync()).Wait();
        }

        [Fact]
        public void Logout_from_the_menu_asks_and_ends_the_session()
        {
            using var session = new Session();
            session.Login();
            // Logout first asks for confirmation in an alert.
            Assert.Contains("!! Logout", session.Do("menu", "tap logout"));
            // Annulla keeps the session, and the menu still leads back to Home.
            Assert.Contains("== Home", session.Do("answer Annulla", "menu"));

            // Esci confirms the logout and returns to the login page.
            var login = session.Do("menu", "tap logout", "answer Esci");
            Assert.Contains("UsernameEntry", login);
            // Both stored entries are removed at logout, not only the user.
            Assert.Null(SecureStorage.GetAsync("user_data").Result);
            Assert.Null(SecureStorage.GetAsync("login_data").Result);
        }

        [Fact]
        public void Home_tiles_and_the_menu_open_the_lists()
        {
            using var session = new Session();
            session.Login();
            var maintenances = session.Do("tap Manutenzioni");
            // The tile opens the maintenance list already loaded.
            Assert.Contains("row 1: ID: 1 | 2026-10-05 | Caldaia | Caldaia centrale | Mario Rossi", maintenances);
            // No refresh indicator is left on once loading has finished.
            Assert.DoesNotContain("refreshing", maintenances);
            // Menu row 2 is the machine list.
            var machines = session.Do("menu", "row 2");
            Assert.Contains("CMP-001 | Atlas Copco | GA 11 | Officina", machines);
            Assert.DoesNotContain("refreshing", machines);
            // Menu row 1 returns to Home.
            Assert.Contains("== Home", session.Do("menu", "row 1"));
        }

        [Fact]
        public void Machine_filters_narrow_the_rows_and_reset_restores_them()
        {
            using var session = new Session();
            session.Login();
            session.Do("tap Apparecchiature");

            // The type filter narrows the rows and limits the brand picker to the brands of the
            // remaining machines.
            var compressors = session.Do("pick _TypePicker Compressore");
            Assert.Contains("(2 rows)", compressors);
            Assert.Contains("_BrandPicker <Marca>: -  options: Atlas Copco | Fini", compressors);
            // Filters combine, so adding a position narrows the two rows to one.
            Assert.Contains("(1 rows)", session.Do("pick _PositionPicker Magazzino"));
            // Control #8 brings back the two rows of the type filter alone.
            Assert.Contains("(2 rows)", session.Do("tap #8"));
            // Clear removes every filter and shows all five machines.
            Assert.Contains("(5 rows)", session.Do("tap clear"));
            // Code search ignores case, since a lowercase code matches an uppercase one.
            Assert.Contains("(1 rows)", session.Do("type _CodeSearchBar cld-002", "done _CodeSearchBar"));
            // A new search replaces the previous one instead of narrowing it further.
            Assert.Contains("(1 rows)", session.Do("type _CodeSearchBar cmp-001", "done _CodeSearchBar"));
            // Typing an empty search restores all rows without a done command.
            Assert.Contains("(5 rows)", session.Do("type _CodeSearchBar "));
            // Refreshing reloads the list with no filter applied.
            Assert.Contains("(5 rows)", session.Do("refresh"));

            // The wrench on a row opens a new maintenance with that row's machine already picked.
            Assert.Contains("== NewMaintenancePage", session.Do("tap wrench"));
            Assert.Contains("_MachinePicker <>: Caldaia centrale", session.Phone.Screen());
            session.Do("back");
            // Empty console input is enough here, since opening the attachment only prints a
            // browser line.
            Assert.Contains("[browser]", session.Printed("", "row 1", "tap #2"));
            session.Do("back");
            // The scanner reads the code from console input, and a known code opens that machine's
            // detail.
            session.Printed("CLD-003\n", "tap qr_code");
            Assert.Contains("Caldaia magazzino", session.Phone.Screen());
            session.Do("back");
            // An unknown code leaves the app on the list page.
            session.Printed("XX-999\n", "tap qr_code");
            Assert.Contains("== Apparecchiature", session.Phone.Screen());
        }

        [Fact]
        public void Maintenance_filters_refresh_and_open_rows()
        {
            using var session = new Session();
            session.Login();
            session.Do("tap Manutenzioni");

            // The maintenance list has its own type filter.
            Assert.Contains("(2 rows)", session.Do("pick _TypePicker Compressore"));
            Assert.Contains("(4 rows)", session.Do("tap clear"));
            // The ID search narrows to the one matching maintenance.
            Assert.Contains("(1 rows)", session.Do("type _IdSearchBar 3"));
            // Machine search matches part of a machine name, ignoring case.
            Assert.Contains("(1 rows)", session.Do("tap clear", "type _MachineSearchBar magazzino"));
            // A date can be picked only after control #5 is tapped, and it narrows the list to one
            // row.
            Assert.Contains("(1 rows)", session.Do("tap clear", "tap #5", "pick _DatePicker 2026-12-01"));
            // Tapping #5 again brings back all four rows.
            Assert.Contains("(4 rows)", session.Do("tap #5"));
            Assert.DoesNotContain("refreshing", session.Do("refresh"));
            // The repeat icon reloads the list like a pull to refresh and leaves no indicator on.
            Assert.DoesNotContain("refreshing", session.Do("tap repeat_1_white"));
            Assert.Contains("Manutenzione 2", session.Do("row 2"));
            // A maintenance started from the list has no machine picked.
            Assert.Contains("_MachinePicker <>: -", session.Do("back", "tap edit"));
            // Scanning from the list page opens the new form with the scanned machine picked.
            Assert.Contains("_MachinePicker <>: Compressore aria", session.Printed("CMP-001\n", "back", "tap qr_code") + session.Phone.Screen());
        }

        [Fact]
        public void Machine_detail_shows_rows_extras_and_both_attachment_lists()
        {
            using var session = new Session();
            session.Login();
            session.Do("tap Apparecchiature");

            // The detail shows the machine's fields and its type-specific extra values.
            var first = session.Do("row 1");
            Assert.Contains("Caldaia centrale", first);
            Assert.Contains("Utilizzatore\n  Lucia Bianchi", first);
            Assert.Contains("Potenza (kW)\n  24", first);
            Assert.Contains("Note tecniche\n  Bruciatore sostituito nel 2023", first);
            // The file path is URL-encoded into the richiesta query, so its slashes appear as %2F.
            Assert.Contains($"[browser] open {session.Url}site/files?app=true&richiesta=apparecchiature%2F1%2Fmanuale_caldaia.txt", session.Printed("", "tap #2"));
            // Control #3 gives an alert that the file cannot be reached.
            Assert.Contains("non è al momento raggiungibile", session.Do("tap #3"));

            var second = session.Do("answer Chiudi", "back", "row 2");
            // The second machine also lists external attachments.
            Assert.Contains("Allegati Esterni\n  scheda_fornitore.txt", second);
            // External attachments open through the external-files path instead of files.
            Assert.Contains("external-files?app=true&richiesta=apparecchiature%2F2%2Fscheda_fornitore.txt", session.Printed("", "tap #2"));
            // The download goes through a server that never answers and must still end in the
            // unreachable alert.
            Assert.Contains("non è al momento raggiungibile", OpenedFromASilentServer(session, "tap #3"));
            // The white wrench in the detail opens a new maintenance for this machine.
            Assert.Contains("_MachinePicker <>: Caldaia officina", session.Do("answer Chiudi", "tap wrench_white"));
        }

        [Fact]
        public void Maintenance_detail_shows_its_sections()
        {
            using var session = new Session();
            session.Login();
            session.Do("tap Manutenzioni");

            var first = session.Do("row 1");
            Assert.Contains("Pressione bassa nell'impianto", first);
            Assert.Contains("Esito verifica\n    Conforme", first);
            Assert.Contains("Contatori\n    Ore bruciatore", first);
            Assert.Contains("Vidimazione", first);
            Assert.Contains("Eseguito da:\n    Lucia Bianchi", first);
            // The accounting section appears only for maintenances that carry such data, and the
            // first one carries none.
            Assert.DoesNotContain("Contabilizzazione", first);

            var second = session.Do("back", "row 2");
            Assert.Contains("Programmazione Interventi", second);
            Assert.Contains("Sostituire la cinghia", second);
            // Call-out cost and distance are shown together in the accounting section.
            Assert.Contains("Chiamata\n    40.00\n    25 km", second);
            Assert.Contains("Contabilizzazione", second);
            Assert.Contains("verifica.txt", second);
            // The [Apri] control is looked up on the lines after the file name, since its number
            // depends on what is above it.
            Assert.Contains("non è al momento raggiungibile", OpenedFromASilentServer(session, "tap #" + ControlNumber(second.Substring(second.IndexOf("verifica.txt")), "[Apri]")));
            session.Do("answer Chiudi");
            // Maintenance 4 shows the base maintenance it is linked to, by number, type and date.
            Assert.Contains("Manutenzione Base\n    2 - Compressore (2026-11-12)", session.Do("back", "row 4"));
        }

        [Fact]
        public void Print_asks_first_and_the_report_is_viewed_or_shared()
        {
            using var session = new Session();
            session.Login();
            session.Do("tap Manutenzioni", "row 1");

            // Stampa asks for confirmation before sending anything.
            Assert.Contains("Vuoi mandare in stampa questo documento?", session.Do("tap Stampa"));
            // Confirming sends the print request to the server and reports success.
            Assert.Contains("Il documento è stato mandato in stampa.", session.Do("answer Stampa"));
            // Cancelling the second request leaves no alert on screen.
            session.Do("answer Chiudi", "tap Stampa", "answer Annulla");
            Assert.DoesNotContain("!!", session.Phone.Screen());

            // The report URL is built from the session URL, because the server returns a path
            // relative to the API base.
            var report = $"{session.Url}report/manutenzione_1.html";
            // Visualizza opens the report in the browser.
            Assert.Contains($"[browser] open {report}", session.Printed("", "tap PDF", "answer Visualizza"));
            // Condividi shares a title together with the report URL.
            Assert.Contains($"[share] Manutenzione 1: {report}", session.Printed("", "tap PDF", "answer Condividi"));
            // The server really serves the report, with the maintenance's text in it.
            Assert.Contains("Pressione bassa", new HttpClient().GetStringAsync(report).Result);
        }

        [Fact]
        public void A_new_maintenance_is_stored_and_listed()
        {
            using var session = new Session();
            session.Login();
            // The file needs only to exist, so its content is not real image data.
            var photo = Path.Combine(session.Folder, "foto.jpg");
            File.WriteAllText(photo, "jpeg");
            session.Do("tap Manutenzioni", "tap edit");
            // Saving an empty form shows no alert.
            Assert.DoesNotContain("!!", session.Do("tap Salva"));

            session.Do("pick _MachineTypePicker Compressore", "pick _MachinePicker Compressore aria", "pick _UtilizerPicker Paolo Verdi", "pick _DatePicker 2026-12-17");
            // Conferma in the editor popup writes the text into the field.
            session.Do("tap ProblemEditor", "type editor Cinghia usurata", "tap Conferma");
            // Annulla discards the typed text, and the detail later confirms it was never saved.
            session.Do("tap TasksEditor", "type editor Niente", "tap Annulla");
            var before = session.Phone.Screen();
            // The numeric field's control number is taken from the first line after its label.
            var form = session.Do($"type #{ControlNumber(before.Substring(before.IndexOf("Ore di funzionamento")), "#")} 4100");
            Assert.Contains("Programmazione", form);
            // Adding a material row makes its fields and switch appear, so the screen is read
            // again before using them.
            var material = session.Do("tap #" + ControlNumber(form.Substring(form.IndexOf("Materiali")), "[add_2]"));
            session.Do($"type #{ControlNumber(material.Substring(material.IndexOf("Costo")), "#")} Cinghia");
            // The switch turned on here shows up as "Sì" in the saved detail.
            Assert.Contains("<switch on>", session.Do("tap #" + ControlNumber(material, "<switch")));
            var program = session.Do("tap #" + ControlNumber(material.Substring(material.IndexOf("Programmazione")), "[add_2]"));
            session.Do($"type #{ControlNumber(program.Substring(program.IndexOf("Scadenza")), "#")} Filtro intasato");
            // The attachment add button is the last add_2 on the form, below the material and
            // programme add buttons.
            var add = "tap #" + ControlNumber(session.Phone.Screen(), "[add_2]", last: true);
            // Both the camera and the file picker take the photo path from console input.
            session.Printed(photo + "\n", add, "answer Scatta foto");
            session.Printed(photo + "\n", add, "answer Seleziona file");
            // The two attachments with the same name are counted by splitting the screen on their
            // label.
            Assert.Equal(2, session.Phone.Screen().Split("Nome: foto.jpg").Length - 1);
            // Removing the first attachment leaves one, which is then sent.
            session.Do("tap #" + ControlNumber(session.Phone.Screen().Substring(session.Phone.Screen().IndexOf("Nome: foto.jpg")), "[multiply_1]"));
            Assert.Equal(1, session.Phone.Screen().Split("Nome: foto.jpg").Length - 1);
            var saved = session.Do("tap Salva");
            Assert.Contains("La manutenzione è stata inviata.", saved);

            var list = session.Do("answer Chiudi");
            // The new maintenance takes the next ID after the four already stored and appears in
            // the refreshed list.
            Assert.Contains("ID: 5 | 2026-12-17 | Compressore | Compressore aria | Mario Rossi", list);
            var detail = session.Do("row 5");
            Assert.Contains("Cinghia usurata", detail);
            // The saved detail shows the value typed into the extra field.
            Assert.Contains("Ore di funzionamento\n    4100", detail);
            Assert.Contains("foto.jpg", detail);
            Assert.Contains("Materiali\n    Cinghia", detail);
            Assert.Contains("Fornito da Renrazo\n    Sì", detail);
            Assert.Contains("Problematica da risolvere\n    Filtro intasato", detail);
            Assert.DoesNotContain("Niente", detail);

            session.Do("back", "tap edit", "pick _MachineTypePicker Caldaia", "pick _MachinePicker Caldaia officina");
            // With the server stopped after the form loaded, only sending can fail.
            Task.Run(() => session.Server.StopAsync()).Wait();
            Assert.Contains("Non è stato possibile inviare la manutenzione", session.Do("tap Salva"));
            // After the failure the form stays open, so nothing typed is lost.
            Assert.Contains("== NewMaintenancePage", session.Do("answer Chiudi"));
            session.Do("back", "tap edit", "pick _MachineTypePicker Caldaia");
            // Picking a machine loads its type's form from the server, so with the server down the
            // error appears at pick time.
            Assert.Contains("Non è stato possibile caricare il modulo", session.Do("pick _MachinePicker Caldaia officina"));
            // After that failed load, Salva shows no alert.
            Assert.DoesNotContain("!!", session.Do("answer Chiudi", "tap Salva"));
        }

        [Fact]
        public void The_report_popup_shares_a_pdf_and_the_attachment_popup_binds_its_image()
        {
            using var session = new Session();
            session.Login();
            // The relative report path is resolved against BaseApi.
            var page = new Renrazo.Popups.HtmlToPdfPopupPage("../report/manutenzione_1.html", 1);
            Assert.Equal($"{session.Url}report/manutenzione_1.html", ((UrlWebViewSource)page.FindByName<WebView>("webView").Source).Url);
            // The popup is pushed directly, so its buttons can be tapped without going through the
            // maintenance detail.
            session.Phone.App.MainPage.Navigation.PushModalAsync(page);

            var shared = session.Printed("", "tap Condividi");
            // The PDF path is the text after "file " in the printed share line.
            var pdf = shared.Substring(shared.IndexOf("file ", shared.IndexOf("[share]")) + 5).Trim();
            // The shared file is a real PDF, starting with its header.
            Assert.StartsWith("%PDF", File.ReadAllText(pdf));
            // Latin1 reads the raw bytes, so the report text is found inside a PDF text operator.
            Assert.Contains("nell'impianto) Tj", File.ReadAllText(pdf, System.Text.Encoding.Latin1));

            var image = new Renrazo.Popups.AttachmentPopupPage("/tmp/foto.jpg");
            // The attachment popup shows the given path as the file source of its first child
            // image.
            Assert.Equal("/tmp/foto.jpg", ((FileImageSource)((Image)((StackLayout)image.Content).Children[0]).Source).File);
        }

        [Fact]
        public void Errors_are_reported_through_crash_reporting()
        {
            using var session = new Session();
            var errors = new StringWriter();
            var old = Console.Error;
            // TrackError writes to standard error, so standard error is captured here.
            Console.SetError(errors);
            try
            {
                App.TrackError(new InvalidOperationException("guasto"));
            }
            finally
            {
                // Standard error is restored in finally so that a failure does not swallow later
                // output.
                Console.SetError(old);
            }
            // The report names the exception type and its message, and carries the calling test's
            // name as CallerMethod.
            Assert.Contains("InvalidOperationException: guasto (CallerMethod=Errors_are_reported_through_crash_reporting", errors.ToString());
        }

        /// <summary>
        /// Taps an attachment while its server takes the request and never answers, then stops
        /// that server; the tap must not wait for it. Returns the screen once an alert is up.
        /// </summary>
        static string OpenedFromASilentServer(Session session, string tap)
        {
            // Port 0 takes a free port, and the listener never accepts, so requests connect and
            // then wait with no answer.
            var silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            silent.Start();
            // Only attachment downloads are sent to the silent listener, while other calls still
            // reach the real server.
            SessionManager.Instance.BaseAttachmentsApi = $"http://127.0.0.1:{((System.Net.IPEndPoint)silent.LocalEndpoint).Port}/";
            var watch = System.Diagnostics.Stopwatch.StartNew();
            // The tap returns before any answer arrives, so no alert is up yet.
            Assert.DoesNotContain("!!", session.Do(tap));
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(40), $"the tap took {watch.Elapsed}");
            // Stopping the listener drops the waiting connection, so the pending download fails.
            silent.Stop();
            // The phone is settled at most 50 times, waiting for the failure alert.
            for (var i = 0; i < 50 && !session.Phone.Screen().Contains("!!"); i++)
                session.Phone.Settle();
            // The normal attachments base is restored so that later taps reach the real server.
            SessionManager.Instance.BaseAttachmentsApi = session.Url + "site/";
            return session.Phone.Screen();
        }

        static string ControlNumber(string screen, string label, bool last = false)
        {
            // If no line contains the label, the index below throws ArgumentOutOfRangeException.
            var lines = screen.Split('\n').Where(l => l.Contains(label)).ToList();
            var line = (last ? lines[^1] : lines[0]).Trim();
            // For the line "#12 [add_2]", the first space is at index 3, so Substring(1, 2)
            // returns "12".
            return line.Substring(1, line.IndexOf(' ') - 1);
        }
    }
}
