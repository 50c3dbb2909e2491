/*
 * Shows the recitation categories and lets the user move or delete a whole category, either from a
 * context menu item or from an action sheet opened by tapping a row. Both paths end in Move or
 * DeleteAsync, which ask the user to confirm before calling the static RecitationRepository.
 */
using RecitationHelperX.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RecitationHelperX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoriesPage : ContentPage
    {
        public CategoriesPage()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so this page is not popped and
            // TabsPage.Current switches back to its normal list instead.
            TabsPage.Current.BackToNormalList();
            return true;
        }
        void menuItemMove_Clicked(object sender, EventArgs e)
        {
            RecitationGroup group = (RecitationGroup)((MenuItem)sender).BindingContext;
            Move(group);
        }
        async void menuItemDelete_Clicked(object sender, EventArgs e)
        {
            RecitationGroup group = (RecitationGroup)((MenuItem)sender).BindingContext;
            await DeleteAsync(group);
        }
        async void listViewCategories_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            RecitationGroup group = (RecitationGroup)e.Item;
            string action;
            // On macOS the sheet comes from a platform service found through DependencyService.
            // Its buttons are ordered differently, but the switch below matches by button text, so
            // the order does not matter.
            if (Device.RuntimePlatform == Device.macOS)
            {
                action = await DependencyService.Get<Utilities.IMacActionSheet>().DisplayAsync("请选择一个操作", "分类：" + group.Category, "取消", "移至其他分类", "删除");
            }
            else
            {
                action = await DisplayActionSheet("操作分类“" + group.Category + "”", "取消", "删除", "移至其他分类");
            }
            switch (action)
            {
                case "移至其他分类":
                    Move(group);
                    break;
                case "删除":
                    await DeleteAsync(group);
                    break;
                // Cancel, or a sheet dismissed without a choice, lands here and does nothing.
                default:
                    break;
            }
        }
        void Move(RecitationGroup group)
        {
            // The push is not awaited, so Move returns at once. The move runs later, inside the
            // callback the selector page receives.
            Navigation.PushModalAsync(new NavigationPage(new CategorySelectorPage(async newCategory =>
            {
                // Picking the current category only shows a notice and moves nothing.
                if (newCategory == group.Category)
                {
                    await DisplayAlert("提示", "未进行任何更改，因为所选分类与当前分类相同。请选择一个其他分类。", "确定");
                    return;
                }
                if (await DisplayAlert("提示", $"确定将“{group.Category}”分类中的 {group.Count} 篇内容移至“{newCategory}”分类吗？", "移动", "取消"))
                {
                    await RecitationRepository.MoveCategory(group.Category, newCategory);
                }
            })));
        }
        async Task DeleteAsync(RecitationGroup group)
        {
            if (await DisplayAlert("提示", $"确定删除“{group.Category}”分类及其中的 {group.Count} 篇内容吗？", "删除", "取消"))
            {
                await RecitationRepository.DeleteCategoryAsync(group.Category);
            }
        }
    }
}
