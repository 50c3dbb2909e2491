/*
 * Shows a modal page where the user either picks an existing category from the list or types a new
 * one, then passes that category name to the callback given at construction and closes itself.
 * Cancel closes the page without calling the callback.
 */
using System;
using RecitationHelperX.Models;
using RecitationHelperX.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RecitationHelperX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategorySelectorPage : ContentPage
    {
        /// <summary>
        /// May be null; each call uses ?. so the page then just closes.
        /// </summary>
        private Action<string> callback;

        public CategorySelectorPage(Action<string> callback)
        {
            InitializeComponent();
            this.callback = callback;
        }

        private async void toolbarItemCancel_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        private async void toolbarItemNew_Clicked(object sender, EventArgs e)
        {
            string input = await PromptDialog.ShowAsync(
                "新建分类",
                null,
                "确定",
                "取消");

            // A null result returns without an alert and leaves this page open.
            if (input == null)
            {
                return;
            }

            // An empty name is refused with an alert, and the page stays open so the user can
            // retry.
            if (input == string.Empty)
            {
                await DisplayAlert("提示", "请输入分类名称。", "确定");
                return;
            }

            callback?.Invoke(input);
            await Navigation.PopModalAsync();
        }

        private async void listViewCategories_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Without this check, a cleared selection would make group.Category throw.
            if (listViewCategories.SelectedItem != null)
            {
                // The cast assumes every list item is a RecitationGroup; only its Category string
                // reaches the callback.
                RecitationGroup group = (RecitationGroup)listViewCategories.SelectedItem;
                callback?.Invoke(group.Category);
                await Navigation.PopModalAsync();
            }
        }
    }
}
