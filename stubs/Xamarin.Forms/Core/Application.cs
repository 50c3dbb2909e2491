// Stand-in for Xamarin.Forms: the application, Device, DependencyService, resources and platform configuration.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Application : Element
    {
        const string PropertiesFileName = "ApplicationProperties.xml";
        static readonly DataContractSerializer propertiesSerializer = new DataContractSerializer(typeof(Dictionary<string, object>));
        readonly List<Page> modalStack = new List<Page>();
        readonly List<Alert> alerts = new List<Alert>();
        Page mainPage;

        public Application()
        {
            Current = this;
            Properties = new Dictionary<string, object>();
            if (File.Exists(PropertiesPath))
            {
                using (var stream = File.OpenRead(PropertiesPath))
                    Properties = (IDictionary<string, object>)propertiesSerializer.ReadObject(stream);
            }
        }

        public static Application Current { get; set; }

        static string PropertiesPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), PropertiesFileName);

        public Page MainPage
        {
            get => mainPage;
            set
            {
                Adopt(ref mainPage, value);
                value.SendAppearing();
            }
        }

        public IDictionary<string, object> Properties { get; }

        // Host hooks: the modal pages, top last, and the alerts waiting for an answer.
        public IReadOnlyList<Page> ModalStack => modalStack;

        public IReadOnlyList<Alert> Alerts
        {
            get
            {
                lock (alerts)
                    return alerts.ToArray();
            }
        }

        /// <summary>
        /// Writes the file synchronously and then returns an already completed task, whereas
        /// Xamarin.Forms saves the properties asynchronously.
        /// </summary>
        public Task SavePropertiesAsync()
        {
            using (var stream = File.Create(PropertiesPath))
                propertiesSerializer.WriteObject(stream, new Dictionary<string, object>(Properties));
            return Task.CompletedTask;
        }

        public IPlatformElementConfiguration<T, Application> On<T>() where T : IConfigPlatform =>
            new PlatformElementConfiguration<T, Application>(this);

        internal void SendStart() => OnStart();

        internal void SendSleep()
        {
            OnSleep();
            SavePropertiesAsync();
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnSleep()
        {
        }

        /// <summary>
        /// Nothing in this stub calls OnResume, while Xamarin.Forms calls it when the application
        /// comes back to the foreground.
        /// </summary>
        protected virtual void OnResume()
        {
        }

        internal Task PushModal(Page page)
        {
            modalStack.Add(page);
            page.Parent = this;
            page.SendAppearing();
            return Task.CompletedTask;
        }

        internal Task<Page> PopModal()
        {
            var page = modalStack[modalStack.Count - 1];
            modalStack.Remove(page);
            page.Parent = null;
            (modalStack.LastOrDefault() ?? MainPage).SendAppearing();
            return Task.FromResult(page);
        }

        internal Task<string> ShowAlert(Alert alert)
        {
            lock (alerts)
                alerts.Add(alert);
            return alert.Task;
        }

        internal void CloseAlert(Alert alert)
        {
            lock (alerts)
                alerts.Remove(alert);
        }
    }

    public class DeviceInfo
    {
        public Size ScaledScreenSize { get; internal set; }
    }

    public static class Device
    {
        public const string iOS = "iOS", Android = "Android", UWP = "UWP", macOS = "macOS";

        public static string RuntimePlatform { get; internal set; }
        public static TargetIdiom Idiom { get; internal set; } = TargetIdiom.Phone;
        public static DeviceInfo Info { get; } = new DeviceInfo();

        // Calls back on the thread that started the timer, after each interval, until the callback returns false.
        public static async void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            do
                await Task.Delay(interval);
            while (callback());
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType)
        {
            Implementor = implementorType;
        }

        public Type Implementor { get; }
    }

    public static class DependencyService
    {
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static T Get<T>() where T : class
        {
            // This stub finds only implementors named by assembly-level Dependency attributes.
            // Xamarin.Forms also takes types given to DependencyService.Register, which is not
            // offered here.
            var implementor = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => a.GetCustomAttributes<DependencyAttribute>())
                .Select(d => d.Implementor)
                .FirstOrDefault(typeof(T).IsAssignableFrom);
            if (implementor == null)
                return null;
            lock (instances)
            {
                if (!instances.TryGetValue(implementor, out var instance))
                    instances[implementor] = instance = Activator.CreateInstance(implementor);
                return (T)instance;
            }
        }
    }

    public class ResourceDictionary : Dictionary<string, object>
    {
        // An implicit style, kept under the name of its target type.
        public void Add(Style style) => this[style.TargetType.FullName] = style;
    }

    [ContentProperty(nameof(Setters))]
    public sealed class Style
    {
        public Type TargetType { get; set; }
        /// <summary>
        /// This value is only held. Nothing in this stub resolves the base style, while
        /// Xamarin.Forms makes the style inherit the setters of the style under this key.
        /// </summary>
        public string BaseResourceKey { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    [ContentProperty(nameof(Value))]
    public sealed class Setter
    {
        public string Property { get; set; }
        public object Value { get; set; }
    }

    public interface IConfigPlatform
    {
    }

    public interface IPlatformElementConfiguration<out TPlatform, out TElement> where TPlatform : IConfigPlatform where TElement : Element
    {
        TElement Element { get; }
    }

    sealed class PlatformElementConfiguration<TPlatform, TElement> : IPlatformElementConfiguration<TPlatform, TElement>
        where TPlatform : IConfigPlatform where TElement : Element
    {
        public PlatformElementConfiguration(TElement element)
        {
            Element = element;
        }

        public TElement Element { get; }
    }
}

namespace Xamarin.Forms.Internals
{
    public delegate Task<string> EvaluateJavaScriptDelegate(string script);
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class Android : IConfigPlatform
    {
    }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    using FormsApplication = Xamarin.Forms.Application;

    public enum WindowSoftInputModeAdjust
    {
        Pan, Resize, Unspecified
    }

    public static class Application
    {
        public static readonly BindableProperty WindowSoftInputModeAdjustProperty =
            BindableProperty.CreateAttached("WindowSoftInputModeAdjust", typeof(WindowSoftInputModeAdjust), typeof(FormsApplication), WindowSoftInputModeAdjust.Pan);

        public static IPlatformElementConfiguration<Android, FormsApplication> UseWindowSoftInputModeAdjust(
            this IPlatformElementConfiguration<Android, FormsApplication> config, WindowSoftInputModeAdjust value)
        {
            config.Element.SetValue(WindowSoftInputModeAdjustProperty, value);
            return config;
        }
    }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    public static class Page
    {
        public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.CreateAttached("UseSafeArea", typeof(bool), typeof(Page), false);
    }
}
