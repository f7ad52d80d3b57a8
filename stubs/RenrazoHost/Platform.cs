// Part of the phone stand-in (see Phone.cs): what the Android head's start activity hands to
// Xamarin.Forms and to the app: the main thread, the platform services, the system resources,
// and the DependencyService implementations that the platform registers.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Renrazo.DependencyServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RenrazoHost
{
    /// <summary>
    /// The UI thread: work posted to it runs when the phone runs its queue.
    /// </summary>
    public class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        public Thread Thread { get; } = Thread.CurrentThread;

        public override void Post(SendOrPostCallback d, object state) => _queue.Add(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread)
                d(state);
            else
                Post(d, state);
        }

        public bool RunOne(int timeoutMilliseconds)
        {
            if (!_queue.TryTake(out var work, timeoutMilliseconds))
                return false;
            work();
            return true;
        }
    }

    /// <summary>
    /// Counts the requests under way, so the phone knows when the screen has settled.
    /// </summary>
    public class HttpHandlerProvider : INativeHttpMessageHandlerProvider
    {
        public static int InFlight;

        public HttpMessageHandler Get() => new CountingHandler { InnerHandler = new HttpClientHandler() };

        /// <summary>
        /// Counts as well the requests that don't pass a handler from Get() (the app opens an
        /// attachment through HttpWebRequest), from the runtime's HTTP diagnostics.
        /// </summary>
        public static void CountAllRequests() =>
            DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                        {
                            if (e.Key == "System.Net.Http.Request")
                                Interlocked.Increment(ref InFlight);
                            else if (e.Key == "System.Net.Http.Response")
                                Interlocked.Decrement(ref InFlight);
                        }),
                        name => name == "System.Net.Http.Request" || name == "System.Net.Http.Response");
            }));

        class Observer<T> : IObserver<T>
        {
            readonly Action<T> _next;
            public Observer(Action<T> next) => _next = next;
            public void OnNext(T value) => _next(value);
            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }

        class CountingHandler : DelegatingHandler
        {
            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Interlocked.Increment(ref InFlight);
                try
                {
                    var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
                    await response.Content.LoadIntoBufferAsync().ConfigureAwait(false);
                    return response;
                }
                finally
                {
                    Interlocked.Decrement(ref InFlight);
                }
            }
        }
    }

    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo() => CultureInfo.CurrentUICulture;

        public void SetLocale(CultureInfo ci)
        {
            CultureInfo.CurrentCulture = ci;
            CultureInfo.CurrentUICulture = ci;
        }
    }

    public class SystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// Returns an empty dictionary, so the system styles that the Android platform's provider
        /// supplies under the Device.Styles keys, such as the title and body styles, are not
        /// defined here.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class PhoneDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// Fixed sizes of a 1080 by 1920 screen at scale 3, where the Android platform reads them
        /// from the display's metrics.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    class NoTicker : Ticker
    {
        /// <summary>
        /// Empty timer hooks: no timer sends frame signals, so ticker-driven animations get no
        /// frames here, unlike the Android ticker, which signals on each display frame.
        /// </summary>
        protected override void EnableTimer()
        {
        }

        protected override void DisableTimer()
        {
        }
    }

    public class PlatformServices : IPlatformServices
    {
        readonly MainThread _mainThread;

        public PlatformServices(MainThread mainThread)
        {
            _mainThread = mainThread;
        }

        public bool IsInvokeRequired => Thread.CurrentThread != _mainThread.Thread;
        public OSAppTheme RequestedTheme => Environment.GetEnvironmentVariable("RENRAZO_PHONE_THEME") == "dark" ? OSAppTheme.Dark : OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => _mainThread.Post(_ => action(), null);
        public Ticker CreateTicker() => new NoTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) =>
            size switch { NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Medium => 16, NamedSize.Large => 20, _ => 14 };
        public Color GetNamedColor(string name) => Color.Default;
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            await new HttpClient().GetStreamAsync(uri, cancellationToken);
        /// <summary>
        /// Throws NotSupportedException, where the Android platform returns the app's isolated
        /// storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => Console.WriteLine($"[browser] open {uri}");
        public void QuitApplication() => Environment.Exit(0);
        /// <summary>
        /// Returns the same 100 by 20 size for every view, where the Android renderers measure the
        /// native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _mainThread.Post(__ => { if (!callback()) timer.Dispose(); }, null), null, interval, interval);
        }

        public static void Init(MainThread mainThread)
        {
            Device.PlatformServices = new PlatformServices(mainThread);
            Device.Info = new PhoneDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<INativeHttpMessageHandlerProvider, HttpHandlerProvider>();
            DependencyService.Register<ILocalize, Localize>();
        }
    }
}
