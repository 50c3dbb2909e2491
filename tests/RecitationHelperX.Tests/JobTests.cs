using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android;
using Xamarin.Forms;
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

            Assert.StartsWith("1/6\n高效背诵利器\n", user.Screen);
            var main = (MasterDetailPage)user.App.MainPage;
            Assert.Equal("菜单\n背诵\n帮助\n关于\n", Host.Describe(main.Master));
            Assert.StartsWith("背诵助手\n[全部篇目] | 分类浏览 | 分类管理 | 应用设置\n全部篇目\n[新建]\n欢迎使用《背诵助手》: 把一段文字", Host.Describe(main.Detail));
        }

        [Fact]
        public void Welcome()
        {
            var user = new User().Start();
            var welcome = (CarouselPage)user.Page.Parent;
            user.Back();
            Assert.Same(welcome, user.App.ModalStack.Last());

            Assert.Equal(6, welcome.Children.Count);
            welcome.CurrentPage = welcome.Children[5];
            user.Tap("开始背诵");
            user.Saved("Patterns of Culture");
            var list = "全部篇目\n[新建]\n欢迎使用《背诵助手》: 把一段文字隔字或隔句设空，用大脑记忆力填空，然后对调设空的内容，再次填空……如此反复，可以激发和强化对这段文字的记忆，对背诵有很大的帮助。\n" +
                "春江花月夜 - 张若虚: 春江潮水连海平，海上明月共潮生。\n琵琶行 - 白居易: 元和十年，余左迁九江郡司马。";
            Assert.Contains(list, user.Screen);
            user.Tab("分类浏览");
            Assert.Contains("# 示例篇目\n春江花月夜 - 张若虚", user.Screen);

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
            user.Back();
            Assert.StartsWith("背诵助手\n[全部篇目]", user.Screen);
            user.OpenMenu("帮助");
            user.OpenMenu("背诵");
            Assert.StartsWith("背诵助手\n[全部篇目]", user.Screen);
        }

        [Fact]
        public void About()
        {
            var user = Welcomed();
            user.OpenMenu("关于");
            var manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;
            Assert.Contains("\n版本：" + (string)manifest.Attribute(XName.Get("versionName", "http://schemas.android.com/apk/res/android")) + "\n", user.Screen);

            user.Tap("打开介绍页");
            Assert.StartsWith("1/6\n高效背诵利器", user.Screen);
            user.Back();
            Assert.StartsWith("关于\n", user.Screen);
        }

        [Fact]
        public void AllRecitations()
        {
            var user = Welcomed(Recitation("标记", "　⤃春江⤂潮水连海平 \n第二段"));
            user.Sees("全部篇目\n[新建]\n标记: 春江潮水连海平\n春江花月夜 - 张若虚: 春江潮水连海平，海上明月共潮生。\n");
        }

        [Fact]
        public void ByCategory()
        {
            var user = Welcomed(Recitation("甲一", "一", "甲"), Recitation("乙一", "二", "乙"), Recitation("甲二", "三", "甲"));
            user.Tab("分类浏览");
            user.Sees("分类浏览\n[新建]\n# 甲\n甲一: 一\n甲二: 三\n# 乙\n乙一: 二\n# 示例篇目\n春江花月夜 - 张若虚");
        }

        [Fact]
        public void Add()
        {
            var user = Welcomed();
            user.Tab("分类浏览");
            user.Tap("新建");
            Assert.Equal("编辑\n[取消] [保存]\n# 基本信息\n标题：\n请输入标题\n分类：\n默认分类\n语言：\n中文\n# 正文内容\n点击编辑正文\n", user.Screen);
            user.Tap("保存");
            Assert.Equal("请输入标题。", user.Alert().Message);
            user.Answer("确定");
            user.Find<Entry>().Text = "新篇";
            user.Tap("保存");
            Assert.Equal("请输入正文。", user.Alert().Message);
            user.Answer("确定");

            user.Tap("点击编辑正文");
            user.Js("document.getElementById('editor').textContent = 'Hello world\\nsecond'");
            user.Answer("确定");
            user.Tap("完成");
            user.Tap("分类：");
            user.Tap("示例篇目");
            user.Find<Picker>().SelectedIndex = 1;
            user.Tap("保存");

            user.Sees("分类浏览\n[新建]\n# 示例篇目\n新篇: Hello world\n春江花月夜");
            user.Tab("全部篇目");
            Assert.Contains("[新建]\n新篇: Hello world\n欢迎使用", user.Screen);
            user.Saved("新篇");
            Assert.Matches("^\\[\\{\"Id\":\"[^\"]+\",\"Title\":\"新篇\",\"Language\":0,\"Content\":\"Hello world\\\\nsecond\",\"Category\":\"示例篇目\"\\}", File.ReadAllText(user.File("recitations.dat")));
        }

        [Fact]
        public void Edit()
        {
            var user = Welcomed(Recitation("独篇", "内容", "甲"));
            user.RowMenu("独篇", "编辑");
            Assert.Contains("标题：\n独篇\n分类：\n甲\n语言：\n中文\n", user.Screen);
            user.Find<Entry>().Text = "独篇二";
            user.Tap("分类：");
            user.Tap("示例篇目");
            user.Tap("保存");
            user.Tab("分类浏览");
            user.Sees("[新建]\n# 示例篇目\n独篇二: 内容\n春江花月夜");
            Assert.DoesNotContain("# 甲", user.Screen);

            user.RowMenu("独篇二", "编辑");
            user.Find<Entry>().Text = "改了";
            user.Tap("取消");
            Assert.Equal("确定放弃所有更改？", user.Alert().Message);
            user.Answer("取消");
            Assert.StartsWith("编辑\n", user.Screen);
            user.Back();
            user.Answer("确定");
            Assert.Contains("独篇二: 内容", user.Screen);

            user.RowMenu("独篇二", "编辑");
            user.Tap("取消");
            Assert.StartsWith("背诵助手\n", user.Screen);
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
            Assert.Equal("请输入分类名称。", user.Alert().Message);
            user.Answer("确定");
            user.Tap("新建");
            user.Prompt("随便", "取消");
            Assert.StartsWith("选择分类\n", user.Screen);
            user.Tap("新建");
            user.Prompt("新分类", "确定");
            Assert.Contains("分类：\n新分类\n", user.Screen);

            user.Tap("分类：");
            user.Tap("示例篇目");
            Assert.Contains("分类：\n示例篇目\n", user.Screen);
            user.Tap("分类：");
            user.Tap("取消");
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
            Assert.Equal(new[] { "取消", "删除", "移至其他分类" }, sheet.Buttons);
            sheet.Answer("移至其他分类");
            user.Tap("甲");
            Assert.StartsWith("未进行任何更改", user.Alert().Message);
            user.Answer("确定");

            user.RowMenu("甲", "移至");
            user.Tap("示例篇目");
            Assert.Equal("确定将“甲”分类中的 1 篇内容移至“示例篇目”分类吗？", user.Alert().Message);
            user.Answer("移动");
            Assert.EndsWith("分类管理\n示例篇目: 包含 5 篇\n", user.Screen);
            user.Saved(data => !data.Contains("\"甲\""));

            user.RowMenu("示例篇目", "删除");
            Assert.Equal("确定删除“示例篇目”分类及其中的 5 篇内容吗？", user.Alert().Message);
            user.Answer("删除");
            Assert.EndsWith("分类管理\n", user.Screen);
            user.Saved(data => data == "[]");
        }

        [Fact]
        public void Guide()
        {
            var user = Welcomed();
            user.Tap("春江花月夜 - 张若虚");
            Assert.Equal("春江花月夜 - 张若虚\n# 原文\n查看原文\n# 字词设空\n固定隔字词设空\n随机字词设空\n# 句子设空\n固定隔句设空\n随机句子设空\n" +
                "# 首字词提示\n句首字词提示\n段首字词提示\n# 自定义\n自定义设空\n", user.Screen);
            user.Back();
            user.Tab("分类浏览");
            user.Tap("Patterns of Culture");
            Assert.StartsWith("Patterns of Culture\n# 原文\n", user.Screen);
        }

        [Fact]
        public void Original()
        {
            var user = Welcomed(Recitation("标记", "春江⤃潮水⤂连海平\n海上明月共潮生"));
            user.Tap("标记");
            user.Tap("查看原文");
            Assert.Equal("标记\n春江潮水连海平\n海上明月共潮生\n", user.Screen);
            Assert.Equal(18, user.Find<Label>().FontSize);
        }
    }
}
