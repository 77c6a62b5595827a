// Stand-in for Xamarin.Forms (not served by NuGet here): value types, enums and image sources.
using System.Globalization;

namespace Xamarin.Forms
{
    public struct Color
    {
        /// <summary>
        /// Components are stored as given in this stub, while Xamarin.Forms clamps each one to the
        /// range 0 to 1.
        /// </summary>
        public Color(double r, double g, double b, double a = 1)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public double R { get; }

        public double G { get; }

        public double B { get; }

        public double A { get; }

        public static readonly Color Black = new Color(0, 0, 0);
        public static readonly Color White = new Color(1, 1, 1);
        public static readonly Color Red = new Color(1, 0, 0);
        public static readonly Color Gray = new Color(128 / 255d, 128 / 255d, 128 / 255d);
        public static readonly Color LightGray = new Color(211 / 255d, 211 / 255d, 211 / 255d);
        public static readonly Color Transparent = new Color(1, 1, 1, 0);

        /// <summary>
        ///     #RRGGBB.
        /// </summary>
        public static Color FromHex(string hex)
        {
            // Only six-digit hex is read as meant here. #FFF parses to 0xFFF, giving red 0, green
            // 15/255 and blue 1, and the alpha of #AARRGGBB is dropped. Xamarin.Forms also reads
            // #RGB, #ARGB and #AARRGGBB.
            var rgb = uint.Parse(hex.TrimStart('#'), NumberStyles.HexNumber);
            return new Color((rgb >> 16 & 255) / 255d, (rgb >> 8 & 255) / 255d, (rgb & 255) / 255d);
        }
    }

    public struct Thickness
    {
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize)
        {
        }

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
        Start,
        Center,
        End,
        Fill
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
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);
    }

    public enum GridUnitType
    {
        Absolute,
        Star,
        Auto
    }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type = GridUnitType.Absolute)
        {
            Value = value;
            GridUnitType = type;
        }

        public double Value { get; }

        public GridUnitType GridUnitType { get; }

        public static readonly GridLength Auto = new GridLength(1, GridUnitType.Auto);
    }

    public struct Rectangle
    {
        public Rectangle(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; }

        public double Y { get; }

        public double Width { get; }

        public double Height { get; }
    }

    public enum AbsoluteLayoutFlags
    {
        PositionProportional = 3,
        All = 15
    }

    public enum StackOrientation
    {
        Horizontal = 1
    }

    public enum FontAttributes
    {
        Bold = 1
    }

    public enum TextAlignment
    {
        Center = 1
    }

    public enum TextType
    {
        Html = 1
    }

    public enum TextDecorations
    {
        Underline = 1
    }

    public enum SeparatorVisibility
    {
        None = 1
    }

    public enum ListViewCachingStrategy
    {
        RecycleElement = 1
    }

    public abstract class ImageSource
    {
        public static implicit operator ImageSource(string source) => new FileImageSource { File = source };
    }

    public class FileImageSource : ImageSource
    {
        public string File { get; set; }

        public static implicit operator FileImageSource(string file) => new FileImageSource { File = file };
    }
}
