/*
 * Provides a tabbed page that, on macOS only, builds its own toolbar items and swaps them as the
 * selected tab changes: list tabs get a button that opens a modal editor for a new Recitation, and
 * the settings tab gets a button that resets Settings after confirmation. The latest instance is
 * exposed through Current so other code can return to the first tab.
 */
using RecitationHelperX.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RecitationHelperX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabsPage : TabbedPage
    {
        ToolbarItem toolbarItemAdd;
        ToolbarItem toolbarItemResetSettings;

        MainPage MainPage => Application.Current.MainPage as MainPage;
        public static TabsPage Current { get; private set; }
        public TabsPage()
        {
            InitializeComponent();
            Current = this;
            if (Device.RuntimePlatform == "macOS")
            {
                toolbarItemAdd = new ToolbarItem
                {
                    Text = "新建"
                };
                toolbarItemAdd.Clicked += ToolbarItemAdd_Clicked;

                // Only the add item is shown at first; the reset item is added only once the
                // settings tab is selected.
                ToolbarItems.Add(toolbarItemAdd);

                toolbarItemResetSettings = new ToolbarItem
                {
                    Text = "还原"
                };
                toolbarItemResetSettings.Clicked += ToolbarItemResetSettings_Clicked;

                // Outside macOS both item fields stay null, and this handler is never attached.
                CurrentPageChanged += TabsPage_CurrentPageChanged;
            }
        }

        async void ToolbarItemResetSettings_Clicked(object sender, EventArgs e)
        {
            if (await DisplayAlert("提示", "确定还原所有设置到其默认值？", "还原", "取消"))
            {
                Settings.Reset();
            }
        }

        async void ToolbarItemAdd_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new NavigationPage(new EditPage(new Recitation())));
        }

        void TabsPage_CurrentPageChanged(object sender, EventArgs e)
        {
            // Clearing first leaves at most one item showing, and tabs of any other type get an
            // empty toolbar.
            ToolbarItems.Clear();
            if (CurrentPage is NormalListPage || CurrentPage is GroupedListPage)
            {
                ToolbarItems.Add(toolbarItemAdd);
            }
            else if (CurrentPage is SettingsPage)
            {
                ToolbarItems.Add(toolbarItemResetSettings);
            }
        }

        public void BackToNormalList()
        {
            // This selects the first child tab; with no children the indexer throws.
            CurrentPage = Children[0];
        }

        protected override void OnAppearing()
        {
            // The cast gives null when the application's main page is of another type, and then
            // nothing changes.
            if (MainPage != null)
            {
                MainPage.IsGestureEnabled = true;
            }
        }
    }
}
