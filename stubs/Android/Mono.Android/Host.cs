// Stand-in for the Android device: starts the launcher activity of the app's manifest in a fresh load context
// (as a new process would), and shows the visible page as text.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Android
{
    public static class Host
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static readonly MainThread mainThread = new MainThread();
        static Type launcherType;

        public static FormsAppCompatActivity Activity { get; private set; }
        public static Xamarin.Forms.Application Application => Activity.Application;

        public static FormsAppCompatActivity Start(bool tablet = false)
        {
            var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;
            var launcher = manifest.Descendants("activity").First(a =>
                a.Descendants("action").Any(e => (string)e.Attribute(android + "name") == "android.intent.action.MAIN") &&
                a.Descendants("category").Any(e => (string)e.Attribute(android + "name") == "android.intent.category.LAUNCHER"));
            var activityName = (string)launcher.Attribute(android + "name");
            launcherType ??= Directory.GetFiles(AppContext.BaseDirectory, "*.dll")
                .Select(AssemblyLoadContext.Default.LoadFromAssemblyPath)
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == typeof(Host).Assembly.GetName().Name))
                .SelectMany(a => a.GetTypes())
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.Name == activityName);
            // Each start loads the app afresh like a new process, but static state in this
            // assembly and Xamarin.Forms carries over between starts, unlike a real new process.
            var type = new AppLoadContext().LoadFromAssemblyPath(launcherType.Assembly.Location).GetType(launcherType.FullName);

            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify));
            Device.Idiom = tablet ? TargetIdiom.Tablet : TargetIdiom.Phone;
            AlertDialog.Showing = null;
            Run(() =>
            {
                Activity = (FormsAppCompatActivity)Activator.CreateInstance(type);
                Activity.PackageName = (string)manifest.Attribute("package");
                Activity.PackageManager = new PackageManager(new PackageInfo { PackageName = Activity.PackageName, VersionName = (string)manifest.Attribute(android + "versionName") });
                // Only OnCreate is called here; Android goes on to call onStart and onResume.
                Activity.OnCreate(null);
            });
            return Activity;
        }

        // Back goes to the dialog on the screen, if any, else to the activity.
        public static void Back() => Run(() =>
        {
            if (AlertDialog.Showing != null)
                AlertDialog.Showing.Cancel();
            else
                Activity.OnBackPressed();
        });

        // Runs a user's action on the app's main thread and waits for it; an exception the app left there comes out here.
        public static void Run(Action action) => mainThread.Send(_ => action(), null);

        public static T Run<T>(Func<T> function)
        {
            var result = default(T);
            Run(() => { result = function(); });
            return result;
        }

        // The page on the screen: the top modal page, else the main page, down through its containers.
        public static Page VisiblePage => Run(() =>
        {
            var page = Application.ModalStack.LastOrDefault() ?? Application.MainPage;
            while (true)
            {
                switch (page)
                {
                    case MasterDetailPage m: page = m.IsPresented ? m.Master : m.Detail; break;
                    case NavigationPage n: page = n.CurrentPage; break;
                    case TabbedPage t: page = t.CurrentPage; break;
                    case CarouselPage c: page = c.CurrentPage; break;
                    default: return page;
                }
            }
        });

        // The screen as text: page titles and toolbar items, then the texts of labels, buttons, cells and list rows.
        public static string Screen() => Run(() => Describe(Application.ModalStack.LastOrDefault() ?? Application.MainPage));

        public static string Describe(Element element)
        {
            var text = new StringBuilder();
            Write(element, text);
            return text.ToString();
        }

        static void Write(Element element, StringBuilder text)
        {
            switch (element)
            {
                case MasterDetailPage m:
                    Write(m.IsPresented ? m.Master : m.Detail, text);
                    return;
                case NavigationPage n:
                    Write(n.CurrentPage, text);
                    return;
                case TabbedPage t:
                    text.AppendLine(t.Title).AppendLine(string.Join(" | ", t.Children.Select(c => c == t.CurrentPage ? $"[{c.Title}]" : c.Title)));
                    Write(t.CurrentPage, text);
                    return;
                case CarouselPage c:
                    text.AppendLine($"{c.Children.IndexOf(c.CurrentPage) + 1}/{c.Children.Count}");
                    Write(c.CurrentPage, text);
                    return;
                case Page p:
                    if (p.Title != null)
                        text.AppendLine(p.Title);
                    if (p.ToolbarItems.Count > 0)
                        text.AppendLine(string.Join(" ", p.ToolbarItems.Select(i => $"[{i.Text}]")));
                    break;
                case MenuItem _:
                    return;
                case Label l:
                    text.AppendLine(l.Text);
                    break;
                case Button b:
                    text.AppendLine($"[{b.Text}]");
                    break;
                case Entry e:
                    text.AppendLine(string.IsNullOrEmpty(e.Text) ? e.Placeholder : e.Text);
                    break;
                case Picker p:
                    text.AppendLine(p.SelectedIndex < 0 ? "" : p.Items[p.SelectedIndex]);
                    break;
                case TextCell c:
                    text.AppendLine(string.IsNullOrEmpty(c.Detail) ? c.Text : $"{c.Text}: {c.Detail}");
                    break;
                case SwitchCell s:
                    text.AppendLine($"{s.Text}: {(s.On ? "开" : "关")}");
                    break;
                case TableSectionBase<Cell> s:
                    text.AppendLine($"# {s.Title}");
                    break;
                case ListView list:
                    foreach (var item in list.ItemsSource ?? Array.Empty<object>())
                    {
                        if (!list.IsGroupingEnabled)
                        {
                            Write(list.CellFor(item), text);
                            continue;
                        }
                        var header = new TextCell { BindingContext = item };
                        header.SetBinding(TextCell.TextProperty, list.GroupDisplayBinding);
                        text.AppendLine($"# {header.Text}");
                        foreach (var groupItem in (IEnumerable)item)
                            Write(list.CellFor(groupItem), text);
                    }
                    return;
            }
            foreach (var child in element.LogicalChildren)
                Write(child, text);
        }

        // Android's main thread: the app's code and the continuations of its awaits run there, one at a time.
        sealed class MainThread : SynchronizationContext
        {
            readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
            ExceptionDispatchInfo crash;

            public MainThread()
            {
                new Thread(() =>
                {
                    SetSynchronizationContext(this);
                    foreach (var action in queue.GetConsumingEnumerable())
                    {
                        try
                        {
                            action();
                        }
                        catch (Exception e)
                        {
                            crash = ExceptionDispatchInfo.Capture(e);
                        }
                    }
                }) { IsBackground = true, Name = "main" }.Start();
            }

            public override void Post(SendOrPostCallback callback, object state) => queue.Add(() => callback(state));

            public override void Send(SendOrPostCallback callback, object state)
            {
                if (Current == this)
                {
                    callback(state);
                    return;
                }
                using (var done = new ManualResetEventSlim())
                {
                    Post(_ =>
                    {
                        try
                        {
                            callback(state);
                        }
                        finally
                        {
                            done.Set();
                        }
                    }, null);
                    done.Wait();
                }
                // An exception from any queued action, not only this one, is thrown at the next
                // Send; on Android an uncaught exception on the main thread ends the process.
                Interlocked.Exchange(ref crash, null)?.Throw();
            }
        }

        // Loads the app's own assemblies afresh; the platform (this assembly and Xamarin.Forms) is shared.
        sealed class AppLoadContext : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name)
            {
                var path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
                var shared = name.Name == typeof(Host).Assembly.GetName().Name || name.Name == typeof(Element).Assembly.GetName().Name;
                return File.Exists(path) && !shared ? LoadFromAssemblyPath(path) : null;
            }
        }
    }
}
