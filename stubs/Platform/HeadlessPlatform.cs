// Stand-in for the Xamarin.Forms platform: Device.PlatformServices on the main loop, the system
// resources and an in-memory store for Application.Properties. It draws nothing; alerts, action
// sheets and opened addresses are handed to whoever listens (the start program or a test).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SelteTec.Platform {
    public class HeadlessPlatform : IPlatformServices {
        public MainLoop Loop { get; } = new MainLoop();

        /// <summary>Addresses given to Device.OpenUri, in order.</summary>
        public List<Uri> OpenedUris { get; } = new List<Uri>();
        public event Action<Uri> UriOpened;

        /// <summary>The alert or action sheet that waits for an answer, if any.</summary>
        public AlertArguments OpenAlert { get; private set; }
        public ActionSheetArguments OpenActionSheet { get; private set; }
        public event Action AlertShown;

        public static HeadlessPlatform Install() {
            var platform = new HeadlessPlatform();
            Device.PlatformServices = platform;
            Device.SetIdiom(TargetIdiom.Phone);
            Device.Info = new PhoneScreen();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IDeserializer, MemoryDeserializer>();
            // Alerts and action sheets are not shown. Each is kept in OpenAlert or
            // OpenActionSheet, and its awaited result stays pending until Answer is called, where
            // a phone would show a dialog.
            MessagingCenter.Subscribe<Page, AlertArguments>(platform, Page.AlertSignalName, (page, args) => {
                platform.OpenAlert = args;
                platform.AlertShown?.Invoke();
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(platform, Page.ActionSheetSignalName, (page, args) => {
                platform.OpenActionSheet = args;
                platform.AlertShown?.Invoke();
            });
            return platform;
        }

        /// <summary>Answers the open alert or action sheet with the text of one of its buttons.</summary>
        public bool Answer(string button) {
            if (OpenAlert != null) {
                var alert = OpenAlert;
                bool accept = string.Equals(button, alert.Accept, StringComparison.OrdinalIgnoreCase);
                if (!accept && !string.Equals(button, alert.Cancel, StringComparison.OrdinalIgnoreCase)) return false;
                OpenAlert = null;
                alert.SetResult(accept);
                return true;
            }
            if (OpenActionSheet != null) {
                var sheet = OpenActionSheet;
                OpenActionSheet = null;
                sheet.SetResult(button);
                return true;
            }
            return false;
        }

        public bool IsInvokeRequired => !Loop.IsLoopThread;

        /// <summary>
        /// Platform, theme, named sizes and named colors are fixed here, and GetNativeSize gives
        /// every view a height of 20, where Android reports its own values and measures each view.
        /// </summary>
        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Loop.Post(_ => action(), null);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => Loop.StartTimer(interval, callback);

        public Ticker CreateTicker() => new LoopTicker(Loop);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) {
            using (var md5 = MD5.Create()) {
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "");
            }
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) {
            switch (size) {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// No download is made, since every address gives an empty stream, and isolated storage
        /// throws NotSupportedException; Android fetches the address and gives a store.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(new MemoryStream());

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) {
            OpenedUris.Add(uri);
            UriOpened?.Invoke(uri);
        }

        public void QuitApplication() {
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) {
            return new SizeRequest(new Size(Math.Min(widthConstraint, 320), 20));
        }

        class LoopTicker : Ticker {
            readonly MainLoop loop;
            readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            bool enabled;
            int generation;

            public LoopTicker(MainLoop loop) {
                this.loop = loop;
            }

            protected override void EnableTimer() {
                enabled = true;
                int current = ++generation;
                // Ticks come from a 16 ms loop timer, so animations advance only while the loop is
                // running.
                loop.StartTimer(TimeSpan.FromMilliseconds(16), () => {
                    if (!enabled || current != generation) return false;
                    SendSignals((int)clock.ElapsedMilliseconds);
                    return true;
                });
            }

            protected override void DisableTimer() {
                enabled = false;
            }
        }
    }

    /// <summary>The phone-sized screen that the host lays pages out on.</summary>
    public class PhoneScreen : DeviceInfo {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    public class SystemResources : ISystemResourcesProvider {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    public class MemoryDeserializer : IDeserializer {
        static IDictionary<string, object> stored = new Dictionary<string, object>();

        public Task<IDictionary<string, object>> DeserializePropertiesAsync() {
            return Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>(stored));
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties) {
            stored = new Dictionary<string, object>(properties);
            return Task.CompletedTask;
        }
    }
}
