/*
 * Hosts the Xamarin.Forms app in one Android activity and publishes that activity through the
 * static Current property. The other platform helpers use Current as their Context.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using PXF = Xamarin.Forms.PlatformConfiguration;
using RecitationHelperX.Utilities;

namespace RecitationHelperX.Droid
{
    /// <summary>
    /// The listed screen size and orientation changes are handled in place rather than by
    /// recreating the activity.
    /// </summary>
    [Activity(Label = "背诵助手", Icon = "@mipmap/icon", Theme = "@style/MainTheme", Name = "com.selnelix.RecitationHelperX.MainActivity", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        public static MainActivity Current { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Current is set first so that helpers called while the app loads already find the
            // activity.
            Current = this;

            // These layouts must be assigned before base.OnCreate runs.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);

            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App());

            // Resize shrinks the window when the soft keyboard opens, keeping focused inputs such
            // as the prompt field visible.
            global::Xamarin.Forms.Application.Current.On<PXF.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
        }

    }

}
