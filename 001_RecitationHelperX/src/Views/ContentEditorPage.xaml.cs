/*
 * Shows the text being edited in a WebView-based HTML editor and writes the edited text back to
 * the EditPage that opened it. The text is HTML-encoded, custom blank markers become underline
 * tags, and it is spliced into a bundled template. On Done or back, a script call reads the
 * content back before the modal page closes.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

using RecitationHelperX.Controls;
using RecitationHelperX.Utilities;
using RecitationHelperX.Models;

namespace RecitationHelperX.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContentEditorPage : ContentPage
	{
        private EditPage editPage;
        /// <summary>
        /// Set on the first save and never cleared, so later taps cannot save or pop the page
        /// twice.
        /// </summary>
        private bool returning;

        public ContentEditorPage (EditPage editPage)
		{
			InitializeComponent();
            this.editPage = editPage;
            InitializeEditorAsync();
            if(!Settings.Current.CustomizeBlankTipShown)
            {
                Settings.Current.CustomizeBlankTipShown = true;
                // The flag is set before the timer starts, and the callback returns false, so the
                // tip appears once, one second after the page opens.
                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    DisplayAlert("自己亲手划重点！", "除了几种自动设空方式外，本应用还支持自定义设空：首先选中需要设空的文本，然后点按“设空”按钮。保存修改后，可进入“自定义设空”模式进行背诵。", "确定");
                    return false; // 返回true表示继续计时
                });
            }
		}

        private async Task InitializeEditorAsync()
        {
            // Encoding comes before the marker swap, so the inserted <u> tags stay real markup
            // while user text such as "a<b" becomes "a&lt;b".
            string content = WebUtility.HtmlEncode(editPage.EditingContent).Replace(Constants.CustomBlankStart, "<u>").Replace(Constants.CustomBlankEnd, "</u>");
            if (Device.RuntimePlatform != "Android") content = content.Replace("\n", "<br>");
            string source = await AssemblyResourceService.ReadTextAsync("StaticFiles.ContentEditor.html");
            // Swaps the template's default font size for the saved setting, e.g. 18 gives
            // "font-size: 18px;".
            source = source.Replace("font-size: initial;", $"font-size: {Settings.Current.ContentEditFontSize.ToString()}px;");
            source = source.Replace("{{CustomBlankStart}}", Constants.CustomBlankStart).Replace("{{CustomBlankEnd}}", Constants.CustomBlankEnd); // Markdown禁止解析双花括号，这里加以替换。
            source = source.Replace("{{Content}}", content);
            webViewEditor.Source = new HtmlWebViewSource()
            {
                Html = source
            };
        }

        private async void toolbarItemSetBlank_Clicked(object sender, EventArgs e)
        {
            // Any non-empty string returned by the script is treated as a message to show the
            // user.
            string errorMessage = await webViewEditor.EvaluateJavaScriptAsync("setBlank()");
            if(!string.IsNullOrEmpty(errorMessage))
            {
                await DisplayAlert("提示", errorMessage, "确定");
            }
        }

        private async void toolbarItemDone_Clicked(object sender, EventArgs e)
        {
            await SaveAndReturnAsync();
        }

        protected override bool OnBackButtonPressed() // iOS版自定义设空页点按左上方返回按钮，会出现设空内容丢失的问题。这里手动保存一下。
        {
            // The save runs unawaited, and returning true suppresses the default navigation, so
            // the page is closed by the pop inside the save.
            SaveAndReturnAsync();
            return true;
        }

        private async Task SaveAndReturnAsync()
        {
            if (returning) return; // 连按返回键或“完成”时只保存并返回一次
            returning = true;
            editPage.EditingContent = await GetEditorContentAsync(); // 在PopModalAsync前执行此句
            await Navigation.PopModalAsync();
        }

        private async Task<string> GetEditorContentAsync()
        {
            string content = await webViewEditor.EvaluateJavaScriptAsync("getContent()");
            if (Device.RuntimePlatform == "Android")
                content = JsonConvert.DeserializeObject<string>("\"" + content + "\"");
            content = content.Replace("\r\n", "\n");
            content = content.Trim();
            return content;
        }
    }
}
