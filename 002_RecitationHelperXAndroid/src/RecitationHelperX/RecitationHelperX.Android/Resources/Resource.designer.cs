// The ids of Resources/, as Xamarin.Android's build keeps them in C#.
namespace RecitationHelperX.Droid
{
    public partial class Resource
    {
        public partial class Layout
        {
            public const int Tabbar = 0x7f0a0000;
            public const int Toolbar = 0x7f0a0001;
        }
    }
}
