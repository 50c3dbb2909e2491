/*
 * Answers platform and screen questions using the Xamarin.Forms Device class.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace RecitationHelperX.Utilities
{
    public static class DeviceUtility
    {
        /// <summary>
        /// Returns the value given for the running platform, with UWP defaulting to default(T). Any
        /// other platform, macOS included, throws NotImplementedException.
        /// </summary>
        public static T OnPlatform<T>(T iOS, T Android, T UWP = default)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS: return iOS;
                case Device.Android: return Android;
                case Device.UWP: return UWP;
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Tablet, desktop and TV idioms count as large screens, while phones and unknown idioms do
        /// not.
        /// </summary>
        public static bool OnLargeScreen
        {
            get
            {
                return
                    Device.Idiom == TargetIdiom.Tablet ||
                    Device.Idiom == TargetIdiom.Desktop ||
                    Device.Idiom == TargetIdiom.TV;
            }
        }
        
        public static bool WiderHorizontalCellPaddingOniOS
        {
            get
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // Uses the shorter scaled side, so orientation does not matter. The result is
                    // true only on iOS when that side is between 400 and 600 inclusive.
                    var size = Math.Min(Device.Info.ScaledScreenSize.Width, Device.Info.ScaledScreenSize.Height);
                    if (size >= 400 && size <= 600)
                        return true;
                }
                return false;
            }
        }
    }
}
