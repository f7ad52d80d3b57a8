/*
 * Holds one pending request in fields and sends it to the session's base address through a single
 * HttpClient that is created lazily. A PrepareRequest overload turns its body into HttpContent and
 * stores it together with the method, path and headers. SendRequest then sends that stored state,
 * and the two-argument multipart post reuses the stored path and headers. The five-argument
 * multipart post takes everything as arguments instead. Send joins the base address to the path,
 * copies the headers onto the request and starts the send.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Renrazo.DependencyServices;
using Renrazo.Entities;
using Renrazo.Managers;
using Newtonsoft.Json;

namespace Renrazo.Server.Client
{
    /// <summary>
    /// Sends the requests of the remotes to SessionManager.Instance.BaseApi.
    /// </summary>
    public class Client : IClient
    {
        /// <summary>
        /// Created on first use by the HttpClient property below, and kept for every later send by
        /// this instance.
        /// </summary>
        private HttpClient _httpClient;
        private HttpMethod _method;
        /// <summary>
        /// These are set together by Prepare and stay until the next PrepareRequest call; nothing
        /// clears them after a send.
        /// </summary>
        private string _resourcePath;
        private Dictionary<string, string> _headers;
        /// <summary>
        /// A null string body leaves this null, so the request goes out without content.
        /// </summary>
        private HttpContent _content;

        private HttpClient HttpClient => _httpClient ?? (_httpClient = new HttpClientProvider().Get());

        /// <summary>
        /// A null string means no content at all; any other string is sent as is with a UTF-8 JSON
        /// content type, without being checked as JSON.
        /// </summary>
        public void PrepareRequest(HttpMethod method, string resourcePath, Dictionary<string, string> headers, string body) =>
            Prepare(method, resourcePath, headers, body == null ? null : new StringContent(body, Encoding.UTF8, "application/json"));

        public void PrepareRequest(HttpMethod method, string resourcePath, Dictionary<string, string> headers) =>
            Prepare(method, resourcePath, headers, null);

        /// <summary>
        /// The pairs are sent as a form-url-encoded body; for example, keys a and b with values 1
        /// and 2 become "a=1&amp;b=2".
        /// </summary>
        public void PrepareRequest(HttpMethod method, string resourcePath, Dictionary<string, string> headers, Dictionary<string, string> body) =>
            Prepare(method, resourcePath, headers, new FormUrlEncodedContent(body));

        /// <summary>
        /// The whole list is serialized as one JSON array, so each element keeps its own shape
        /// inside that array.
        /// </summary>
        public void PrepareRequest(HttpMethod method, string resourcePath, Dictionary<string, string> headers, List<object> body) =>
            Prepare(method, resourcePath, headers, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"));

        private void Prepare(HttpMethod method, string resourcePath, Dictionary<string, string> headers, HttpContent content)
        {
            _method = method;
            _resourcePath = resourcePath;
            _headers = headers;
            _content = content;
        }

        /// <summary>
        /// Builds the request from what was prepared before anything is awaited, so several calls
        /// may share this client.
        /// </summary>
        public Task<HttpResponseMessage> SendRequest() => Send(_method, _resourcePath, _headers, _content);

        /// <summary>
        /// Always posts, whatever method was prepared, and takes the path and headers from the last
        /// Prepare call, so a PrepareRequest must come first. The bytes form one part named "file".
        /// </summary>
        public Task<HttpResponseMessage> PostMultipartFormDataRequest(string fileName, byte[] file)
        {
            var content = new MultipartFormDataContent();
            content.Add(new ByteArrayContent(file), "file", fileName);
            return Send(HttpMethod.Post, _resourcePath, _headers, content);
        }

        /// <summary>
        /// The payload is enumerated without a null check, so it must not be null; a null files
        /// list just adds no file parts. Every file shares the field name "file".
        /// </summary>
        public Task<HttpResponseMessage> PostMultipartFormDataRequest(HttpMethod method, string urlResource, Dictionary<string, string> headerParams, Dictionary<string, string> payload, List<AttachmentEntity> files)
        {
            var content = new MultipartFormDataContent();
            foreach (var field in payload)
                content.Add(new StringContent(field.Value, Encoding.UTF8), field.Key);
            foreach (var file in files ?? new List<AttachmentEntity>())
                content.Add(new ByteArrayContent(file.ByteArray), "file", file.Name);
            return Send(method, urlResource, headerParams, content);
        }

        private Task<HttpResponseMessage> Send(HttpMethod method, string resourcePath, Dictionary<string, string> headers, HttpContent content)
        {
            // The base and path are joined as plain strings, so a base "X/" and the path
            // "api/login" give "X/api/login"; the slash must come from exactly one side.
            var request = new HttpRequestMessage(method, SessionManager.Instance.BaseApi + resourcePath) { Content = content };
            foreach (var header in headers ?? new Dictionary<string, string>())
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            return HttpClient.SendAsync(request);
        }
    }
}
