// Stands in for Xamarin.Forms.Platform.Android's platform services: what Forms asks of the
// platform (main thread, timers, named sizes, hashes, device info, system resources).
// There is no UI thread: BeginInvokeOnMainThread runs the action at once on the calling thread.
namespace Xamarin.Forms.Platform.Android
{
    using System;
    using System.IO;
    using System.Net.Http;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using Xamarin.Forms.Internals;

    internal sealed class PlatformServices : IPlatformServices
    {
        private static readonly HttpClient Http = new HttpClient();

        public bool IsInvokeRequired
        {
            get { return false; }
        }

        public OSAppTheme RequestedTheme
        {
            // Always Light here; Xamarin.Forms on Android gives Dark when the system's night mode
            // is on.
            get { return OSAppTheme.Light; }
        }

        public string RuntimePlatform
        {
            get { return Device.Android; }
        }

        public void BeginInvokeOnMainThread(Action action)
        {
            action();
        }

        public Ticker CreateTicker()
        {
            return new HostTicker();
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: case NamedSize.Body: case NamedSize.Subtitle: return 16;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Header: return 96;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return Http.GetStreamAsync(uri, cancellationToken);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new AppStore();
        }

        public void OpenUriAction(Uri uri)
        {
            Stubs.Host.OpenedUris.Add(uri);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            // The callback runs on a thread-pool thread after each interval until it returns
            // false; Xamarin.Forms on Android posts it to the main thread's looper instead.
            Task.Run(async () =>
            {
                do
                {
                    await Task.Delay(interval);
                }
                while (callback());
            });
        }

        public void QuitApplication()
        {
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // No native view is measured: the width is the constraint capped at 100 and the height
            // is always 20, so a 360 constraint gives 100 x 20 and a 60 constraint gives 60 x 20;
            // Android measures the control's real content.
            return new SizeRequest(new Size(Math.Min(widthConstraint, 100), 20));
        }
    }

    /// <summary>The app's store (Forms keeps its image cache there): the app's files folder.</summary>
    internal sealed class AppStore : IIsolatedStorageFile
    {
        private static string Full(string path)
        {
            return Path.Combine(Stubs.AppFolder.Path, path);
        }

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path)
        {
            return Task.FromResult(Directory.Exists(Full(path)));
        }

        public Task<bool> GetFileExistsAsync(string path)
        {
            return Task.FromResult(File.Exists(Full(path)));
        }

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
        {
            return Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Full(path))));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
        {
            return Task.FromResult<Stream>(File.Open(Full(path), mode, access));
        }

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
        }
    }

    internal sealed class HostTicker : Ticker
    {
        private Timer _timer;

        protected override void EnableTimer()
        {
            _timer = new Timer(_ => SendSignals(-1), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    /// <summary>A 1080 x 1920 pixel phone at scale 3.</summary>
    internal sealed class HostDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize
        {
            get { return new Size(1080, 1920); }
        }

        public override Size ScaledScreenSize
        {
            get { return new Size(360, 640); }
        }

        public override double ScalingFactor
        {
            get { return 3; }
        }
    }

    internal sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }
}
