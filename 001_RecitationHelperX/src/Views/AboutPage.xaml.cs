/*
 * Shows the installed version, read through the platform's IPackageInfo service, and lets the user
 * open the welcome page again as a modal page.
 */
using System;
using Xamarin.Forms;
using RecitationHelperX.Utilities;
using Xamarin.Forms.Xaml;

namespace RecitationHelperX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();
            var packageInfo = DependencyService.Get<IPackageInfo>();
            var versionInfo = packageInfo.Version;
            labelVersion.Text = "版本：" + versionInfo;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the menu switches back to the recitation
            // view and the app is not left.
            MenuPage.Current.BackToRecitation();
            return true;
        }

        void buttonIntroduce_Clicked(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new WelcomePage());
        }

    }
}
