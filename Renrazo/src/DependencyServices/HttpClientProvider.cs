/*
 * Builds a new HttpClient on every call, around the message handler that the
 * INativeHttpMessageHandlerProvider registered in DependencyService supplies.
 */
using System.Net.Http;
using Xamarin.Forms;

namespace Renrazo.DependencyServices
{
    public class HttpClientProvider
    {
        public HttpClient Get()
        {
            var handler = DependencyService.Get<INativeHttpMessageHandlerProvider>().Get();
            HttpClient httpClient = new HttpClient(handler);

            return httpClient;
        }
    }
}
