/*
 * Styles every Xamarin.Forms Button on Android, because the export attribute registers this
 * renderer for the base Button type and not a subclass. Once the base renderer has built the
 * native button, it swaps in a black rounded background, sets padding and makes the text white.
 */
using Alvonia.TortaNiaMobile.Droid.Renderers;
using Android.Content;
using Alvonia.TortaNiaMobile.Droid;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(Button), typeof(ButtonLoginRenderer))]
namespace Alvonia.TortaNiaMobile.Droid.Renderers
{
    public class ButtonLoginRenderer : ButtonRenderer
    {
        private const int MaxRGBValue = 255;

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            // Control is null until a native view exists, so styling is skipped then.
            if (Control != null)
            {
                int left = 15;
                int top = 10;
                int right = 15;
                int bottom = 15;

                var shape = new GradientDrawable();
                shape.SetColor(Color.Black);
                shape.SetCornerRadius(75);
                Control.Background = shape;
                Control.SetPadding(left, top, right, bottom);
                Control.SetTextColor(Color.White);
            }
        }
    }
}
