// Stand-in for Microsoft.AppCenter and Microsoft.AppCenter.Crashes (not served by the
// registry): the crash-reporting service. Nothing is sent anywhere; a tracked error is written
// to standard error with its properties, once Start has been called.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        internal static bool Started { get; private set; }

        public static void Start(string appSecret, params Type[] services)
        {
            Started = true;
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            if (!AppCenter.Started)
                return;
            var details = properties == null ? "" : string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"));
            Console.Error.WriteLine($"[crashes] {exception.GetType().Name}: {exception.Message} ({details})");
        }
    }
}
