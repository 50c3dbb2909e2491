/*
 * Shows a fixed list of menu entries and, when one is chosen, asks the application's MainPage to
 * navigate by that entry's text; the static Current reference lets other code reselect the first
 * entry.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RecitationHelperX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        /// <summary>
        /// Index 0 serves as the default selection and as the target of BackToRecitation.
        /// </summary>
        public static string[] MenuItems = new[]
        {
            "背诵",
            "帮助",
            "关于"
        };

        public static MenuPage Current { get; private set; }

        private MainPage MainPage => Application.Current.MainPage as MainPage;

        public MenuPage()
        {
            InitializeComponent();

            Current = this;

            listViewMenu.ItemsSource = MenuItems;

            // The default is selected before the handler is attached, so startup triggers no
            // navigation.
            listViewMenu.SelectedItem = MenuItems[0];
            listViewMenu.ItemSelected += ListViewMenu_ItemSelected;
        }

        private void ListViewMenu_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            string selectedItem = listViewMenu.SelectedItem as string;

            MainPage.Navigate(selectedItem);
        }

        /// <summary>
        /// When returning to recitation page, select the recitation item.
        /// </summary>
        public void BackToRecitation()
        {
            // If the selection changes, this raises ItemSelected and navigates through MainPage.
            listViewMenu.SelectedItem = MenuItems[0];
        }
    }
}
