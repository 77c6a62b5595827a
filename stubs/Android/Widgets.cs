// Stand-in for Mono.Android (not served by NuGet here): graphics, the native controls that the renderers style, and toasts.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
        }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        public static Color Black => new Color(0, 0, 0);

        public static Color White => new Color(255, 255, 255);

        public static Color Blue => new Color(0, 0, 255);

        public static Color Gray => new Color(136, 136, 136);

        public static Color LightGray => new Color(204, 204, 204);
    }

    public enum PaintFlags
    {
        UnderlineText = 0x8
    }

    public class Typeface
    {
        /// <summary>
        ///     Reads the font from the app's assets (fails when it is missing).
        /// </summary>
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
        {
            using (mgr.Open(path))
                return new Typeface();
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
    }

    public class GradientDrawable : Drawable
    {
        public Color Color { get; private set; }

        public float CornerRadius { get; private set; }

        public void SetColor(Color color) => Color = color;

        public void SetCornerRadius(float radius) => CornerRadius = radius;

        /// <summary>
        /// Does nothing here, so neither the width nor the color is kept, whereas Android's
        /// SetStroke gives the drawable a border of that width and color.
        /// </summary>
        public void SetStroke(int width, Color color)
        {
        }
    }
}

namespace Android.Views
{
    public enum GravityFlags
    {
        CenterVertical = 0x10
    }
}

namespace Android.Widget
{
    public class TextView
    {
        public Drawable Background { get; set; }

        public GravityFlags Gravity { get; set; }

        public Typeface Typeface { get; set; }

        public PaintFlags PaintFlags { get; set; }

        public Color CurrentTextColor { get; private set; }

        public Color CurrentHintTextColor { get; private set; }

        public int PaddingLeft { get; private set; }

        public int PaddingBottom { get; private set; }

        public void SetTextColor(Color color) => CurrentTextColor = color;

        public void SetHintTextColor(Color color) => CurrentHintTextColor = color;

        /// <summary>
        /// Keeps only the left and bottom values, so top and right are lost here, whereas Android's
        /// SetPadding sets all four sides.
        /// </summary>
        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingBottom = bottom;
        }
    }

    public class EditText : TextView
    {
    }

    public class Button : TextView
    {
    }

    public enum ToastLength
    {
        Short,
        Long
    }

    public class Toast
    {
        string text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

        public void Show() => Xamarin.Forms.Recorder.Record("toast: " + text);
    }
}
