/*
 * Lists recitations and routes user actions: tapping a row pushes a GuidePage for it, context-menu
 * items open an EditPage modally or confirm and delete through RecitationRepository, and the
 * toolbar opens EditPage with a new Recitation.
 */
using RecitationHelperX.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RecitationHelperX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NormalListPage : ContentPage
    {
        /// <summary>
        /// Null when the application's main page is not a MainPage, so callers must check it.
        /// </summary>
        MainPage MainPage => Application.Current.MainPage as MainPage;

        public NormalListPage()
        {
            this.InitializeComponent();
        }

        async void listViewRecitations_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            //处理listview的点击项
            if (listViewRecitations.SelectedItem != null)
            {
                var recitation = (Recitation)this.listViewRecitations.SelectedItem;
                // Clearing the selection fires ItemSelected again with null, which the check above
                // skips, and lets the same row be tapped again.
                listViewRecitations.SelectedItem = null;
                await Navigation.PushAsync(new GuidePage(recitation));
                if (this.MainPage != null)
                {
                    this.MainPage.IsGestureEnabled = false;
                }
            }
        }

        async void menuItemEdit_Clicked(object sender, EventArgs e)
        {
            // Each context-menu item's BindingContext is the Recitation of its row.
            var recitation = (Recitation)((MenuItem)sender).BindingContext;
            await this.Navigation.PushModalAsync(new NavigationPage(new EditPage(recitation)));
        }

        async void menuItemDelete_Clicked(object sender, EventArgs e)
        {
            var recitation = (Recitation)((MenuItem)sender).BindingContext;
            // DisplayAlert returns true only when the delete button is chosen.
            if (await DisplayAlert("提示", $"确定删除“{ recitation.Title }”吗？", "删除", "取消"))
            {
                await RecitationRepository.DeleteAsync(recitation);
            }
        }

        async void toolbarItemAdd_Clicked(object sender, EventArgs e)
        {
            await this.Navigation.PushModalAsync(new NavigationPage(new EditPage(new Recitation())));
        }
    }
}
