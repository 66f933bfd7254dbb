// Stand-in for Xamarin.Forms.Platform.Android's Forms.Init and the platform services it installs.
using System;
using Xamarin.Essentials;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Android's Forms.Init works from any activity and its saved bundle; this one ignores the
        /// bundle, throws unless the calling thread has a MainLoop, and fixes the idiom to Phone
        /// and the flow direction to left-to-right instead of reading the device's screen and
        /// configuration.
        /// </summary>
        public static void Init(Context activity, Bundle bundle)
        {
            MainLoop loop = MainLoop.Instance ?? throw new InvalidOperationException("Forms.Init must run on the main thread.");
            Ticker.SetDefault(null);
            Device.PlatformServices = new AndroidPlatformServices(loop);
            Device.Info = new AndroidDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
            DependencyService.Register<IDeserializer, Deserializer>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }

    class AndroidPlatformServices : IPlatformServices
    {
        readonly MainLoop loop;

        public AndroidPlatformServices(MainLoop loop)
        {
            this.loop = loop;
        }

        public bool IsInvokeRequired => !loop.IsMainThread;

        /// <summary>
        /// Always Light here; on Android it follows the system's night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => loop.Post(_ => action(), null);

        public Ticker CreateTicker() => new LoopTicker(loop);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        public string GetMD5Hash(string input) => GetHash(input);

        // Android's sizes in sp.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var client = new HttpClient())
            {
                HttpResponseMessage response = await client.GetAsync(uri, cancellationToken);
                if (!response.IsSuccessStatusCode)
                    return null;
                return new MemoryStream(await response.Content.ReadAsByteArrayAsync(cancellationToken));
            }
        }

        /// <summary>
        /// On Android this returns the app's isolated storage; here every call throws.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            throw new NotSupportedException("The stand-in phone has no isolated storage.");
        }

        /// <summary>
        /// On Android this starts an activity to view the URI; here it only writes a line to the
        /// console.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("[phone] open " + uri.OriginalString);

        public void StartTimer(TimeSpan interval, Func<bool> callback) => loop.StartTimer(interval, callback);

        public void QuitApplication()
        {
        }

        // Nothing is measured on the stand-in screen.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
    }

    // A phone screen of 1080x2340 pixels at 2.75 pixels per unit.
    class AndroidDeviceInfo : Internals.DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 2340);

        public override Size ScaledScreenSize => new Size(1080 / ScalingFactor, 2340 / ScalingFactor);

        public override double ScalingFactor => 2.75;
    }

    // Animation frames: every 16 ms on the main loop while animations run.
    class LoopTicker : Ticker
    {
        readonly MainLoop loop;
        bool enabled;

        public LoopTicker(MainLoop loop)
        {
            this.loop = loop;
        }

        protected override void EnableTimer()
        {
            if (enabled)
                return;
            enabled = true;
            loop.StartTimer(TimeSpan.FromMilliseconds(16), () =>
            {
                if (enabled)
                    SendSignals();
                return enabled;
            });
        }

        protected override void DisableTimer()
        {
            enabled = false;
        }
    }

    // The device styles (Device.Styles) the platform supplies.
    class ResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var dictionary = new ResourceDictionary();
            dictionary[Device.Styles.TitleStyleKey] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = 22.0 } } };
            dictionary[Device.Styles.SubtitleStyleKey] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = 16.0 } } };
            dictionary[Device.Styles.BodyStyleKey] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = 14.0 } } };
            dictionary[Device.Styles.CaptionStyleKey] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = 12.0 } } };
            dictionary[Device.Styles.ListItemTextStyleKey] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = 16.0 } } };
            dictionary[Device.Styles.ListItemDetailTextStyleKey] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = 14.0 } } };
            return dictionary;
        }
    }

    // Application.Properties: kept as a DataContract binary XML file, PropertyStore.forms, in the phone's folder, as Android keeps it in the app's storage.
    class Deserializer : IDeserializer
    {
        static string File => Path.Combine(PhoneFolder.Path, "PropertyStore.forms");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            return Task.Run(() =>
            {
                if (!System.IO.File.Exists(File))
                    return null;
                using (FileStream stream = System.IO.File.OpenRead(File))
                using (XmlDictionaryReader reader = XmlDictionaryReader.CreateBinaryReader(stream, XmlDictionaryReaderQuotas.Max))
                {
                    if (stream.Length == 0)
                        return null;
                    try
                    {
                        return (IDictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(reader);
                    }
                    catch (Exception e)
                    {
                        Log.Warning("Xamarin.Forms PropertyStore", $"Exception while reading Application properties: {e}");
                        return null;
                    }
                }
            });
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            properties = new Dictionary<string, object>(properties);
            return Task.Run(() =>
            {
                Directory.CreateDirectory(PhoneFolder.Path);
                bool success = false;
                using (FileStream stream = System.IO.File.Create(File + ".tmp"))
                using (XmlDictionaryWriter writer = XmlDictionaryWriter.CreateBinaryWriter(stream))
                {
                    try
                    {
                        new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(writer, properties);
                        writer.Flush();
                        success = true;
                    }
                    catch (Exception e)
                    {
                        Log.Warning("Xamarin.Forms PropertyStore", $"Exception while writing Application properties: {e}");
                    }
                }
                if (success)
                    System.IO.File.Move(File + ".tmp", File, true);
                else
                    System.IO.File.Delete(File + ".tmp");
            });
        }
    }
}
