using RecitationHelperX.Utilities;

namespace RecitationHelperX.Droid
{
    public class PackageInfo : IPackageInfo
    {
        public string Version => MainActivity.Current.PackageManager.GetPackageInfo(MainActivity.Current.PackageName, 0).VersionName;
    }
}
