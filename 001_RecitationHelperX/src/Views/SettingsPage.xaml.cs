/*
 * Builds the settings page, dropping table rows that don't apply to the screen or platform,
 * handling the back button itself and asking for confirmation before restoring default settings.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RecitationHelperX.Utilities;

namespace RecitationHelperX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();

            if (!DeviceUtility.OnLargeScreen)
            {
                tableSectionPracticePageSettings.Remove(switchCellMultiColumns);
            }
            if (Device.RuntimePlatform == "macOS")
            {
                tableView.Root.Remove(tableSectionReset);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            TabsPage.Current.BackToNormalList();

            // Returning true marks the back press as handled, so the default navigation does not
            // also run.
            return true;
        }

        async void labelCellReset_Tapped(object sender, EventArgs e)
        {
            var result = await DisplayAlert("提示", "确定还原所有设置到其默认值？", "还原", "取消");
            // True only when the accept button is chosen; cancelling leaves every setting as it
            // is.
            if (result)
            {
                Models.Settings.Reset();
            }
        }
    }
}
