/*
 * Edits a passed-in Recitation in a modal page. The table view binds to that object, while edits
 * stay in the UI cells and EditingContent. Save validates them, copies them onto the object,
 * persists it through RecitationRepository and pops the modal. Cancel and the back button compare
 * the UI with the object through IsModified and ask before discarding. Content and category are
 * edited on separate pushed pages.
 */
using System;
using System.Threading.Tasks;
using RecitationHelperX.Converters;
using RecitationHelperX.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RecitationHelperX.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class EditPage : ContentPage
	{
		Recitation recitation;      // 页面加载时传进来的原始对象

		LanguageEnumToStringConverter languageEnumToStringConverter = new LanguageEnumToStringConverter();
		// 页面上的textCellContent.Detail
		ContentToDetailConverter contentToDetailConverter = new ContentToDetailConverter();

		private string editingContent;
		// 页面被返回时，应保存这个材料到recitation对象上
		public string EditingContent
		{
            get { return editingContent; }
            set {
                editingContent = value;
                // 刷新detail
                Recitation recitation = new Recitation { Content = value };
                // A throwaway Recitation, which shadows the field, is built only to get
                // PlainContent for the detail text; the original object stays untouched until
                // Save.
                textCellContent.Detail = (string)contentToDetailConverter.Convert(recitation.PlainContent, null, null, null);
            }
		}

		// 该recitation是正在edit的材料
		public EditPage (Recitation recitation)
		{
			InitializeComponent ();
			this.recitation = recitation;

			// Binding Context
			tableView.BindingContext = recitation;
			// Assigning through the property rather than the field also fills the content cell's
			// detail on load.
			EditingContent = recitation.Content;
		}

		async void toolbarItemCancel_Clicked (object sender, EventArgs e)
		{
			await ConfirmDiscardAsync ();
		}

		protected override bool OnBackButtonPressed ()
		{
            if (IsModified())
            {
                // Not awaited: returning true cancels the default back navigation at once, and the
                // dialog's answer decides later whether to pop.
                ConfirmDiscardAsync();
                return true;
            }
            return false;
        }

		// 弹窗如果是被取消则==true
		private async Task ConfirmDiscardAsync()
		{
			// Unmodified gives false, so the page pops; after the alert, confirming gives false
			// and pops, while cancelling gives true and keeps the page.
			bool popFlag = IsModified();    // 无需更改→弹窗直接返回
			if (popFlag)
			{
				// 有更改→弹窗看过再返回
				popFlag = !(await DisplayAlert("提示", "确定放弃所有更改？", "确定", "取消"));
			}
			if (!popFlag)
			{
				await Navigation.PopModalAsync();
			}
		}

		async void toolbarItemSave_Clicked (object sender, EventArgs e)
		{
			// 数据检查
			if (string.IsNullOrWhiteSpace(entryCellTitle.Text))
			{
				await DisplayAlert("提示", "请输入标题。", "确定");
				return;
			}
			if (string.IsNullOrWhiteSpace(EditingContent))
			{
				await DisplayAlert("提示", "请输入正文。", "确定");
				return;
			}

			// 更改数据
			recitation.Title = entryCellTitle.Text;
			recitation.Category = labelCellCategory.Text;
			recitation.Language = SelectedLanguage;
			recitation.Content = EditingContent;

			// 保存
			await RecitationRepository.SaveAsync(recitation, false, false);

			// 返回
			await Navigation.PopModalAsync();
		}

		private async void textCellContent_Tapped(object sender, EventArgs e)
		{
			await Navigation.PushModalAsync(new NavigationPage(new ContentEditorPage(this)));
		}

		/* SelectedValue - 从UI获取值 */
		RecitationLanguage SelectedLanguage
		{
			get
			{
				return (RecitationLanguage)languageEnumToStringConverter.ConvertBack(pickerCellLanguage.SelectedValue, null, null, null);
			}
		}

		/* 从UI判断是否被编辑过 */
		private bool IsModified()
		{
			// Plain string comparison, so a null Title against an empty entry counts as modified.
			return
				recitation.Title != entryCellTitle.Text
			 || recitation.Category != labelCellCategory.Text
			 || recitation.Language != SelectedLanguage
			 || recitation.Content != EditingContent;
		}

		private void labelCellCategory_Tapped(object sender, EventArgs e)
		{
			// 传入一个lambda表达式，选择类别后给Label赋值
			Action<string> action = (category) => { labelCellCategory.Text = category; };
			// Not awaited; the callback writes the label when a category is chosen, which
			// IsModified then detects.
			Navigation.PushModalAsync(new NavigationPage(new CategorySelectorPage(action)));
		}
	}
}
