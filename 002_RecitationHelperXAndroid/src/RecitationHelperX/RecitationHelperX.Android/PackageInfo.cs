/*
 * Reports the installed app's version name from the package manager to shared code through
 * IPackageInfo.
 */
using RecitationHelperX.Utilities;
using Xamarin.Forms;

[assembly: Dependency(typeof(RecitationHelperX.Droid.PackageInfo))]
namespace RecitationHelperX.Droid
{
    public class PackageInfo : IPackageInfo
    {
        public string Version => MainActivity.Current.PackageManager.GetPackageInfo(MainActivity.Current.PackageName, 0).VersionName;
    }
}
