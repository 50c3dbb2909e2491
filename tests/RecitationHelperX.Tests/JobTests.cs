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
    }
}
