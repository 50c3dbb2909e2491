/*
 * The root page, with a side menu and a detail area. The detail starts as a navigation page around
 * the tabs page. When Settings.Current.WelcomePageWatched is false, the welcome page is pushed
 * modally on top.
 */
using RecitationHelperX.Models;
using Xamarin.Forms;

namespace RecitationHelperX.Views
{
    public class MainPage : MasterDetailPage
    {
        /// <summary>
        /// Kept in a field so that choosing 背诵 again shows the same navigation stack, with its
        /// pushed pages intact.
        /// </summary>
        readonly NavigationPage recitationPage = new NavigationPage(new TabsPage());

        public MainPage()
        {
            Master = new MenuPage();
            Detail = recitationPage;

            if (!Settings.Current.WelcomePageWatched)
            {
                Navigation.PushModalAsync(new WelcomePage());
            }
        }

        /// <summary>
        /// Shows the detail page of a menu item of <see cref="MenuPage.MenuItems"/>, then closes the menu.
        /// </summary>
        public void Navigate(string menuItem)
        {
            // A menu item that matches no case leaves Detail as it was, but the menu still closes.
            switch (menuItem)
            {
                case "背诵":
                    Detail = recitationPage;
                    break;
                case "帮助":
                    Detail = new NavigationPage(new OriginalPage(SampleRepository.Introduction));
                    break;
                case "关于":
                    Detail = new NavigationPage(new AboutPage());
                    break;
            }
            IsPresented = false;
        }
    }
}
