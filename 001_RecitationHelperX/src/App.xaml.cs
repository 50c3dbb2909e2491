/*
 * Builds the app: it applies the default theme before loading XAML, starts loading recitations
 * without waiting for them, and picks the root page by platform, using a tab page inside
 * navigation on macOS.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using RecitationHelperX.Models;
using RecitationHelperX.Views;
using RecitationHelperX.Styles;

namespace RecitationHelperX
{
	public partial class App : Application
	{
		#region UI状态
		public static bool DarkTheme { get; set; } = false;
		#endregion

		#region 初始化
		public App ()
		{
			Resources = new DefaultTheme();
			InitializeComponent ();
			var taskLoad = RecitationRepository.LoadAsync();
			if (Device.RuntimePlatform == "macOS") {
				taskLoad.ContinueWith(
					async (t) => {
						// When loading returns false, sample recitations are imported; on other
						// platforms this constructor never imports samples.
						if (!taskLoad.Result) {
							await SampleRepository.ImportSamplesAsync ();
						} 
					}, TaskScheduler.FromCurrentSynchronizationContext ()); // 在界面线程上修改列表
				MainPage = new NavigationPage (new TabsPage ());
			} else {
				MainPage = new MainPage ();
			}
		}
		#endregion

		#region 状态移动
		protected override void OnStart ()
		{
		}

		protected override void OnSleep ()
		{
		}

		protected override void OnResume ()
		{
		}
		#endregion
	}
}
