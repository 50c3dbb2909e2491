/*
 * Turns a recitation's content into a one-line detail: the first line, trimmed of whitespace and
 * then of leading ideographic spaces.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace RecitationHelperX.Converters
{
    public class ContentToDetailConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var content = (string) value;
            content = content ?? string.Empty;
            var detail = string.Empty;
            var paragraphs = content.Split('\n');
            // Split always yields at least one element, so null or empty content gives an empty
            // detail.
            if (paragraphs.Length > 0)
            {
                detail = paragraphs[0].Trim().TrimStart('　');
            }
            return detail;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
