/*
 * Shows recitations in grouped form and handles the actions on them: tapping a row opens a guide
 * page, context menu items edit or delete (after a confirmation alert), and the toolbar adds a new
 * recitation through the same modal edit page. On macOS the list is also rebound whenever the
 * repository raises its persisted event.
 */
using RecitationHelperX.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RecitationHelperX.Views
{
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupedListPage : ContentPage
    {
        private MainPage MainPage => Application.Current.MainPage as MainPage;


        public GroupedListPage()
        {
            InitializeComponent();

            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.macOS)
            {
                RecitationRepository.Persisted += this.RecitationRepository_Persisted;
            }
        }

        private void RecitationRepository_Persisted(object sender, System.EventArgs e)
        {
            // Clearing first makes the list rebuild, because assigning the same Groups instance
            // again would not count as a change.
            this.listViewRecitations.ItemsSource = null;
            this.listViewRecitations.ItemsSource = RecitationRepository.Groups;
        }

        async void listViewRecitations_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (listViewRecitations.SelectedItem != null)
            {
                var recitation = (Recitation)listViewRecitations.SelectedItem;
                // Clearing the selection lets the same row be tapped again; it raises this handler
                // once more, which the null check above skips.
                listViewRecitations.SelectedItem = null;

                await Navigation.PushAsync(new GuidePage(recitation));

                // Null when the app's main page is not a MainPage.
                if(this.MainPage != null)
                {
                    this.MainPage.IsGestureEnabled = false;
                }
            }
        }

        async void menuItemEdit_Clicked(object sender, System.EventArgs e)
        {
            // Each context menu item's binding context is the row's recitation.
            var recitation = (Recitation)((MenuItem)sender).BindingContext;

            await Navigation.PushModalAsync(new NavigationPage(new EditPage(recitation)));
        }

        async void menuItemDelete_Clicked(object sender, System.EventArgs e)
        {
            var recitation = (Recitation)((MenuItem)sender).BindingContext;
            bool confirm = await DisplayAlert("提示", $"确定删除“{recitation.Title}”吗？", "删除", "取消");
            if (confirm)
            {
                await RecitationRepository.DeleteAsync(recitation);
            }
        }

        async void toolbarItemAdd_Clicked(object sender, System.EventArgs e)
        {
            // Adding reuses the edit page with a fresh, empty recitation.
            var recitation = new Recitation();
            await Navigation.PushModalAsync(new NavigationPage(new EditPage(recitation)));
        }
    }
}
