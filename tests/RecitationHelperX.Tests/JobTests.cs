using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android;
using Xamarin.Forms;
using RecitationHelperX.Models;
using Xunit;
using static RecitationHelperX.Tests.User;

namespace RecitationHelperX.Tests
{
    // One test a job of JOBS.md, each from the start of the app on the stand-in device.
    public class JobTests
    {
        [Fact]
        public void Start()
        {
            var user = new User().Start();

            // "1/6" is the carousel's position line, so the first launch shows the six-page
            // welcome carousel modally, above the main page.
            Assert.StartsWith("1/6\n高效背诵利器\n", user.Screen);
            var main = (MasterDetailPage)user.App.MainPage;
            // The master is described on its own: its title, then one line for each menu item.
            Assert.Equal("菜单\n背诵\n帮助\n关于\n", Host.Describe(main.Master));
            // A tabbed page writes its title, then the tab row with the current tab in brackets,
            // then the current tab's contents.
            Assert.StartsWith("背诵助手\n[全部篇目] | 分类浏览 | 分类管理 | 应用设置\n全部篇目\n[新建]\n欢迎使用《背诵助手》: 把一段文字", Host.Describe(main.Detail));
        }

        [Fact]
        public void Welcome()
        {
            var user = new User().Start();
            // The visible page is one slide, so its parent is the carousel.
            var welcome = (CarouselPage)user.Page.Parent;
            user.Back();
            // Back does not close the welcome pages: the carousel is still the top modal page.
            Assert.Same(welcome, user.App.ModalStack.Last());

            Assert.Equal(6, welcome.Children.Count);
            // Do runs the change on the app's main thread. The last slide, index 5, holds the
            // start button.
            user.Do(() => welcome.CurrentPage = welcome.Children[5]);
            user.Tap("开始背诵");
            user.Saved("Patterns of Culture");
            var list = "全部篇目\n[新建]\n欢迎使用《背诵助手》: 把一段文字隔字或隔句设空，用大脑记忆力填空，然后对调设空的内容，再次填空……如此反复，可以激发和强化对这段文字的记忆，对背诵有很大的帮助。\n" +
                "春江花月夜 - 张若虚: 春江潮水连海平，海上明月共潮生。\n琵琶行 - 白居易: 元和十年，余左迁九江郡司马。";
            Assert.Contains(list, user.Screen);
            user.Tab("分类浏览");
            Assert.Contains("# 示例篇目\n春江花月夜 - 张若虚", user.Screen);

            // After a relaunch the welcome pages don't return. The list keeps five rows, matching
            // the 1 in 默认分类 and the 4 in 示例篇目 counted in ChooseACategory.
            user.Start();
            Assert.Empty(user.App.ModalStack);
            user.Sees(list);
            Assert.Equal(5, user.All<ListView>().Single().ItemsSource.Cast<object>().Count());
        }

        [Fact]
        public void Menu()
        {
            var user = Welcomed();
            user.OpenMenu("帮助");
            Assert.StartsWith("欢迎使用《背诵助手》\n把一段文字", user.Screen);
            user.OpenMenu("关于");
            Assert.StartsWith("关于\n背诵助手\n版本：", user.Screen);
            // Back from the About detail shows the recitation tabs again.
            user.Back();
            Assert.StartsWith("背诵助手\n[全部篇目]", user.Screen);
            user.OpenMenu("帮助");
            // Choosing 背诵 puts back the navigation page kept in MainPage's field.
            user.OpenMenu("背诵");
            Assert.StartsWith("背诵助手\n[全部篇目]", user.Screen);
        }

        [Fact]
        public void About()
        {
            var user = Welcomed();
            user.OpenMenu("关于");
            var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;
            // The version line must match the manifest's android:versionName, which Host gives the
            // activity through its PackageInfo.
            Assert.Contains("\n版本：" + (string)manifest.Attribute(XName.Get("versionName", "http://schemas.android.com/apk/res/android")) + "\n", user.Screen);

            user.Tap("打开介绍页");
            // The link reopens the welcome carousel, and Back closes it, returning to the About
            // page.
            Assert.StartsWith("1/6\n高效背诵利器", user.Screen);
            user.Back();
            Assert.StartsWith("关于\n", user.Screen);
        }

        [Fact]
        public void AllRecitations()
        {
            var user = Welcomed(Recitation("标记", "　⤃春江⤂潮水连海平 \n第二段"));
            // A row shows only the first line of the content. The ⤃ ⤂ marks, the leading
            // full-width space and the trailing space are all dropped.
            user.Sees("全部篇目\n[新建]\n标记: 春江潮水连海平\n春江花月夜 - 张若虚: 春江潮水连海平，海上明月共潮生。\n");
        }

        [Fact]
        public void ByCategory()
        {
            var user = Welcomed(Recitation("甲一", "一", "甲"), Recitation("乙一", "二", "乙"), Recitation("甲二", "三", "甲"));
            user.Tab("分类浏览");
            // Recitations are grouped under "# " headers that are read through the list's
            // GroupDisplayBinding. Both 甲 recitations appear under a single 甲 header.
            user.Sees("分类浏览\n[新建]\n# 甲\n甲一: 一\n甲二: 三\n# 乙\n乙一: 二\n# 示例篇目\n春江花月夜 - 张若虚");
        }

        [Fact]
        public void Add()
        {
            var user = Welcomed();
            user.Tab("分类浏览");
            user.Tap("新建");
            // A new recitation starts with an empty title, so the placeholder shows, with 默认分类 and
            // 中文 already chosen.
            Assert.Equal("编辑\n[取消] [保存]\n# 基本信息\n标题：\n请输入标题\n分类：\n默认分类\n语言：\n中文\n# 正文内容\n点击编辑正文\n", user.Screen);
            user.Tap("保存");
            // The title is checked before the content, and each refusal is an alert dismissed with
            // 确定.
            Assert.Equal("请输入标题。", user.Alert().Message);
            user.Answer("确定");
            user.Do(() => user.Find<Entry>().Text = "新篇");
            user.Tap("保存");
            Assert.Equal("请输入正文。", user.Alert().Message);
            user.Answer("确定");

            user.Tap("点击编辑正文");
            // The content editor is a web page, and setting the editor element's text stands in
            // for typing. 确定 then closes the tip alert that opening the editor shows.
            user.Js("document.getElementById('editor').textContent = 'Hello world\\nsecond'");
            user.Answer("确定");
            user.Tap("完成");
            user.Tap("分类：");
            user.Tap("示例篇目");
            user.Do(() => user.Find<Picker>().SelectedIndex = 1);
            user.Tap("保存");

            // The new recitation is placed under the category picked through the chooser.
            user.Sees("分类浏览\n[新建]\n# 示例篇目\n新篇: Hello world\n春江花月夜");
            user.Tab("全部篇目");
            Assert.Contains("[新建]\n新篇: Hello world\n欢迎使用", user.Screen);
            user.Saved("新篇");
            // recitations.dat holds a JSON array with the new recitation first and a generated Id.
            // The editor's line break is kept as an escaped newline inside Content.
            Assert.Matches("^\\[\\{\"Id\":\"[^\"]+\",\"Title\":\"新篇\",\"Language\":0,\"Content\":\"Hello world\\\\nsecond\",\"Category\":\"示例篇目\"\\}", File.ReadAllText(user.File("recitations.dat")));
        }

        [Fact]
        public void Edit()
        {
            var user = Welcomed(Recitation("独篇", "内容", "甲"));
            user.RowMenu("独篇", "编辑");
            Assert.Contains("标题：\n独篇\n分类：\n甲\n语言：\n中文\n", user.Screen);
            user.Do(() => user.Find<Entry>().Text = "独篇二");
            user.Tap("分类：");
            user.Tap("示例篇目");
            user.Tap("保存");
            user.Tab("分类浏览");
            user.Sees("[新建]\n# 示例篇目\n独篇二: 内容\n春江花月夜");
            // Moving the only 甲 recitation elsewhere makes the 甲 group disappear.
            Assert.DoesNotContain("# 甲", user.Screen);

            user.RowMenu("独篇二", "编辑");
            user.Do(() => user.Find<Entry>().Text = "改了");
            user.Tap("取消");
            Assert.Equal("确定放弃所有更改？", user.Alert().Message);
            user.Answer("取消");
            // Answering 取消 to the discard question leaves the user on the edit page.
            Assert.StartsWith("编辑\n", user.Screen);
            user.Back();
            // Back asks the same question, and answering 确定 discards the title change.
            user.Answer("确定");
            Assert.Contains("独篇二: 内容", user.Screen);

            user.RowMenu("独篇二", "编辑");
            user.Tap("取消");
            Assert.StartsWith("背诵助手\n", user.Screen);
            // Cancelling with no changes closes at once, with no alert.
            Assert.Empty(user.App.Alerts);
        }

        [Fact]
        public void Delete()
        {
            var user = Welcomed(Recitation("独篇", "内容", "甲"));
            user.Tab("分类浏览");
            user.RowMenu("独篇", "删除");
            Assert.Equal("确定删除“独篇”吗？", user.Alert().Message);
            user.Answer("删除");
            // After the delete, the 分类浏览 tab stays selected, and the emptied 甲 group is gone.
            Assert.StartsWith("背诵助手\n全部篇目 | [分类浏览] | 分类管理 | 应用设置\n分类浏览\n[新建]\n# 示例篇目\n", user.Screen);
            user.Saved(data => !data.Contains("独篇"));
        }

        [Fact]
        public void ChooseACategory()
        {
            var user = Welcomed();
            user.Tap("新建");
            user.Tap("分类：");
            Assert.Equal("选择分类\n[取消] [新建]\n默认分类: 包含 1 篇\n示例篇目: 包含 4 篇\n", user.Screen);
            user.Tap("新建");
            user.Prompt("", "确定");
            // An empty category name is refused with an alert.
            Assert.Equal("请输入分类名称。", user.Alert().Message);
            user.Answer("确定");
            user.Tap("新建");
            user.Prompt("随便", "取消");
            // Answering 取消 at the prompt leaves the chooser open and unchanged.
            Assert.StartsWith("选择分类\n", user.Screen);
            // Back on the dialog cancels it: the screen stays, and the prompt answers null to its caller.
            var prompt = user.Prompt();
            user.Back();
            Assert.True(prompt.Wait(TimeSpan.FromSeconds(5)));
            Assert.Null(prompt.Result);
            Assert.StartsWith("选择分类\n", user.Screen);
            user.Tap("新建");
            user.Prompt("新分类", "确定");
            // Confirming a new name selects it for the recitation and returns to the edit page.
            Assert.Contains("分类：\n新分类\n", user.Screen);

            user.Tap("分类：");
            user.Tap("示例篇目");
            Assert.Contains("分类：\n示例篇目\n", user.Screen);
            user.Tap("分类：");
            user.Tap("取消");
            // Cancelling the chooser keeps the category chosen before.
            Assert.Contains("分类：\n示例篇目\n", user.Screen);
        }

        [Fact]
        public void ManageCategories()
        {
            var user = Welcomed(Recitation("甲一", "一", "甲"));
            user.Tab("分类管理");
            Assert.Contains("分类管理\n甲: 包含 1 篇\n示例篇目: 包含 4 篇\n", user.Screen);
            user.Tap("甲");
            var sheet = user.Alert();
            // Tapping a category opens an action sheet with exactly these buttons, in this order.
            Assert.Equal(new[] { "取消", "删除", "移至其他分类" }, sheet.Buttons);
            user.Answer(sheet, "移至其他分类");
            user.Tap("甲");
            // 移至其他分类 opens the category chooser. Picking 甲 itself is reported as no change.
            Assert.StartsWith("未进行任何更改", user.Alert().Message);
            user.Answer("确定");

            user.RowMenu("甲", "移至");
            user.Tap("示例篇目");
            Assert.Equal("确定将“甲”分类中的 1 篇内容移至“示例篇目”分类吗？", user.Alert().Message);
            user.Answer("移动");
            // After the move, 示例篇目 holds 1 + 4 = 5 recitations, and 甲 is gone from both the screen
            // and the saved data.
            Assert.EndsWith("分类管理\n示例篇目: 包含 5 篇\n", user.Screen);
            user.Saved(data => !data.Contains("\"甲\""));

            user.RowMenu("示例篇目", "删除");
            Assert.Equal("确定删除“示例篇目”分类及其中的 5 篇内容吗？", user.Alert().Message);
            user.Answer("删除");
            Assert.EndsWith("分类管理\n", user.Screen);
            // Deleting the last category deletes its recitations too, leaving an empty JSON array
            // in the data file.
            user.Saved(data => data == "[]");
        }

        [Fact]
        public void Guide()
        {
            var user = Welcomed();
            user.Tap("春江花月夜 - 张若虚");
            // The guide lists one cell per practice mode under "# " section headers. Each cell is
            // handled by GuidePage's tap handlers.
            Assert.Equal("春江花月夜 - 张若虚\n# 原文\n查看原文\n# 字词设空\n固定隔字词设空\n随机字词设空\n# 句子设空\n固定隔句设空\n随机句子设空\n" +
                "# 首字词提示\n句首字词提示\n段首字词提示\n# 自定义\n自定义设空\n", user.Screen);
            user.Back();
            user.Tab("分类浏览");
            // Patterns of Culture is reached through 分类浏览, among the sample recitations.
            user.Tap("Patterns of Culture");
            Assert.StartsWith("Patterns of Culture\n# 原文\n", user.Screen);
        }

        [Fact]
        public void Original()
        {
            var user = Welcomed(Recitation("标记", "春江⤃潮水⤂连海平\n海上明月共潮生"));
            user.Tap("标记");
            user.Tap("查看原文");
            // The original page drops the ⤃ ⤂ marks and keeps the line break.
            Assert.Equal("标记\n春江潮水连海平\n海上明月共潮生\n", user.Screen);
            // 18 is the default font size; the same size appears as font-size: 18px in the editor
            // and practice HTML.
            Assert.Equal(18, user.Find<Label>().FontSize);
        }

        [Fact]
        public void EditTheTextAndSetCustomBlanks()
        {
            var user = Welcomed(Recitation("标记", "春江⤃潮水⤂连海平\n海上明月共潮生"));
            user.RowMenu("标记", "编辑");
            user.Tap("点击编辑正文");
            var tip = user.Alert();
            Assert.Equal("自己亲手划重点！", tip.Title);
            user.Answer(tip, "确定");
            var html = ((HtmlWebViewSource)user.Web().Source).Html;
            Assert.Contains("font-size: 18px;", html);
            // A custom blank marked ⤃潮水⤂ is shown in the editor as an underlined <u> element.
            Assert.Contains(">春江<u>潮水</u>连海平\n海上明月共潮生</div>", html);

            user.Tap("设空");
            // 设空 with nothing selected only warns.
            Assert.Equal("请先选中需要设空的文本。", user.Alert().Message);
            user.Answer("确定");
            // Selects 明月 within the second line's text node, which is the editor's last child.
            user.Js("var node = document.getElementById('editor').lastChild, range = document.createRange();" +
                "range.setStart(node, node.nodeValue.indexOf('明月')); range.setEnd(node, node.nodeValue.indexOf('明月') + 2);" +
                "getSelection().removeAllRanges(); getSelection().addRange(range);");
            user.Tap("设空");
            // The new underline appears asynchronously, so the test polls until there are two <u>
            // elements.
            user.Until(() => user.Js("document.querySelectorAll('u').length") == "2");
            user.Tap("完成");
            // Back on the edit page, the content cell shows only the first line.
            user.Sees("点击编辑正文: 春江潮水连海平\n");
            user.Tap("保存");
            // Saving turns each <u> back into ⤃…⤂, now around 明月 as well.
            user.Saved("\"Content\":\"春江⤃潮水⤂连海平\\n海上⤃明月⤂共潮生\"");
        }

        [Fact]
        public void ByWord()
        {
            var user = Welcomed(Recitation("中", "春江，潮水"), Recitation("英", "Custom has not been", language: RecitationLanguage.English));
            user.Tap("中");
            user.Tap("固定隔字词设空");
            // With the default settings (隔字数 1, 设空数 1), Chinese alternates shown and blank one
            // character at a time, with punctuation kept outside the spans. English alternates
            // whole words, with the spaces kept.
            Assert.Equal("<span>春</span><span class='blank'>江</span>，<span>潮</span><span class='blank'>水</span>", user.Practice());
            Assert.Contains("font-size: 18px;", ((HtmlWebViewSource)user.Web().Source).Html);
            user.Back();
            user.Back();
            user.Tap("英");
            user.Tap("固定隔字词设空");
            Assert.Equal("<span>Custom</span> <span class='blank'>has</span> <span>not</span> <span class='blank'>been</span>", user.Practice());
        }

        [Fact]
        public void BySentence()
        {
            var user = Welcomed(Recitation("中", "春江潮水连海平，海上明月共潮生。\n滟滟随波千万里，何处春江无月明！"));
            user.Tap("中");
            user.Tap("固定隔句设空");
            // Sentences split at the Chinese punctuation and every second one is blank. The line
            // break becomes <br>.
            Assert.Equal("<span>春江潮水连海平</span>，<span class='blank'>海上明月共潮生</span>。<br>" +
                "<span>滟滟随波千万里</span>，<span class='blank'>何处春江无月明</span>！ ", user.Practice());
        }

        [Fact]
        public void Random()
        {
            var user = Welcomed(Recitation("中", "春江潮水连海平，海上明月共潮生。滟滟随波千万里，何处春江无月明！"));
            user.Tap("中");
            user.Tap("随机字词设空");
            // Random mode still leaves the first unit shown.
            Assert.StartsWith("<span>春</span><span", user.Practice());
            // 28 spans for the 28 characters between the punctuation marks: one span per
            // character.
            Assert.Equal(28, user.Practice().Split("<span").Length - 1);
            user.Back();
            user.Tap("随机句子设空");
            Assert.StartsWith("<span>春江潮水连海平</span>，<span", user.Practice());
            // Four clauses of seven characters each give four spans.
            Assert.Equal(4, user.Practice().Split("<span").Length - 1);
        }

        [Fact]
        public void FirstWordHint()
        {
            var user = Welcomed(Recitation("中", "春江潮水，海上明月。\n滟滟随波，何处春江！"), Recitation("英", "Custom has not. The inner workings", language: RecitationLanguage.English));
            user.Tap("中");
            user.Tap("句首字词提示");
            // 句首 keeps the first character of every clause. 段首 keeps it only in the first clause
            // of each line. In English, the first word of each sentence is kept.
            Assert.Equal("春<span class='blank'>江潮水</span>，海<span class='blank'>上明月</span>。 <br>" +
                "滟<span class='blank'>滟随波</span>，何<span class='blank'>处春江</span>！ ", user.Practice());
            // Hint modes have no toolbar items, so there is no 对调 here.
            Assert.Empty(user.Page.ToolbarItems);
            user.Back();
            user.Tap("段首字词提示");
            Assert.Equal("春<span class='blank'>江潮水</span>，<span class='blank'>海上明月</span>。 <br>" +
                "滟<span class='blank'>滟随波</span>，<span class='blank'>何处春江</span>！ ", user.Practice());
            user.Back();
            user.Back();
            user.Tap("英");
            user.Tap("句首字词提示");
            Assert.Equal("Custom <span class='blank'>has not</span>. The <span class='blank'>inner workings</span> ", user.Practice());
        }

        [Fact]
        public void CustomBlanks()
        {
            var user = Welcomed(Recitation("标记", "春江⤃潮水⤂连海平\n海上"), Recitation("无标记", "春江"));
            user.Tap("标记");
            user.Tap("自定义设空");
            Assert.Equal("春江<span class='blank'>潮水</span>连海平<br>海上", user.Practice());
            Assert.Empty(user.Page.ToolbarItems);
            user.Back();
            user.Back();
            user.Tap("无标记");
            user.Tap("自定义设空");
            // A recitation without ⤃ ⤂ marks can't use custom mode, and an alert says so.
            Assert.Equal("未在此篇中找到自定义空。请先编辑此篇正文并设置自定义空。", user.Alert().Message);
        }

        [Fact]
        public void Swap()
        {
            var user = Welcomed(Recitation("中", "春江潮水"));
            user.Tap("中");
            user.Tap("固定隔字词设空");
            const string classes = "Array.from(document.querySelectorAll('#content span'), s => s.className).join()";
            Assert.Equal(",blank,,blank", user.Js(classes));
            user.Tap("对调");
            // 对调 flips which spans are blank: ",blank,,blank" becomes "blank,,blank,". The change
            // lands asynchronously, hence the polling.
            user.Until(() => user.Js(classes) == "blank,,blank,");
        }

        [Fact]
        public void Peek()
        {
            var user = Welcomed(Recitation("中", "春江"));
            // Clicks the first blank and reads its text colour. A transparent colour means the
            // answer is still hidden.
            const string tapBlank = "var blank = document.querySelector('.blank'); blank.click(); getComputedStyle(blank).color";
            user.Tap("中");
            user.Tap("固定隔字词设空");
            // With 答案速览 on, which is the default, clicking a blank reveals it.
            Assert.NotEqual("rgba(0, 0, 0, 0)", user.Js(tapBlank));
            user.Back();
            user.Back();
            user.Tab("应用设置");
            user.Do(() => user.Find<SwitchCell>(s => s.Text == "答案速览").On = false);
            user.Tab("全部篇目");
            user.Tap("中");
            user.Tap("固定隔字词设空");
            Assert.Equal("rgba(0, 0, 0, 0)", user.Js(tapBlank));
        }

        [Fact]
        public void Columns()
        {
            var phone = Welcomed();
            phone.Tab("应用设置");
            // The phone shows no 分栏 option. The second user, started with true, shows it.
            Assert.DoesNotContain("分栏", phone.Screen);

            var user = Welcomed(true, Recitation("中", "春江"));
            user.Tab("应用设置");
            user.Do(() => user.Find<SwitchCell>(s => s.Text == "每行字词数较多时将文本分栏").On = true);
            user.Do(() => user.All<Stepper>(user.Cell("字号")).Single().Value = 24);
            user.Tab("全部篇目");
            user.Tap("中");
            user.Tap("固定隔字词设空");
            var html = ((HtmlWebViewSource)user.Web().Source).Html;
            // With the font size at 24, the multi-column style switches at window widths of 1138px
            // and 1720px.
            Assert.Contains("<style id=\"styleMultiColumns\">@media (min-width: 1138px) and (max-width: 1719px)", html);
            Assert.Contains("@media (min-width: 1720px)", html);
        }

        [Fact]
        public void Settings()
        {
            var user = Welcomed(Recitation("中", "春江潮水连海平"));
            user.Tab("应用设置");
            Assert.Contains("# 中文固定隔字设空\n隔字数\n1\n设空数\n1\n", user.Screen);
            // Sets 隔字数 to 2 for the 中文固定隔字设空 section.
            user.Do(() => user.All<Stepper>(user.Cell("隔字数")).Single().Value = 2);
            Assert.Contains("# 中文固定隔字设空\n隔字数\n2\n", user.Screen);
            user.Tab("全部篇目");
            user.Back();
            // The relaunch checks that the setting was stored.
            user.Start();
            user.Tap("中");
            user.Tap("固定隔字词设空");
            // Two characters shown before each blank: 春江 then 潮 blank, 水连 then 海 blank, then 平.
            Assert.Equal("<span>春</span><span>江</span><span class='blank'>潮</span><span>水</span><span>连</span><span class='blank'>海</span><span>平</span>", user.Practice());

            user.Back();
            user.Back();
            user.Tab("应用设置");
            user.Tap("还原默认设置");
            Assert.Equal("确定还原所有设置到其默认值？", user.Alert().Message);
            user.Answer("还原");
            Assert.Contains("# 中文固定隔字设空\n隔字数\n1\n", user.Screen);
            user.Start();
            // Restoring the defaults does not bring the welcome pages back on the next start.
            Assert.Empty(user.App.ModalStack);
        }

        [Fact]
        public void KeepTheRecitations()
        {
            var user = Welcomed(Recitation("甲一", "一", "甲"));
            user.Tap("新建");
            user.Do(() => user.Find<Entry>().Text = "新篇");
            user.Tap("点击编辑正文");
            user.Js("document.getElementById('editor').textContent = '新的正文'");
            user.Answer("确定");
            user.Tap("完成");
            user.Tap("保存");
            user.Saved("新篇");
            user.Tab("分类浏览");
            var before = user.Screen;

            user.Start();
            user.Tab("分类浏览");
            // After the relaunch, the test waits until the category view matches the one seen
            // before the restart.
            user.Until(() => user.Screen == before);
            // The new recitation, saved without choosing a category, went to 默认分类.
            Assert.StartsWith("背诵助手\n全部篇目 | [分类浏览] | 分类管理 | 应用设置\n分类浏览\n[新建]\n# 默认分类\n新篇: 新的正文\n# 甲\n甲一: 一\n# 示例篇目\n", before);
        }
    }
}
