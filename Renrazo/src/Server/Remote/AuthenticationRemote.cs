/*
 * Calls the remote authentication endpoints to log in, log out and check a token, and turns each
 * HTTP exchange into an Outcome that holds either a result or a LoginException. Each method builds
 * an Authorization header and a FromDeviceRequest body, passes them to the shared IClient through
 * PrepareRequest, then calls SendRequest, so the client holds the prepared request between those
 * two calls. A reply counts as good only when its status is exactly 200 and its deserialized
 * Response text contains "success" in any letter case. Logout and CheckToken read the bearer token
 * from SessionManager.Instance.User, so a session user must be set before either is called.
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
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using static Renrazo.Server.Client.ClientConstants.Authentication;

namespace Renrazo.Server.Remote
{
    public class AuthenticationRemote : IAuthenticationService
    {
        /// <summary>
        /// Name of the declaring type, AuthenticationRemote, used as the prefix of every console
        /// log entry written below.
        /// </summary>
        private static readonly string source = MethodBase.GetCurrentMethod().DeclaringType.Name;
        /// <summary>
        /// Each path selects the endpoint, and the matching action name below is set on the entity
        /// sent with that request.
        /// </summary>
        private static readonly string loginResource = ClientConstants.Authentication.Login.ResourcePath;
        private static readonly string logoutResource = ClientConstants.Authentication.Logout.ResourcePath;
        private static readonly string tokenResource = Token.ResourcePath;
        private static readonly string loginAction = ClientConstants.Authentication.Login.Action;
        private static readonly string logoutAction = ClientConstants.Authentication.Logout.Action;
        private static readonly string tokenAction = Token.Action;
        private static readonly string authHeaderKey = HeaderKey.Authorization;
        /// <summary>
        /// Checked with equality, not as a range: IsSuccessStatusCode alone would also accept 201
        /// or 204, but here a 204 reply ends as RemoteException(204, reason phrase).
        /// </summary>
        private static readonly int loginSuccessCode = 200;
        private static readonly int tokenSuccessCode = 200;

        /// <summary>
        /// The same client instance prepares and sends every request made by this class.
        /// </summary>
        private IClient _client;

        public AuthenticationRemote(IClient client)
        {
            this._client = client;
        }

        /// <summary>
        /// On success, returns the UserEntity from the reply's Root. Every failure comes back as a
        /// LoginException inside the Outcome and is not thrown to the caller.
        /// </summary>
        public async Task<Outcome<UserEntity, LoginException>> Login(LoginEntity credentials)
        {
            try
            {
                // A null credentials object is reported through the NullReferenceException catch
                // below as invalidData with the message "Bad data input", and no request is sent.
                if (credentials == null)
                {
                    throw new NullReferenceException("Bad data input");
                }

                HttpMethod method = HttpMethod.Post;
                string resource = loginResource;

                // The header value is authHeaderKey, a space, then Base64 of "username:password";
                // for username "a" and password "b" the text "a:b" encodes to "YTpi".
                // Encoding.ASCII turns each non-ASCII character into '?' before encoding.
                Dictionary<string, string> headers = new Dictionary<string, string>
                {
                    ["Authorization"] = $"{authHeaderKey} {Convert.ToBase64String(Encoding.ASCII.GetBytes($"{credentials.Username}:{credentials.Password}"))}"
                };

                // Cleared only after the header has been built, so the header still carries the
                // password while the entity sent in the request does not. The caller's object is
                // changed too, and its Password is empty after this call.
                credentials.Password = string.Empty;
                credentials.Action = loginAction;

                var dataRequest = new FromDeviceRequest<LoginEntity>(credentials);

                // Must come before SendRequest, which sends the request prepared here.
                this._client.PrepareRequest(method, resource, headers, dataRequest.FromDevice);
                var response = await this._client.SendRequest();

                int statusCode = (int)response.StatusCode;
                if (response.IsSuccessStatusCode && statusCode == loginSuccessCode)
                {
                    string content = await response.Content.ReadAsStringAsync();

                    // Logs only the status code here, while Logout and CheckToken log the whole
                    // response body.
                    Logger.LogToConsole($"{source}:: {MethodBase.GetCurrentMethod().Name}", $"{statusCode}");

                    // Malformed JSON raises a JsonException, and a body of JSON null yields a null
                    // toBody that makes the next line throw NullReferenceException; both end as
                    // invalidData.
                    ToDeviceEntity<UserEntity> toBody = JsonConvert.DeserializeObject<ToDeviceEntity<UserEntity>>(content);
                    // A 200 reply whose Response lacks "success" still fails, and it takes the
                    // same RemoteException path as a bad status code.
                    if (toBody.Root.Response.Contains("success", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return new Outcome<UserEntity, LoginException>(toBody.Root);
                    }
                    else
                    {
                        throw new RemoteException(statusCode, response.ReasonPhrase);
                    }
                }
                else
                {
                    throw new RemoteException(statusCode, response.ReasonPhrase);
                }
            }
            catch (HttpRequestException)
            {
                // The original HttpRequestException is dropped; the caller gets a LoginException
                // whose message reads "Inner exception: (Internet is not working properly)", with
                // an InternetConnectionException as its inner exception.
                var innerException = new InternetConnectionException("Internet is not working properly");
                return new Outcome<UserEntity, LoginException>(new LoginException($"Inner exception: ({innerException.Message})", innerException));
            }
            catch (RemoteException ex)
            {
                // FromRemoteException builds the LoginException from the status code and reason
                // phrase carried by the RemoteException.
                return new Outcome<UserEntity, LoginException>(LoginException.FromRemoteException(ex));
            }
            catch (NullReferenceException ex)
            {
                // Catches both the explicit null check above and any null met later, such as a
                // missing Root or Response, and reports them all as invalidData.
                return new Outcome<UserEntity, LoginException>(new LoginException(LoginException.Types.invalidData, ex.Message));
            }
            catch (JsonException ex)
            {
                return new Outcome<UserEntity, LoginException>(new LoginException(LoginException.Types.invalidData, ex.Message));
            }
            catch (Exception ex)
            {
                // Being last, this catch turns every other failure into a generic LoginException,
                // so no exception from the try block reaches the caller.
                return new Outcome<UserEntity, LoginException>(new LoginException(LoginException.Types.generic, ex.Message));
            }
        }

        /// <summary>
        /// Ends the session on the server with the stored bearer token. On success it returns the
        /// server's Response text, and its failures map to the same LoginException kinds as Login.
        /// </summary>
        public async Task<Outcome<string, LoginException>> Logout()
        {
            try
            {
                HttpMethod method = HttpMethod.Post;
                string resource = logoutResource;

                // If User is null, reading Token throws NullReferenceException, which is reported
                // as invalidData before any request goes out.
                string accessToken = SessionManager.Instance.User.Token;
                Dictionary<string, string> headers = new Dictionary<string, string>
                {
                    ["Authorization"] = $"Bearer {accessToken}",
                };

                var request = new LogoutEntity { Action = logoutAction };

                var dataRequest = new FromDeviceRequest<LogoutEntity>(request);

                this._client.PrepareRequest(method, resource, headers, dataRequest.FromDevice);
                var response = await this._client.SendRequest();

                int statusCode = (int)response.StatusCode;
                if (response.IsSuccessStatusCode && statusCode == loginSuccessCode)
                {
                    string content = await response.Content.ReadAsStringAsync();

                    // Unlike Login, this logs the whole response body.
                    Logger.LogToConsole($"{source}:: {MethodBase.GetCurrentMethod().Name}", content);

                    ToDeviceEntity<LogoutResponseEntity> toBody = JsonConvert.DeserializeObject<ToDeviceEntity<LogoutResponseEntity>>(content);
                    if (toBody.Root.Response.Contains("success", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Returns the server's own Response text, which at this point contains
                        // "success".
                        return new Outcome<string, LoginException>(toBody.Root.Response);
                    }
                    else
                    {
                        throw new RemoteException(statusCode, response.ReasonPhrase);
                    }
                }
                else
                {
                    throw new RemoteException(statusCode, response.ReasonPhrase);
                }
            }
            catch (HttpRequestException)
            {
                var innerException = new InternetConnectionException("Internet is not working properly");
                return new Outcome<string, LoginException>(new LoginException($"Inner exception: ({innerException.Message})", innerException));
            }
            catch (RemoteException ex)
            {
                return new Outcome<string, LoginException>(LoginException.FromRemoteException(ex));
            }
            catch (NullReferenceException ex)
            {
                return new Outcome<string, LoginException>(new LoginException(LoginException.Types.invalidData, ex.Message));
            }
            catch (JsonException ex)
            {
                return new Outcome<string, LoginException>(new LoginException(LoginException.Types.invalidData, ex.Message));
            }
            catch (Exception ex)
            {
                return new Outcome<string, LoginException>(new LoginException(LoginException.Types.generic, ex.Message));
            }
        }

        /// <summary>
        /// Asks the server whether the stored token is still accepted, using the same request and
        /// reply checks as Logout.
        /// </summary>
        public async Task<Outcome<string, LoginException>> CheckToken()
        {
            try
            {
                HttpMethod method = HttpMethod.Post;
                string resource = tokenResource;

                // A missing session user fails here with NullReferenceException, which ends as
                // invalidData.
                string accessToken = SessionManager.Instance.User.Token;
                Dictionary<string, string> headers = new Dictionary<string, string>
                {
                    ["Authorization"] = $"Bearer {accessToken}",
                };

                var request = new CheckTokenRequestEntity { Action = tokenAction };

                var dataRequest = new FromDeviceRequest<CheckTokenRequestEntity>(request);

                this._client.PrepareRequest(method, resource, headers, dataRequest.FromDevice);
                var response = await this._client.SendRequest();

                int statusCode = (int)response.StatusCode;
                if (response.IsSuccessStatusCode && statusCode == tokenSuccessCode)
                {
                    string content = await response.Content.ReadAsStringAsync();

                    Logger.LogToConsole($"{source}:: {MethodBase.GetCurrentMethod().Name}", content);

                    ToDeviceEntity<CheckTokenResponseEntity> toBody = JsonConvert.DeserializeObject<ToDeviceEntity<CheckTokenResponseEntity>>(content);
                    if (toBody.Root.Response.Contains("success", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Returns the fixed text "OK" on success, not the server's Response.
                        return new Outcome<string, LoginException>("OK");
                    }
                    else
                    {
                        throw new RemoteException(statusCode, response.ReasonPhrase);
                    }
                }
                else
                {
                    throw new RemoteException(statusCode, response.ReasonPhrase);
                }
            }
            catch (HttpRequestException)
            {
                var innerException = new InternetConnectionException("Internet is not working properly");
                return new Outcome<string, LoginException>(new LoginException($"Inner exception: ({innerException.Message})", innerException));
            }
            catch (RemoteException ex)
            {
                return new Outcome<string, LoginException>(LoginException.FromRemoteException(ex));
            }
            catch (NullReferenceException ex)
            {
                return new Outcome<string, LoginException>(new LoginException(LoginException.Types.invalidData, ex.Message));
            }
            catch (JsonException ex)
            {
                return new Outcome<string, LoginException>(new LoginException(LoginException.Types.invalidData, ex.Message));
            }
            catch (Exception ex)
            {
                return new Outcome<string, LoginException>(new LoginException(LoginException.Types.generic, ex.Message));
            }
        }

    }
}
