/*
 * Converts both ways between RecitationLanguage and a display label. Any value other than Chinese
 * shows the second label, and any string other than the first label converts back to English.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using static RecitationHelperX.Models.RecitationLanguage;

namespace RecitationHelperX.Converters
{
    public class LanguageEnumToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            (RecitationHelperX.Models.RecitationLanguage) value == Chinese ? "中文" : "英文";

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            (string) value == "中文" ? Chinese : English;
    }
}
