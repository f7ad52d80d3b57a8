// Stand-in for the company's back end, which can't be had: a small working server on
// 127.0.0.1 that speaks the app's wire format. Every API call is a POST whose form field "dati"
// (or multipart field, for a new maintenance) holds the request as JSON; the reply holds the
// entity under "risposta". Its data starts from seed.json beside it and is kept, with the files
// uploaded, in a data folder, so tokens and new maintenances survive a restart.
using System.Net.Http.Headers;
using System.Text;
using Microsoft.AspNetCore.Http.Features;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RenrazoServer
{
    public class Server
    {
        readonly string _filesRoot;
        readonly string _dataFolder;
        readonly JObject _state;
        readonly object _lock = new object();

        Server(string seedFolder, string dataFolder)
        {
            _filesRoot = Path.Combine(seedFolder, "files");
            _dataFolder = dataFolder;
            Directory.CreateDirectory(dataFolder);
            var statePath = Path.Combine(dataFolder, "state.json");
            _state = JObject.Parse(File.ReadAllText(File.Exists(statePath) ? statePath : Path.Combine(seedFolder, "seed.json")));
            _state["token"] ??= new JObject();
        }

        /// <summary>
        /// Starts the server on 127.0.0.1 and the given port (0 for a free one).
        /// </summary>
        public static WebApplication Start(int port, string dataFolder, string seedFolder = null)
        {
            var server = new Server(seedFolder ?? AppContext.BaseDirectory, dataFolder);
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            var app = builder.Build();
            app.MapPost("/api/{**call}", server.Api);
            app.MapMethods("/site/files", new[] { "GET", "HEAD" }, ctx => server.ServeFile(ctx, false));
            app.MapMethods("/site/external-files", new[] { "GET", "HEAD" }, ctx => server.ServeFile(ctx, true));
            app.MapGet("/report/manutenzione_{id:int}.html", (HttpContext ctx, int id) => server.Report(ctx, id));
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        public static void Main(string[] args)
        {
            var port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("RENRAZO_SERVER_PORT") ?? "5080");
            var data = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("RENRAZO_SERVER_DATA") ?? Path.Combine(Path.GetTempPath(), "renrazo-server");
            var app = Start(port, data);
            Console.WriteLine($"RenrazoServer listening on {app.Urls.First()}, data in {data}");
            app.WaitForShutdown();
        }

        JArray Table(string name) => (JArray)_state[name];

        static JObject Find(JArray table, string key, JToken value) =>
            table.Children<JObject>().FirstOrDefault(row => JToken.DeepEquals(row[key], value));

        void Save() => File.WriteAllText(Path.Combine(_dataFolder, "state.json"), _state.ToString());

        static Task Refuse(HttpContext ctx, int status, string reason)
        {
            ctx.Response.StatusCode = status;
            ctx.Features.Get<IHttpResponseFeature>().ReasonPhrase = reason;
            return Task.CompletedTask;
        }

        static Task Reply(HttpContext ctx, JObject entity)
        {
            entity["response"] = "success";
            ctx.Response.ContentType = "application/json";
            return ctx.Response.WriteAsync(new JObject { ["risposta"] = entity }.ToString(Formatting.None));
        }

        async Task Api(HttpContext ctx)
        {
            var call = (string)ctx.Request.RouteValues["call"];
            var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : null;
            var request = form != null && form.ContainsKey("dati") ? JObject.Parse(form["dati"]) : new JObject();
            AuthenticationHeaderValue.TryParse(ctx.Request.Headers.Authorization, out var auth);
            Task reply;
            lock (_lock)
                reply = Handle(ctx, call, request, form, auth);
            await reply;
        }

        Task Handle(HttpContext ctx, string call, JObject request, IFormCollection form, AuthenticationHeaderValue auth)
        {
            {
                if (call == "login")
                    return Login(ctx, auth);
                var user = auth?.Scheme == "Bearer" ? (int?)_state["token"][auth.Parameter ?? ""] : null;
                if (user == null)
                    return Refuse(ctx, 401, "Sessione scaduta");
                switch (call)
                {
                    case "logout":
                        ((JObject)_state["token"]).Remove(auth.Parameter);
                        Save();
                        return Reply(ctx, new JObject());
                    case "token":
                        return Reply(ctx, new JObject());
                    case "apparecchiature":
                        return Reply(ctx, new JObject { ["apparecchiature"] = Table("apparecchiature"), ["extra"] = Expand(Table("extra")) });
                    case "manutenzioni":
                        return Reply(ctx, new JObject { ["manutenzioni"] = new JArray(Table("manutenzioni").Select(Summary)) });
                    case "liste":
                        return Reply(ctx, new JObject { ["tipi"] = Table("tipi"), ["ubicazioni"] = Table("ubicazioni"), ["operatori"] = Table("operatori") });
                    case "form":
                        return request["idApparecchiatura"] != null ? NewForm(ctx, request, user.Value) : MaintenanceForm(ctx, request);
                    case "manutenzioni/nuova":
                        return Create(ctx, form, user.Value);
                    case "allegati":
                        return Attachments(ctx, request);
                    case "report":
                        return Find(Table("manutenzioni"), "id", int.Parse((string)request["idManutenzione"])) == null
                            ? Refuse(ctx, 404, "Manutenzione non trovata")
                            : Reply(ctx, new JObject { ["html"] = $"../report/manutenzione_{request["idManutenzione"]}.html" });
                    case "stampa":
                        return Reply(ctx, new JObject { ["status"] = Find(Table("manutenzioni"), "id", int.Parse((string)request["idManutenzione"])) != null ? "ok" : "errore" });
                    default:
                        return Refuse(ctx, 404, "Chiamata sconosciuta");
                }
            }
        }

        Task Login(HttpContext ctx, AuthenticationHeaderValue auth)
        {
            string[] credentials = null;
            if (auth?.Scheme == "Basic")
                credentials = Encoding.ASCII.GetString(Convert.FromBase64String(auth.Parameter ?? "")).Split(':', 2);
            var user = credentials == null ? null : Find(Table("utenti"), "username", credentials[0]);
            if (user == null || (string)user["password"] != credentials[1])
                return Refuse(ctx, 401, "Nome utente o password errati");
            var token = Guid.NewGuid().ToString("N");
            _state["token"][token] = user["id"];
            Save();
            var reply = (JObject)user.DeepClone();
            reply.Remove("password");
            reply["token"] = token;
            return Reply(ctx, reply);
        }

        /// <summary>
        /// Rows that name a field by "campo" get the field's definition as "campo0".
        /// </summary>
        JArray Expand(IEnumerable<JToken> rows) => new JArray(rows.Select(row =>
        {
            var copy = (JObject)row.DeepClone();
            copy["campo0"] = Find(Table("campi"), "id", row["campo"]);
            return copy;
        }));

        static JObject Summary(JToken maintenance)
        {
            var copy = (JObject)maintenance.DeepClone();
            copy.Remove("singoli");
            copy.Remove("multipli");
            return copy;
        }

        Task NewForm(HttpContext ctx, JObject request, int user)
        {
            var machine = Find(Table("apparecchiature"), "id", request["idApparecchiatura"]);
            if (machine == null)
                return Refuse(ctx, 404, "Apparecchiatura non trovata");
            var form = (JObject)_state["form"][(string)machine["tipo"]] ?? new JObject { ["singoli"] = new JArray(), ["multipli"] = new JArray() };
            var worker = Find(Table("operatori"), "id", user);
            return Reply(ctx, new JObject
            {
                ["maintenance"] = new JObject
                {
                    ["id"] = 0, ["effettuato_da"] = user, ["eseguito_da"] = worker?["utente"], ["apparecchiatura"] = machine["id"],
                    ["tipo"] = machine["tipo"], ["data"] = DateTime.Today.ToString("yyyy-MM-dd"), ["utilizzatore"] = machine["utilizzatore"]
                },
                ["extraFields"] = new JObject
                {
                    ["singoli"] = new JArray(form["singoli"].Select(id => Find(Table("campi"), "id", id))),
                    ["multipli"] = form["multipli"]
                }
            });
        }

        Task MaintenanceForm(HttpContext ctx, JObject request)
        {
            var maintenance = Find(Table("manutenzioni"), "id", request["idManutenzione"]);
            if (maintenance == null)
                return Refuse(ctx, 404, "Manutenzione non trovata");
            return Reply(ctx, new JObject
            {
                ["maintenance"] = Summary(maintenance),
                ["extraFields"] = new JObject { ["singoli"] = Expand(maintenance["singoli"] ?? new JArray()), ["multipli"] = maintenance["multipli"] ?? new JObject() }
            });
        }

        Task Create(HttpContext ctx, IFormCollection form, int user)
        {
            var request = JObject.Parse(form["dati"]);
            var data = (JObject)request["maintenance"];
            if (data?["apparecchiatura"]?.Type != JTokenType.Integer)
                return Refuse(ctx, 400, "Apparecchiatura mancante");
            var id = Table("manutenzioni").Select(m => (int)m["id"]).DefaultIfEmpty(0).Max() + 1;
            data["id"] = id;
            data["effettuato_da"] = user;
            data["singoli"] = new JArray(((JArray)request["extraFields"]?["singoli"] ?? new JArray()).Select(field => new JObject
            {
                ["campo"] = field["campo"], ["manutenzione"] = id, ["valore_testo"] = field["valore_testo"], ["valore_numerico"] = field["valore_numerico"],
                ["valore_data"] = field["valore_data"], ["valore_longtext"] = field["valore_longtext"]
            }));
            var sections = new JObject();
            foreach (var section in ((JObject)request["extraFields"]?["multipli"] ?? new JObject()).Properties().Where(p => p.Value.Type == JTokenType.Array))
                sections[section.Name] = section.Value;
            data["multipli"] = sections;
            Table("manutenzioni").Add(data);
            foreach (var file in form.Files)
            {
                var path = $"manutenzioni/{id}/{Path.GetFileName(file.FileName)}";
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(_dataFolder, "files", path)));
                using (var stream = System.IO.File.Create(Path.Combine(_dataFolder, "files", path)))
                    file.CopyTo(stream);
                Table("allegati").Add(new JObject
                {
                    ["id"] = Table("allegati").Count + 1, ["manutenzione"] = id, ["nome_file"] = Path.GetFileName(file.FileName),
                    ["percorso"] = path, ["esterno"] = false, ["archiviato"] = false
                });
            }
            Save();
            return Reply(ctx, new JObject { ["idManutenzione"] = id });
        }

        Task Attachments(HttpContext ctx, JObject request)
        {
            var byMaintenance = !string.IsNullOrEmpty((string)request["idManutenzione"]);
            var key = byMaintenance ? "manutenzione" : "apparecchiatura";
            var id = int.Parse((string)request[byMaintenance ? "idManutenzione" : "idApparecchiatura"]);
            return Reply(ctx, new JObject { ["allegati"] = new JArray(Table("allegati").Where(a => (int?)a[key] == id)) });
        }

        /// <summary>
        /// An attachment's file: an uploaded one from the data folder, else one beside the seed
        /// (external ones under files/esterni).
        /// </summary>
        async Task ServeFile(HttpContext ctx, bool external)
        {
            var relative = ctx.Request.Query["richiesta"].ToString();
            var roots = external ? new[] { Path.Combine(_filesRoot, "esterni") } : new[] { Path.Combine(_dataFolder, "files"), _filesRoot };
            foreach (var root in roots.Select(Path.GetFullPath))
            {
                var path = Path.GetFullPath(Path.Combine(root, relative));
                if (!path.StartsWith(root + Path.DirectorySeparatorChar) || !System.IO.File.Exists(path))
                    continue;
                ctx.Response.ContentType = "application/octet-stream";
                ctx.Response.ContentLength = new FileInfo(path).Length;
                if (HttpMethods.IsGet(ctx.Request.Method))
                    await ctx.Response.SendFileAsync(path);
                return;
            }
            ctx.Response.StatusCode = 404;
        }

        Task Report(HttpContext ctx, int id)
        {
            JObject maintenance;
            lock (_lock)
                maintenance = Find(Table("manutenzioni"), "id", id);
            if (maintenance == null)
                return Refuse(ctx, 404, "Manutenzione non trovata");
            var machine = Find(Table("apparecchiature"), "id", maintenance["apparecchiatura"]);
            string Encode(JToken value) => System.Net.WebUtility.HtmlEncode((string)value ?? "");
            ctx.Response.ContentType = "text/html; charset=utf-8";
            return ctx.Response.WriteAsync($"<html><head><title>Manutenzione {id}</title></head><body>" +
                $"<h1>Manutenzione {id}</h1><p>Data: {Encode(maintenance["data"])}</p><p>Apparecchiatura: {Encode(machine?["nome"])}</p>" +
                $"<p>Eseguito da: {Encode(maintenance["eseguito_da"])}</p><p>Problematica riscontrata: {Encode(maintenance["problematica_riscontrata"])}</p>" +
                $"<p>Operazione eseguite: {Encode(maintenance["descrizione_intervento"])}</p></body></html>");
        }
    }
}
