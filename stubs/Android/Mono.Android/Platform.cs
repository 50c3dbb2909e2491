// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): the activity that shows a Forms application.
using System.Linq;
using Android.Content;
using Android.OS;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.RuntimePlatform = Device.Android;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        public Application Application { get; private set; }

        protected void LoadApplication(Application application)
        {
            Application = application;
            application.SendStart();
        }

        // Back goes to the top modal page, which closes when it doesn't handle it, else to the main page,
        // and the activity finishes when that doesn't handle it.
        public override void OnBackPressed()
        {
            var modal = Application.ModalStack.LastOrDefault();
            if (modal == null)
            {
                if (!Application.MainPage.SendBackButtonPressed())
                    base.OnBackPressed();
            }
            else if (!modal.SendBackButtonPressed())
                modal.Navigation.PopModalAsync();
        }

        protected override void OnPause() => Application.SendSleep();
    }
}
