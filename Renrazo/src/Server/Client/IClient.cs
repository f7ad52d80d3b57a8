using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Renrazo.Entities;

namespace Renrazo.Server.Client
{
	/// <summary>
	/// Use is two-step: a PrepareRequest overload stores method, url, headers and body, then the
	/// argument-free SendRequest sends them. SendRequest therefore relies on whatever was prepared
	/// last. The four overloads differ only in how the body is given: a string, a dictionary, a
	/// list, or no body at all.
	/// </summary>
	public interface IClient
	{
		/// <summary>
		/// Prepare request to send
		/// </summary>
		/// <param name="body">Body of request</param>
		///	<param name="method">Client method</param>
		/// <param name="headers">Custom Header parameters</param>
		///	<param name="resourcePath">Url Resource service</param>
		void PrepareRequest(HttpMethod method, string resourcePath, Dictionary<string, string> headers, string body);

		/// <summary>
		/// Prepare request to send
		/// </summary>
		///	<param name="method">Client method</param>
		/// <param name="headers">Custom Header parameters</param>
		///	<param name="resourcePath">Url Resource service</param>
		void PrepareRequest(HttpMethod method, string resourcePath, Dictionary<string, string> headers);

		/// <summary>
		/// Prepare request to send
		/// </summary>
		/// <param name="body">Body of request as Dictionary</param>
		///	<param name="method">Client method</param>
		/// <param name="headers">Custom Header parameters</param>
		///	<param name="resourcePath">Url Resource service</param>
		void PrepareRequest(HttpMethod method, string resourcePath, Dictionary<string, string> headers, Dictionary<string, string> body);

		/// <summary>
		/// Prepare request to send
		/// </summary>
		/// <param name="body">Body of request as List</param>
		///	<param name="method">Client method</param>
		/// <param name="headers">Custom Header parameters</param>
		///	<param name="resourcePath">Url Resource service</param>
		void PrepareRequest(HttpMethod method, string resourcePath, Dictionary<string, string> headers, List<object> body);

		/// <summary>
		/// Start the request operation
		/// </summary>
		Task<HttpResponseMessage> SendRequest();

		/// <summary>
		/// Start Post file MultipartFormData
		/// </summary>
		Task<HttpResponseMessage> PostMultipartFormDataRequest(string fileName, byte[] file);

		/// <summary>
		/// Takes method, url, headers and files in one call, unlike the two-argument overload,
		/// which has no url and so depends on a prepared request.
		/// </summary>
		Task<HttpResponseMessage> PostMultipartFormDataRequest(HttpMethod method, string urlResource, Dictionary<string, string> headerParams, Dictionary<string, string> payload, List<AttachmentEntity> files);
	}
}
