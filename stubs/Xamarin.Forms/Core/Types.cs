// Stand-in for Xamarin.Forms: value types, and the conversions that bindings and XAML make.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Xamarin.Forms
{
    /// <summary>
    /// Keeps only the given text; Xamarin.Forms' Color holds red, green, blue and alpha parsed from
    /// names or hex strings.
    /// </summary>
    public struct Color
    {
        public Color(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public static Color Default => new Color("Default");
        public override string ToString() => Name;
    }

    public struct Thickness
    {
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }
    }

    public enum LayoutAlignment
    {
        Start, Center, End, Fill
    }

    public struct LayoutOptions
    {
        public LayoutOptions(LayoutAlignment alignment, bool expands)
        {
            Alignment = alignment;
            Expands = expands;
        }

        public LayoutAlignment Alignment { get; }
        public bool Expands { get; }
        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);
    }

    public enum GridUnitType
    {
        Absolute, Star, Auto
    }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            GridUnitType = type;
        }

        public double Value { get; }
        public GridUnitType GridUnitType { get; }
    }

    public struct Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }
        public double Height { get; }
    }

    public abstract class ImageSource
    {
    }

    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }
    }

    public class Easing
    {
        public static readonly Easing CubicOut = new Easing();
    }

    public enum NamedSize
    {
        /// <summary>
        /// These values are point sizes that FromString returns directly for double properties; in
        /// Xamarin.Forms the members are ordinals and the size comes per platform from
        /// Device.GetNamedSize.
        /// </summary>
        Default = 14, Micro = 10, Small = 14, Medium = 17, Large = 22
    }

    public enum FontAttributes
    {
        None, Bold, Italic
    }

    public enum StackOrientation
    {
        Vertical, Horizontal
    }

    public enum TableIntent
    {
        Menu, Settings, Form, Data
    }

    public enum ListViewSelectionMode
    {
        None, Single
    }

    public enum TargetIdiom
    {
        Unsupported, Phone, Tablet, Desktop, TV, Watch
    }

    static class TypeConversion
    {
        public static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            if (value is string text)
                return FromString(text, type);
            if (type == typeof(string))
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            return Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }

        static object FromString(string text, Type type)
        {
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(double) && Enum.TryParse(text, out NamedSize size))
                return (double)size;
            if (type == typeof(Color))
                return new Color(text);
            if (type == typeof(ImageSource) || type == typeof(FileImageSource))
                return new FileImageSource { File = text };
            if (type == typeof(LayoutOptions))
                return typeof(LayoutOptions).GetField(text).GetValue(null);
            if (type == typeof(Thickness))
            {
                var n = text.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                return n.Length == 1 ? new Thickness(n[0], n[0], n[0], n[0])
                    : n.Length == 2 ? new Thickness(n[0], n[1], n[0], n[1])
                    : new Thickness(n[0], n[1], n[2], n[3]);
            }
            // Every length becomes a star length here, so "100" is a hundred stars and "Auto"
            // fails to parse; Xamarin.Forms reads plain numbers as absolute lengths and Auto as
            // automatic sizing.
            if (type == typeof(GridLength))
                return new GridLength(text == "*" ? 1 : double.Parse(text.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
            if (type == typeof(Type))
                return typeof(Element).Assembly.GetType("Xamarin.Forms." + text);
            if (type == typeof(object))
                return text;
            return Convert.ChangeType(text, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }
    }
}
