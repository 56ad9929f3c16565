// Stand-in for the Xamarin.Forms platform (no platform runs on this machine): the platform
// services Xamarin.Forms asks for, with one main thread whose queued work runs when it is pumped.
// The program (Program.cs) and the tests share it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CyraNia.Host
{
    public sealed class HeadlessPlatform : IPlatformServices, IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        readonly Queue<Action> queue = new Queue<Action>();
        readonly AutoResetEvent queued = new AutoResetEvent(false);
        readonly int mainThread = Environment.CurrentManagedThreadId;
        readonly SynchronizationContext previousContext = SynchronizationContext.Current;
        readonly TextWriter previousOut = Console.Out;
        readonly StringWriter output = new StringWriter();
        readonly SynchronizationContext context;
        int pendingOperations;
        bool disposed;

        public HeadlessPlatform()
        {
            Device.PlatformServices = this;
            Device.Info = new PhoneDisplay();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            Registrar.ExtraAssemblies = new[] { typeof(App).Assembly };
            SynchronizationContext.SetSynchronizationContext(context = new MainThreadContext(this));
            Console.SetOut(new TeeWriter(previousOut, output));
            // Every alert is printed and answered false at once, as if dismissed, whereas a device
            // platform shows a dialog and completes the alert only when the user picks a button.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine($"ALERT {alert.Title}: {alert.Message}");
                alert.SetResult(false);
            });
        }

        /// <summary>Everything written to the console since this platform started.</summary>
        public string Output => output.ToString();

        public void Post(Action action)
        {
            lock (queue)
                queue.Enqueue(action);
            queued.Set();
        }

        /// <summary>
        /// Runs queued main-thread work until none is left and no async work of the app is pending,
        /// for at most the given time.
        /// </summary>
        public void Settle(double maxSeconds = 5) => Pump(TimeSpan.FromSeconds(maxSeconds), untilIdle: true);

        /// <summary>Lets the given time pass on the main thread: timers fire, work runs.</summary>
        public void Wait(double seconds) => Pump(TimeSpan.FromSeconds(seconds), untilIdle: false);

        void Pump(TimeSpan time, bool untilIdle)
        {
            var end = DateTime.UtcNow + time;
            // Work started here continues here, whatever context the caller (a test runner) set.
            SynchronizationContext.SetSynchronizationContext(context);
            while (DateTime.UtcNow < end)
            {
                EnableShownPages();
                Action action = null;
                lock (queue)
                    if (queue.Count > 0)
                        action = queue.Dequeue();
                if (action != null)
                {
                    try { action(); }
                    catch (Exception e) { Console.WriteLine($"ERROR {e.GetType().Name}: {e.Message}"); }
                    continue;
                }
                if (untilIdle && Volatile.Read(ref pendingOperations) == 0)
                    return;
                var left = end - DateTime.UtcNow;
                queued.WaitOne(left < TimeSpan.Zero ? TimeSpan.Zero : left < TimeSpan.FromMilliseconds(50) ? left : TimeSpan.FromMilliseconds(50));
            }
        }

        // Alerts reach the platform only from pages that a platform shows.
        static void EnableShownPages()
        {
            if (Application.Current?.MainPage is Page main)
            {
                var navigation = main.Navigation;
                foreach (var page in new[] { main }.Concat(navigation.NavigationStack).Concat(navigation.ModalStack))
                    if (page != null)
                        page.IsPlatformEnabled = true;
            }
        }

        public void Dispose()
        {
            disposed = true;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            SynchronizationContext.SetSynchronizationContext(previousContext);
            Console.SetOut(previousOut);
        }

        public bool IsInvokeRequired => Environment.CurrentManagedThreadId != mainThread;
        /// <summary>
        /// This is always Light, whereas a device platform reports the phone's current theme.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => "Headless";
        public void BeginInvokeOnMainThread(Action action) => Post(action);
        public Ticker CreateTicker() => new SignalTicker(this);
        public System.Reflection.Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => CyraNia.Helpers.MD5.GetMd5String(input);
        public string GetMD5Hash(string input) => GetHash(input);
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage();
        /// <summary>
        /// The URI is only printed, whereas a device platform hands it to the system to open.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine($"OPEN {uri.AbsoluteUri}");
        public void QuitApplication() => Console.WriteLine("QUIT");
        /// <summary>
        /// Every view measures 0 by 0 here, whereas a device platform measures the native control,
        /// so layouts that rely on native sizes come out differently.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

        /// <summary>
        /// These are fixed values for every element type, and useOldSizes is ignored, whereas the
        /// device platforms take it into account.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                default: return 14;
            }
        }

        // Runs on real time: each tick is queued on the main thread; the timer stops when the
        // callback returns false or the platform is gone.
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                if (!disposed && callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        sealed class MainThreadContext : SynchronizationContext
        {
            readonly HeadlessPlatform platform;
            public MainThreadContext(HeadlessPlatform platform) => this.platform = platform;
            public override void Post(SendOrPostCallback d, object state) => platform.Post(() => d(state));
            public override void OperationStarted() => Interlocked.Increment(ref platform.pendingOperations);
            public override void OperationCompleted() => Interlocked.Decrement(ref platform.pendingOperations);
            public override SynchronizationContext CreateCopy() => this;
        }

        // Animations advance every 16 ms of real time, on the main thread.
        sealed class SignalTicker : Ticker
        {
            readonly HeadlessPlatform platform;
            Timer timer;
            public SignalTicker(HeadlessPlatform platform) => this.platform = platform;
            protected override void EnableTimer() => timer = new Timer(_ => platform.Post(() => SendSignals(16)), null, 16, 16);
            protected override void DisableTimer() => timer?.Dispose();
        }

        sealed class PhoneDisplay : DeviceInfo
        {
            /// <summary>
            /// The screen is a fixed 360 by 640 at scale 3 whatever machine runs this, whereas a
            /// device reports its own screen.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        // The image cache's storage: a folder in the app's data folder.
        sealed class FolderStorage : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "cache", path);
            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult((DateTimeOffset)File.GetLastWriteTimeUtc(Full(path)));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        sealed class SystemResources : ISystemResourcesProvider
        {
            /// <summary>
            /// The dictionary is empty, so system style keys such as Device.Styles.BodyStyleKey
            /// resolve to nothing here, whereas device platforms fill them with system styles.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        sealed class TeeWriter : TextWriter
        {
            readonly TextWriter first, second;
            public TeeWriter(TextWriter first, TextWriter second) { this.first = first; this.second = second; }
            public override System.Text.Encoding Encoding => first.Encoding;
            public override void Write(char value) { first.Write(value); lock (second) second.Write(value); }
            public override void Write(string value) { first.Write(value); lock (second) second.Write(value); }
            public override void WriteLine(string value) { first.WriteLine(value); lock (second) second.WriteLine(value); }
        }
    }
}
