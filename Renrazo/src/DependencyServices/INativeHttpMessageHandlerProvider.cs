/*
 * Returns an HttpMessageHandler from the implementing type, on which an HttpClient can be built.
 */
using System.Net.Http;

namespace Renrazo.DependencyServices
{
	public interface INativeHttpMessageHandlerProvider
	{
		HttpMessageHandler Get();
	}
}
