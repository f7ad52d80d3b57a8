/*
 * Implements IDataService over HTTP, with one method per remote endpoint, each turning a server
 * reply into an Outcome that holds either the parsed Root entity or a DataException. Each method
 * first checks the session or its argument. It then builds a POST body wrapped in
 * FromDeviceRequest with an action constant, adds an Authorization header made from a header key
 * constant and the session token, and sends it through the shared IClient. A reply counts as a
 * success only when the status is exactly 200 and the parsed Root.Response contains "success".
 * Every other result is thrown inside the method and mapped to a DataException according to the
 * exception type. The shared state is the injected client, the session user read from
 * SessionManager, and the static per-endpoint constants at the end of the class.
 */
using Renrazo.Entities;
using Renrazo.Managers;
using Renrazo.Server.Client;
using Renrazo.Server.Error;
using Renrazo.Server.Service;
using Renrazo.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace Renrazo.Server.Remote
{
    /// <summary>
    /// Each public method follows the same shape: guard the input or session, describe one POST,
    /// send it, accept only a 200 reply whose Root.Response contains "success", and map exceptions
    /// raised in the try to a failed Outcome by their type. No helper is shared between the
    /// methods, so changing the success rule or the catch mapping means editing each method
    /// separately.
    /// </summary>
    public class DataRemote : IDataService
    {
        
        /// <summary>
        /// The one client is used by every call on this instance. SendRequest takes no arguments,
        /// so the prepare-then-send methods rely on the request stored in this client by the
        /// PrepareRequest call just before it.
        /// </summary>
        private IClient _client;

        /// <summary>
        /// cosnturct
        /// </summary>
        /// <param name="client"></param>
        public DataRemote(IClient client)
        {
            // The client is stored without a null check. A null client only surfaces when a method
            // first uses it, as a NullReferenceException that the catch turns into an invalidData
            // outcome.
            _client = client;
        }

        /// <summary>
        /// Fetches machines using the Machines resource, action and header key; the other methods
        /// here take these from the Maintenances constants. On success the Outcome holds the
        /// deserialized Root; otherwise the DataException type shows which stage failed.
        /// </summary>
        public async Task<Utilities.Outcome<MachinesEntity, DataException>> GetMachines()
        {
            try
            {
                // With no user or an empty token, authFailed is returned at once, before any
                // request is prepared, so no network call is made and none of the catches below is
                // involved.
                if (SessionManager.Instance.User == null || string.IsNullOrEmpty(SessionManager.Instance.User.Token))
                {
                    return new Utilities.Outcome<MachinesEntity, DataException>(new DataException(DataException.Types.authFailed));
                }
                // The Authorization value is the header key, one space, then the token, so key K
                // with token T gives "K T". Only the FromDevice part of the wrapped request is
                // passed as the body.
                _client.PrepareRequest(
                    method: HttpMethod.Post,
                    resourcePath: machineResource,
                    headers: new Dictionary<string, string>
                    {
                        { "Authorization", $"{machineHeaderKey} {SessionManager.Instance.User.Token}" }
                    },
                    body: new FromDeviceRequest<MachineRequest>(new MachineRequest()
                    {
                        Action = machineAction
                    }).FromDevice);

                // This sends whatever PrepareRequest just stored on the client, so the two calls
                // must stay in this order. Connection failures surface here as
                // HttpRequestException and reach the first catch.
                var response = await _client.SendRequest();
                // Casting the status to int lets it be compared with the plain integer success
                // code. The same number is also passed into any RemoteException thrown below.
                int statusCode = (int)response.StatusCode;
                // Both tests must pass. IsSuccessStatusCode accepts 200 to 299, but the equality
                // narrows this to exactly 200, so a 201 or 204 reply is thrown as a
                // RemoteException carrying that code.
                if (response.IsSuccessStatusCode && statusCode == machineSuccessCode)
                {
                    var data = await response.Content.ReadAsStringAsync();
                    // The raw body is logged before parsing, under a tag made of the class name
                    // and the current method name, so a body that later fails to parse is still
                    // visible in the console.
                    Logger.LogToConsole($"{source}:: {MethodBase.GetCurrentMethod().Name}", data);
                    // A malformed body raises a JsonException. A body that deserializes to null,
                    // or has no Root or no Response, fails on the next line with a
                    // NullReferenceException. Both cases end as invalidData.
                    var machines = JsonConvert.DeserializeObject<ToDeviceEntity<MachinesEntity>>(data);
                    // The server's own verdict is a case-insensitive substring test, so "Success"
                    // and "SUCCESS" both pass. A 200 reply that fails this test is thrown as a
                    // RemoteException carrying 200 and the reason phrase.
                    if(machines.Root.Response.Contains("success", StringComparison.InvariantCultureIgnoreCase))
                        return new Utilities.Outcome<MachinesEntity, DataException>(machines.Root);
                    else 
                        throw new RemoteException(statusCode, response.ReasonPhrase);
                }
                // Reached for every status other than 200, such as 401 or 500. The exception is
                // caught a few lines below in this same method, so it never reaches the caller.
                throw new RemoteException(statusCode, response.ReasonPhrase);
            }
            catch (HttpRequestException)
            {
                // The HttpRequestException is not kept. The outcome wraps a new
                // InternetConnectionException, and the DataException message becomes "Inner
                // exception: (Internet is not working properly)".
                var iException = new InternetConnectionException("Internet is not working properly");
                return new Utilities.Outcome<MachinesEntity, DataException>(new DataException($"Inner exception: ({iException.Message})", iException));
            }
            catch (RemoteException e)
            {
                // Both kinds of remote failure, a non-200 status and a 200 reply without
                // "success", become a DataException built by FromRemoteException from the status
                // code and reason phrase.
                return new Utilities.Outcome<MachinesEntity, DataException>(DataException.FromRemoteException(e));
            }
            catch (NullReferenceException e)
            {
                // Catches missing parts of the parsed reply and, in the methods that reject bad
                // arguments by throwing this type, those arguments too. The message is kept in the
                // invalidData result.
                return new Utilities.Outcome<MachinesEntity, DataException>(new DataException(DataException.Types.invalidData, e.Message));
            }
            catch (JsonException e)
            {
                // JsonException here is the Newtonsoft type, because only Newtonsoft.Json is
                // imported for JSON. Its reader and serialization errors from DeserializeObject
                // land here as invalidData.
                return new Utilities.Outcome<MachinesEntity, DataException>(new DataException(DataException.Types.invalidData, e.Message));
            }
            catch (Exception e)
            {
                // Any other exception type becomes a generic DataException with its message. This
                // catch has to stay last, after the specific ones it would otherwise hide.
                return new Utilities.Outcome<MachinesEntity, DataException>(new DataException(DataException.Types.generic, e.Message));
            }
        }

        /// <summary>
        /// Same flow as GetMachines against the maintenances resource and action, using the
        /// Maintenances header key, with the reply parsed into MaintenancesEntity.
        /// </summary>
        public async Task<Outcome<MaintenancesEntity, DataException>> GetMaintenances()
        {
            try
            {
                if (SessionManager.Instance.User == null || string.IsNullOrEmpty(SessionManager.Instance.User.Token))
                {
                    return new Utilities.Outcome<MaintenancesEntity, DataException>(new DataException(DataException.Types.authFailed));
                }
                // Only the action goes into the body; the user the call applies to is carried by
                // the token in the header.
                _client.PrepareRequest(
                    method: HttpMethod.Post,
                    resourcePath: maintenanceResource,
                    headers: new Dictionary<string, string>
                    {
                        { "Authorization", $"{maintenanceHeaderKey} {SessionManager.Instance.User.Token}" }
                    },
                    body: new FromDeviceRequest<MaintenanceRequest>(new MaintenanceRequest()
                    {
                        Action = maintenanceAction
                    }).FromDevice);

                // Sends the request prepared just above; nothing may prepare another request on
                // this client in between.
                var response = await _client.SendRequest();
                int statusCode = (int)response.StatusCode;
                // maintenanceSuccessCode is 200, so only that exact status reaches the parsing
                // branch.
                if (response.IsSuccessStatusCode && statusCode == maintenanceSuccessCode)
                {
                    var data = await response.Content.ReadAsStringAsync();
                    Logger.LogToConsole($"{source}:: {MethodBase.GetCurrentMethod().Name}", data);
                    // The local is named machines but holds the maintenances reply; its Root is
                    // what the success outcome returns.
                    var machines = JsonConvert.DeserializeObject<ToDeviceEntity<MaintenancesEntity>>(data);
                    if (machines.Root.Response.Contains("success", StringComparison.InvariantCultureIgnoreCase))
                        return new Utilities.Outcome<MaintenancesEntity, DataException>(machines.Root);
                    else
                        throw new RemoteException(statusCode, response.ReasonPhrase);
                }
                // This RemoteException never leaves the method: the RemoteException catch below
                // returns it as a failed outcome.
                throw new RemoteException(statusCode, response.ReasonPhrase);
            }
            catch (HttpRequestException)
            {
                var iException = new InternetConnectionException("Internet is not working properly");
                // As with every method here, a connection failure is reported with the same fixed
                // message, whatever the underlying cause was.
                return new Utilities.Outcome<MaintenancesEntity, DataException>(new DataException($"Inner exception: ({iException.Message})", iException));
            }
            catch (RemoteException e)
            {
                return new Utilities.Outcome<MaintenancesEntity, DataException>(DataException.FromRemoteException(e));
            }
            catch (NullReferenceException e)
            {
                return new Utilities.Outcome<MaintenancesEntity, DataException>(new DataException(DataException.Types.invalidData, e.Message));
            }
            catch (JsonException e)
            {
                return new Utilities.Outcome<MaintenancesEntity, DataException>(new DataException(DataException.Types.invalidData, e.Message));
            }
            catch (Exception e)
            {
                return new Utilities.Outcome<MaintenancesEntity, DataException>(new DataException(DataException.Types.generic, e.Message));
            }
        }

        /// <summary>
        /// Fetches the lists resource with the Maintenances header key; the request body carries
        /// only the action, with no identifier.
        /// </summary>
        public async Task<Utilities.Outcome<ListsEntity, DataException>> GetDataLists()
        {
            try
            {
                // The session guard returns authFailed without touching the client.
                if (SessionManager.Instance.User == null || string.IsNullOrEmpty(SessionManager.Instance.User.Token))
                {
                    return new Utilities.Outcome<ListsEntity, DataException>(new DataException(DataException.Types.authFailed));
                }
                // listHeaderKey holds the same value as the other Maintenances header keys, so the
                // Authorization value matches the one sent by GetMaintenances.
                _client.PrepareRequest(
                    method: HttpMethod.Post,
                    resourcePath: listResource,
                    headers: new Dictionary<string, string>
                    {
                        { "Authorization", $"{listHeaderKey} {SessionManager.Instance.User.Token}" }
                    },
                    body: new FromDeviceRequest<ListsRequest>(new ListsRequest()
                    {
                        Action = listAction
                    }).FromDevice);

                var response = await _client.SendRequest();
                int statusCode = (int)response.StatusCode;
                if (response.IsSuccessStatusCode && statusCode == listSuccessCode)
                {
                    var data = await response.Content.ReadAsStringAsync();
                    Logger.LogToConsole($"{source}:: {MethodBase.GetCurrentMethod().Name}", data);
                    var machines = JsonConvert.DeserializeObject<ToDeviceEntity<ListsEntity>>(data);
                    // A reply parsed as ListsEntity passes only if its Response contains "success"
                    // in any letter case.
                    if (machines.Root.Response.Contains("success", StringComparison.InvariantCultureIgnoreCase))
                        return new Utilities.Outcome<ListsEntity, DataException>(machines.Root);
                    else
                        throw new RemoteException(statusCode, response.ReasonPhrase);
                }
                throw new RemoteException(statusCode, response.ReasonPhrase);
            }
            catch (HttpRequestException)
            {
                var iException = new InternetConnectionException("Internet is not working properly");
                return new Utilities.Outcome<ListsEntity, DataException>(new DataException($"Inner exception: ({iException.Message})", iException));
            }
            catch (RemoteException e)
            {
                return new Utilities.Outcome<ListsEntity, DataException>(DataException.FromRemoteException(e));
            }
            catch (NullReferenceException e)
            {
                return new Utilities.Outcome<ListsEntity, DataException>(new DataException(DataException.Types.invalidData, e.Message));
            }
            catch (JsonException e)
            {
                return new Utilities.Outcome<ListsEntity, DataException>(new DataException(DataException.Types.invalidData, e.Message));
            }
            catch (Exception e)
            {
                return new Utilities.Outcome<ListsEntity, DataException>(new DataException(DataException.Types.generic, e.Message));
            }
        }

        /// <summary>
        /// Requests the form resource for a machine id. It shares formResource, formAction and
        /// formHeaderKey with GetMaintenanceData; the two differ only in the request type
        /// (IdMachine here, IdMaintenance there) and in the entity the reply is parsed into.
        /// </summary>
        public async Task<Outcome<NewMaintenanceFormEntity, DataException>> GetMaintenanceForm(int idMachine)
        {
            try
            {
                if (SessionManager.Instance.User == null || string.IsNullOrEmpty(SessionManager.Instance.User.Token))
                {
                    return new Outcome<NewMaintenanceFormEntity, DataException>(new DataException(DataException.Types.authFailed));
                }
                // The id is sent as an int with no range check, so zero or negative ids go to the
                // server unchanged. Any rejection comes back as a non-200 status or a Response
                // without "success".
                _client.PrepareRequest(
                    method: HttpMethod.Post,
                    resourcePath: formResource,
                    headers: new Dictionary<string, string>
                    {
                        { "Authorization", $"{formHeaderKey} {SessionManager.Instance.User.Token}" }
                    },
                    body: new FromDeviceRequest<NewMaintenanceFormRequest>(new NewMaintenanceFormRequest()
                    {
                        Action = formAction,
                        IdMachine = idMachine
                    }).FromDevice);

                var response = await _client.SendRequest();
                int statusCode = (int)response.StatusCode;
                if (response.IsSuccessStatusCode && statusCode == formSuccessCode)
                {
                    var data = await response.Content.ReadAsStringAsync();
                    Logger.LogToConsole($"{source}:: {MethodBase.GetCurrentMethod().Name}", data);
                    // The reply is parsed into NewMaintenanceFormEntity, which differs from the
                    // MaintenanceFormEntity used by GetMaintenanceData even though both come from
                    // the same resource.
                    var machines = JsonConvert.DeserializeObject<ToDeviceEntity<NewMaintenanceFormEntity>>(data);
                    if (machines.Root.Response.Contains("success", StringComparison.InvariantCultureIgnoreCase))
                        return new Outcome<NewMaintenanceFormEntity, DataException>(machines.Root);
                    else
                        throw new RemoteException(statusCode, response.ReasonPhrase);
                }
                throw new RemoteException(statusCode, response.ReasonPhrase);
            }
            catch (HttpRequestException)
            {
                var iException = new InternetConnectionException("Internet is not working properly");
                return new Utilities.Outcome<NewMaintenanceFormEntity, DataException>(new DataException($"Inner exception: ({iException.Message})", iException));
            }
            catch (RemoteException e)
            {
                return new Utilities.Outcome<NewMaintenanceFormEntity, DataException>(DataException.FromRemoteException(e));
            }
            catch (NullReferenceException e)
            {
                return new Utilities.Outcome<NewMaintenanceFormEntity, DataException>(new DataException(DataException.Types.invalidData, e.Message));
            }
            catch (JsonException e)
            {
                return new Utilities.Outcome<NewMaintenanceFormEntity, DataException>(new DataException(DataException.Types.invalidData, e.Message));
            }
            catch (Exception e)
            {
                return new Utilities.Outcome<NewMaintenanceFormEntity, DataException>(new DataException(DataException.Types.generic, e.Message));
            }
        }

        /// <summary>
        /// Requests the stored data of one maintenance by its int id, through the same form
        /// resource and action as GetMaintenanceForm.
        /// </summary>
        public async Task<Outcome<MaintenanceFormEntity, DataException>> GetMaintenanceData(int idMaintenance)
        {
            try
            {
                if (SessionManager.Instance.User == null || string.IsNullOrEmpty(SessionManager.Instance.User.Token))
                {
                    return new Utilities.Outcome<MaintenanceFormEntity, DataException>(new DataException(DataException.Types.authFailed));
                }
                // Only the body type carrying IdMaintenance tells this request apart from
                // GetMaintenanceForm, so changing formAction or formResource affects both methods.
                _client.PrepareRequest(
                    method: HttpMethod.Post,
                    resourcePath: formResource,
                    headers: new Dictionary<string, string>
                    {
                        { "Authorization", $"{formHeaderKey} {SessionManager.Instance.User.Token}" }
                    },
                    body: new FromDeviceRequest<MaintenanceFormRequest>(new MaintenanceFormRequest()
                    {
                        Action = formAction,
                        IdMaintenance = idMaintenance
                    }).FromDevice);

                var response = await _client.SendRequest();
                int statusCode = (int)response.StatusCode;
                if (response.IsSuccessStatusCode && statusCode == formSuccessCode)
                {
                    var data = await response.Content.ReadAsStringAsync();
                    Logger.LogToConsole($"{source}:: {MethodBase.GetCurrentMethod().Name}", data);
                    // The returned MaintenanceFormEntity has the shape CreateMaintenance accepts,
                    // which reads its MaintenanceData and ExtraFields.
                    var machines = JsonConvert.DeserializeObject<ToDeviceEntity<MaintenanceFormEntity>>(data);
                    if (machines.Root.Response.Contains("success", StringComparison.InvariantCultureIgnoreCase))
                        return new Outcome<MaintenanceFormEntity, DataException>(machines.Root);
                    else
                        throw new RemoteException(statusCode, response.ReasonPhrase);
                }
                throw new RemoteException(statusCode, response.ReasonPhrase);
            }
            catch (HttpRequestException)
            {
                var iException = new InternetConnectionException("Internet is not working properly");
                return new Utilities.Outcome<MaintenanceFormEntity, DataException>(new DataException($"Inner exception: ({iException.Message})", iException));
            }
            catch (RemoteException e)
            {
                return new Utilities.Outcome<MaintenanceFormEntity, DataException>(DataException.FromRemoteException(e));
            }
            catch (NullReferenceException e)
            {
                return new Utilities.Outcome<MaintenanceFormEntity, DataException>(new DataException(DataException.Types.invalidData, e.Message));
            }
            catch (JsonException e)
            {
                return new Utilities.Outcome<MaintenanceFormEntity, DataException>(new DataException(DataException.Types.invalidData, e.Message));
            }
            catch (Exception e)
            {
                return new Utilities.Outcome<MaintenanceFormEntity, DataException>(new DataException(DataException.Types.generic, e.Message));
            }
        }

        /// <summary>
        /// Sends a maintenance and its attachments as a multipart form in one call to
        /// PostMultipartFormDataRequest. That call returns the response directly instead of using
        /// the prepare-then-send pair, so this method does not depend on state stored in the
        /// client.
        /// </summary>
        public async Task<Outcome<CreateMaintenanceResponse, DataException>> CreateMaintenance(MaintenanceFormEntity data, List<AttachmentEntity> attachments)
        {
            try
            {
                // A null data is thrown as a NullReferenceException so the catch reports it as
                // invalidData with the message "Bad data input". There is no session guard, so a
                // missing user also ends as invalidData rather than authFailed.
                if (data == null)
                {
                    throw new NullReferenceException("Bad data input");
                }
                // Only MaintenanceData and ExtraFields are copied from data into the request; no
                // other member of MaintenanceFormEntity is read. The attachment list is passed
                // through unchanged.
                var response = await _client.PostMultipartFormDataRequest(HttpMethod.Post, createMaintenanceResource, new Dictionary<string, string>
                 {
                        { "Authorization", $"{createMaintenanceHeaderKey} {SessionManager.Instance.User.Token}" }
                    },
                    new FromDeviceRequest<CreateMaintenanceRequest>(new CreateMaintenanceRequest()
                    {
                        Action = createMaintenanceAction,
                        MaintenanceData = data.MaintenanceData,
                        ExtraFields = data.ExtraFields
                    }).FromDevice,
                    attachments);
                int statusCode = (int)response.StatusCode;
                // createMaintenanceSuccessCode is 200 as well, so the same exact-status rule
                // applies to the multipart call.
                if (response.IsSuccessStatusCode && statusCode == createMaintenanceSuccessCode)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    Logger.LogToConsole($"{source}:: {MethodBase.GetCurrentMethod().Name}", content);
                    // On success the outcome holds the parsed CreateMaintenanceResponse Root,
                    // taken from the same ToDeviceEntity envelope as the other replies.
                    var newMaintenance = JsonConvert.DeserializeObject<ToDeviceEntity<CreateMaintenanceResponse>>(content);
                    if (newMaintenance.Root.Response.Contains("success", StringComparison.InvariantCultureIgnoreCase))
                        return new Outcome<CreateMaintenanceResponse, DataException>(newMaintenance.Root);
                    else
                        throw new RemoteException(statusCode, response.ReasonPhrase);
                }
                throw new RemoteException(statusCode, response.ReasonPhrase);
            }
            catch (HttpRequestException)
            {
                var iException = new InternetConnectionException("Internet is not working properly");
                return new Utilities.Outcome<CreateMaintenanceResponse, DataException>(new DataException($"Inner exception: ({iException.Message})", iException));
            }
            catch (RemoteException e)
            {
                return new Outcome<CreateMaintenanceResponse, DataException>(DataException.FromRemoteException(e));
            }
            catch (NullReferenceException e)
            {
                return new Utilities.Outcome<CreateMaintenanceResponse, DataException>(new DataException(DataException.Types.invalidData, e.Message));
            }
            catch (JsonException e)
            {
                return new Utilities.Outcome<CreateMaintenanceResponse, DataException>(new DataException(DataException.Types.invalidData, e.Message));
            }
            catch (Exception e)
            {
                return new Utilities.Outcome<CreateMaintenanceResponse, DataException>(new DataException(DataException.Types.generic, e.Message));
            }
        }
        
        /// <summary>
        /// Requests attachments of either a maintenance or a machine, chosen by isMaintenance. The
        /// id is a string here, unlike the int ids of the form methods.
        /// </summary>
        public async Task<Outcome<AttachmentsResponseEntity, DataException>> GetAttachments(string id, bool isMaintenance)
        {
            try
            {
                // A null or empty id is thrown as a NullReferenceException and reported as
                // invalidData with "Bad data input". The session is not checked first.
                if (string.IsNullOrEmpty(id))
                {
                    throw new NullReferenceException("Bad data input");
                }
                // Exactly one id field is filled and the other is sent as an empty string. Id "42"
                // with isMaintenance true gives IdMaintenance "42" and IdMachine "", and with
                // false it gives the reverse.
                _client.PrepareRequest(
                    method: HttpMethod.Post,
                    resourcePath: getAttachmentsResource,
                    headers: new Dictionary<string, string>
                    {
                        { "Authorization", $"{getAttachmentsHeaderKey} {SessionManager.Instance.User.Token}" }
                    },
                    body: new FromDeviceRequest<AttachmentsRequestEntity>(new AttachmentsRequestEntity()
                    {
                        Action = getAttachmentsAction,
                        IdMaintenance = isMaintenance ? id : string.Empty,
                        IdMachine = !isMaintenance ? id : string.Empty
                    }).FromDevice);

                var response = await _client.SendRequest();
                int statusCode = (int)response.StatusCode;
                // The success code field for this method is named getAttachmentSuccessCode,
                // singular, and holds 200 like the others.
                if (response.IsSuccessStatusCode && statusCode == getAttachmentSuccessCode)
                {
                    var data = await response.Content.ReadAsStringAsync();
                    Logger.LogToConsole($"{source}:: {MethodBase.GetCurrentMethod().Name}", data);
                    // Only Root.Response is checked; the attachment entries inside Root are
                    // returned as parsed, with no further checks.
                    ToDeviceEntity<AttachmentsResponseEntity> attachments = JsonConvert.DeserializeObject<ToDeviceEntity<AttachmentsResponseEntity>>(data);
                    if(attachments.Root.Response.Contains("success", StringComparison.InvariantCultureIgnoreCase))
                        return new Outcome<AttachmentsResponseEntity, DataException>(attachments.Root);
                    else
                        throw new RemoteException(statusCode, response.ReasonPhrase);
                }
                throw new RemoteException(statusCode, response.ReasonPhrase);
            }
            catch (HttpRequestException)
            {
                var iException = new InternetConnectionException("Internet is not working properly");
                return new Utilities.Outcome<AttachmentsResponseEntity, DataException>(new DataException($"Inner exception: ({iException.Message})", iException));
            }
            catch (RemoteException e)
            {
                return new Outcome<AttachmentsResponseEntity, DataException>(DataException.FromRemoteException(e));
            }
            catch (NullReferenceException e)
            {
                return new Utilities.Outcome<AttachmentsResponseEntity, DataException>(new DataException(DataException.Types.invalidData, e.Message));
            }
            catch (JsonException e)
            {
                return new Utilities.Outcome<AttachmentsResponseEntity, DataException>(new DataException(DataException.Types.invalidData, e.Message));
            }
            catch (Exception e)
            {
                return new Utilities.Outcome<AttachmentsResponseEntity, DataException>(new DataException(DataException.Types.generic, e.Message));
            }
        }

        /// <summary>
        /// Requests the PDF resource for a maintenance id given as a string. The returned
        /// PdfResponseEntity is whatever Root parses to, with only its Response checked.
        /// </summary>
        public async Task<Outcome<PdfResponseEntity, DataException>> GetPdf(string maintenanceId)
        {
            try
            {
                // An empty id never reaches the client; it becomes invalidData through the
                // NullReferenceException catch.
                if (string.IsNullOrEmpty(maintenanceId))
                {
                    throw new NullReferenceException("Bad data input");
                }
                // The body carries the action and IdMaintenance only; the token comes from the
                // session, so a missing user fails inside this call and is reported as
                // invalidData.
                _client.PrepareRequest(
                    method: HttpMethod.Post,
                    resourcePath: getPdfResource,
                    headers: new Dictionary<string, string>
                    {
                        { "Authorization", $"{getPdfHeaderKey} {SessionManager.Instance.User.Token}" }
                    },
                    body: new FromDeviceRequest<PdfRequestEntity>(new PdfRequestEntity()
                    {
                        Action = getPdfAction,
                        IdMaintenance = maintenanceId
                    }).FromDevice);

                var response = await _client.SendRequest();
                int statusCode = (int)response.StatusCode;
                // getPdfSuccessCode is 200, so a 2xx status other than 200 is treated as a remote
                // failure.
                if (response.IsSuccessStatusCode && statusCode == getPdfSuccessCode)
                {
                    var data = await response.Content.ReadAsStringAsync();
                    Logger.LogToConsole($"{source}:: {MethodBase.GetCurrentMethod().Name}", data);
                    ToDeviceEntity<PdfResponseEntity> pdf = JsonConvert.DeserializeObject<ToDeviceEntity<PdfResponseEntity>>(data);
                    if (pdf.Root.Response.Contains("success", StringComparison.InvariantCultureIgnoreCase))
                        return new Outcome<PdfResponseEntity, DataException>(pdf.Root);
                    else
                        throw new RemoteException(statusCode, response.ReasonPhrase);
                }
                throw new RemoteException(statusCode, response.ReasonPhrase);
            }
            catch (HttpRequestException)
            {
                var iException = new InternetConnectionException("Internet is not working properly");
                return new Utilities.Outcome<PdfResponseEntity, DataException>(new DataException($"Inner exception: ({iException.Message})", iException));
            }
            catch (RemoteException e)
            {
                return new Outcome<PdfResponseEntity, DataException>(DataException.FromRemoteException(e));
            }
            catch (NullReferenceException e)
            {
                return new Utilities.Outcome<PdfResponseEntity, DataException>(new DataException(DataException.Types.invalidData, e.Message));
            }
            catch (JsonException e)
            {
                return new Utilities.Outcome<PdfResponseEntity, DataException>(new DataException(DataException.Types.invalidData, e.Message));
            }
            catch (Exception e)
            {
                return new Utilities.Outcome<PdfResponseEntity, DataException>(new DataException(DataException.Types.generic, e.Message));
            }
        }

        /// <summary>
        /// Posts a maintenance id to the print resource. Flow and failure mapping match GetPdf,
        /// including the empty-id guard and the lack of a session guard.
        /// </summary>
        public async Task<Outcome<PrintResponseEntity, DataException>> ServerPrint(string maintenanceId)
        {
            try
            {
                if (string.IsNullOrEmpty(maintenanceId))
                {
                    throw new NullReferenceException("Bad data input");
                }
                // PrintResource, PrintHeaderKey and PrintAction are static fields of this class,
                // set from ClientConstants.Maintenances.Print and its HeaderKey group.
                _client.PrepareRequest(
                    method: HttpMethod.Post,
                    resourcePath: PrintResource,
                    headers: new Dictionary<string, string>
                    {
                        { "Authorization", $"{PrintHeaderKey} {SessionManager.Instance.User.Token}" }
                    },
                    body: new FromDeviceRequest<PrintRequestEntity>(new PrintRequestEntity()
                    {
                        Action = PrintAction,
                        IdMaintenance = maintenanceId
                    }).FromDevice);

                var response = await _client.SendRequest();
                int statusCode = (int)response.StatusCode;
                // Only status 200 leads to parsing; PrintSuccessCode holds that value.
                if (response.IsSuccessStatusCode && statusCode == PrintSuccessCode)
                {
                    var data = await response.Content.ReadAsStringAsync();
                    Logger.LogToConsole($"{source}:: {MethodBase.GetCurrentMethod().Name}", data);
                    // The local Print holds the parsed envelope; its Root, a PrintResponseEntity,
                    // is what a successful call returns.
                    ToDeviceEntity<PrintResponseEntity> Print = JsonConvert.DeserializeObject<ToDeviceEntity<PrintResponseEntity>>(data);
                    if (Print.Root.Response.Contains("success", StringComparison.InvariantCultureIgnoreCase))
                        return new Outcome<PrintResponseEntity, DataException>(Print.Root);
                    else
                        throw new RemoteException(statusCode, response.ReasonPhrase);
                }
                throw new RemoteException(statusCode, response.ReasonPhrase);
            }
            catch (HttpRequestException)
            {
                var iException = new InternetConnectionException("Internet is not working properly");
                return new Utilities.Outcome<PrintResponseEntity, DataException>(new DataException($"Inner exception: ({iException.Message})", iException));
            }
            catch (RemoteException e)
            {
                return new Outcome<PrintResponseEntity, DataException>(DataException.FromRemoteException(e));
            }
            catch (NullReferenceException e)
            {
                return new Utilities.Outcome<PrintResponseEntity, DataException>(new DataException(DataException.Types.invalidData, e.Message));
            }
            catch (JsonException e)
            {
                return new Utilities.Outcome<PrintResponseEntity, DataException>(new DataException(DataException.Types.invalidData, e.Message));
            }
            catch (Exception e)
            {
                return new Utilities.Outcome<PrintResponseEntity, DataException>(new DataException(DataException.Types.generic, e.Message));
            }
        }

        /// <summary>
        /// Evaluated while the type is being initialized, where the current method belongs to
        /// DataRemote, so source is the class name and every log tag starts with it.
        /// </summary>
        private static readonly string source = MethodBase.GetCurrentMethod().DeclaringType.Name;
      
        /// <summary>
        /// static ResourcePaths
        /// </summary>
        private static readonly string machineResource = ClientConstants.Machines.GetMachines.ResourcePath;
        /// <summary>
        /// Like machineResource above, these paths are read once from ClientConstants when the
        /// class is first used. GetMachines uses the Machines group, and every other method uses
        /// the Maintenances group.
        /// </summary>
        private static readonly string maintenanceResource = ClientConstants.Maintenances.GetMaintenances.ResourcePath;
        private static readonly string listResource = ClientConstants.Maintenances.GetLists.ResourcePath;
        /// <summary>
        /// formResource serves both GetMaintenanceForm and GetMaintenanceData.
        /// </summary>
        private static readonly string formResource = ClientConstants.Maintenances.GetForm.ResourcePath;
        private static readonly string createMaintenanceResource = ClientConstants.Maintenances.CreateMaintenance.ResourcePath;
        private static readonly string getAttachmentsResource = ClientConstants.Maintenances.GetAttachments.ResourcePath;
        private static readonly string getPdfResource = ClientConstants.Maintenances.GetPdf.ResourcePath;
        private static readonly string PrintResource = ClientConstants.Maintenances.Print.ResourcePath;

        /// <summary>
        /// static Actions
        /// </summary>
        private static readonly string machineAction = ClientConstants.Machines.GetMachines.Action;
        /// <summary>
        /// Each action goes into the Action field of its request body. formAction is likewise
        /// shared by the two form methods, so only the id field in the body tells those requests
        /// apart.
        /// </summary>
        private static readonly string maintenanceAction = ClientConstants.Maintenances.GetMaintenances.Action;
        private static readonly string listAction = ClientConstants.Maintenances.GetLists.Action;
        private static readonly string formAction = ClientConstants.Maintenances.GetForm.Action;
        private static readonly string createMaintenanceAction = ClientConstants.Maintenances.CreateMaintenance.Action;
        private static readonly string getAttachmentsAction = ClientConstants.Maintenances.GetAttachments.Action;
        private static readonly string getPdfAction = ClientConstants.Maintenances.GetPdf.Action;
        private static readonly string PrintAction = ClientConstants.Maintenances.Print.Action;

        /// <summary>
        /// static HeaderKeys
        /// </summary>
        private static readonly string machineHeaderKey = ClientConstants.Machines.HeaderKey.Authorization;
        /// <summary>
        /// Every Maintenances header key reads the same constant and holds one value; only
        /// machineHeaderKey comes from the Machines group. Each key goes before the token,
        /// separated by a space, in the Authorization value.
        /// </summary>
        private static readonly string maintenanceHeaderKey = ClientConstants.Maintenances.HeaderKey.Authorization;
        private static readonly string listHeaderKey = ClientConstants.Maintenances.HeaderKey.Authorization;
        private static readonly string formHeaderKey = ClientConstants.Maintenances.HeaderKey.Authorization;
        private static readonly string createMaintenanceHeaderKey = ClientConstants.Maintenances.HeaderKey.Authorization;
        private static readonly string getAttachmentsHeaderKey = ClientConstants.Maintenances.HeaderKey.Authorization;
        private static readonly string getPdfHeaderKey = ClientConstants.Maintenances.HeaderKey.Authorization;
        private static readonly string PrintHeaderKey = ClientConstants.Maintenances.HeaderKey.Authorization;

        /// <summary>
        /// SuccessCode
        /// </summary>
        private static readonly int machineSuccessCode = 200;
        /// <summary>
        /// Each success code is 200, and each method requires its status to equal it on top of
        /// IsSuccessStatusCode. Changing one to 201 would make that endpoint reject 200 replies.
        /// </summary>
        private static readonly int maintenanceSuccessCode = 200;
        private static readonly int listSuccessCode = 200;
        private static readonly int formSuccessCode = 200;
        private static readonly int createMaintenanceSuccessCode = 200;
        private static readonly int getAttachmentSuccessCode = 200;
        private static readonly int getPdfSuccessCode = 200;
        private static readonly int PrintSuccessCode = 200;
    }
}
