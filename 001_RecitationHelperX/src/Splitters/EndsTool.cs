/*
 * On iOS and macOS, every separator that contains a space gets an extra copy with each space
 * replaced by a no-break space (U+00A0), so both forms split the text. Other platforms get the
 * array back unchanged.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace RecitationHelperX.Splitters
{
    public static class EndsTool
    {
        public static string[] DealWithSpaces(string[] ends)
        {
            if (Device.RuntimePlatform != Device.iOS && Device.RuntimePlatform != Device.macOS)
                return ends;

            var list = new List<string>();
            foreach (var end in ends)
            {
                list.Add(end);
                if (end.Contains(" "))
                    list.Add(end.Replace(' ', '\xA0'));
            }
            return list.ToArray();
        }
    }
}
