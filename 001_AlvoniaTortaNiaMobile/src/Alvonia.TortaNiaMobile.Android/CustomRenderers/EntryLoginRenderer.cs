/*
 * Styles every Xamarin.Forms Entry on Android, because the renderer is exported for the base Entry
 * type. Each native field gets a light gray rounded background, black text, gray hint text and
 * vertically centered content.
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

[assembly: ExportRenderer(typeof(Entry), typeof(EntryLoginRenderer))]
namespace Alvonia.TortaNiaMobile.Droid.Renderers
{
    public class EntryLoginRenderer : EntryRenderer
    {

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                var shape = new GradientDrawable();
                shape.SetColor(Color.LightGray);
                shape.SetCornerRadius(75);
                // A stroke width of 0 draws no border, so only the fill shows.
                shape.SetStroke(0, Color.Black);
                Control.Gravity = GravityFlags.CenterVertical;
                Control.Background = shape;
                Control.SetTextColor(Color.Black);
                Control.SetHintTextColor(Color.Gray);
                // Padding is in raw pixels: 50 on the left and right, none at the top or bottom.
                Control.SetPadding(50, 0, 50, 0);
            }
        }
    }
}
