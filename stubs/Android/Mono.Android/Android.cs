// Stand-in for the Android API (Mono.Android): the members that the app's Android head calls.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
    }
}

namespace Android.OS
{
    public sealed class Bundle
    {
    }
}

namespace Android.Util
{
    public sealed class DisplayMetrics
    {
        /// <summary>
        /// Fixed at 1 in this stub; a real device reports its own screen density, often 2 or more.
        /// </summary>
        public float Density { get; } = 1;
    }
}

namespace Android.Content.Res
{
    public sealed class Resources
    {
        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics();
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80, ScreenSize = 0x400
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1
    }

    public sealed class PackageInfo
    {
        public string PackageName { get; internal set; }
        public string VersionName { get; internal set; }
    }

    public sealed class PackageManager
    {
        readonly PackageInfo installed;

        internal PackageManager(PackageInfo installed)
        {
            this.installed = installed;
        }

        /// <summary>
        /// An unknown package name throws ArgumentException here; Android throws
        /// PackageManager.NameNotFoundException.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) =>
            packageName == installed.PackageName ? installed : throw new ArgumentException("Package not found: " + packageName);
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string InputMethodService = "input_method";

        public string PackageName { get; internal set; }
        public PackageManager PackageManager { get; internal set; }
        public Res.Resources Resources { get; } = new Res.Resources();

        /// <summary>
        /// Every other service name gives null in this stub, whereas Android returns managers for
        /// many services. Each call also returns a new manager.
        /// </summary>
        public object GetSystemService(string name) =>
            name == InputMethodService ? new Views.InputMethods.InputMethodManager() : null;
    }

    public sealed class DialogClickEventArgs : EventArgs
    {
    }
}

namespace Android.Views
{
    public class View
    {
        public View(Context context)
        {
        }

        public object WindowToken { get; } = new object();

        /// <summary>
        /// Always true here; Android returns false when the view cannot take focus.
        /// </summary>
        public bool RequestFocus() => true;

        /// <summary>
        /// The padding is ignored here; an Android view stores it and lays out with it.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
        }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum ShowFlags
    {
        Implicit = 1, Forced = 2
    }

    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0, ImplicitOnly = 1, NotAlways = 2
    }

    // The soft keyboard: nothing is shown.
    public sealed class InputMethodManager
    {
        public bool ShowSoftInput(View view, ShowFlags flags) => true;

        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags)
        {
        }

        public bool HideSoftInputFromWindow(object windowToken, HideSoftInputFlags flags) => true;
    }
}

namespace Android.Widget
{
    public class EditText : View
    {
        public EditText(Context context) : base(context)
        {
        }

        public string Text { get; set; }
    }

    public class FrameLayout : View
    {
        readonly List<View> children = new List<View>();

        public FrameLayout(Context context) : base(context)
        {
        }

        public void AddView(View child) => children.Add(child);

        /// <summary>
        /// An index out of range throws here, unlike Android's getChildAt, which returns null.
        /// </summary>
        public View GetChildAt(int index) => children[index];
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Context
    {
        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void OnBackPressed() => Finish();

        // The activity closes: it is paused first.
        public void Finish() => OnPause();

        protected virtual void OnPause()
        {
        }
    }

    public sealed class AlertDialog
    {
        readonly Dictionary<string, EventHandler<DialogClickEventArgs>> buttons = new Dictionary<string, EventHandler<DialogClickEventArgs>>();

        // Host hook: the dialog on the screen, if any.
        public static AlertDialog Showing { get; internal set; }

        public string Title { get; private set; }
        public View View { get; private set; }
        public IEnumerable<string> Buttons => buttons.Keys;

        public event EventHandler CancelEvent;

        // Host hook: the user presses a button; the dialog closes.
        public void Click(string button)
        {
            Showing = null;
            buttons[button](this, new DialogClickEventArgs());
        }

        // Host hook: the user presses back or taps outside the dialog; it is cancelled and closes.
        public void Cancel()
        {
            Showing = null;
            CancelEvent?.Invoke(this, EventArgs.Empty);
        }

        public sealed class Builder
        {
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetView(View view)
            {
                dialog.View = view;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.buttons[text] = handler;
                return this;
            }

            /// <summary>
            /// Both kinds of button share one dictionary keyed by text. A negative button with the
            /// same text as a positive one therefore replaces it, while Android keeps them as
            /// separate buttons.
            /// </summary>
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(text, handler);

            public AlertDialog Show() => Showing = dialog;
        }
    }
}
