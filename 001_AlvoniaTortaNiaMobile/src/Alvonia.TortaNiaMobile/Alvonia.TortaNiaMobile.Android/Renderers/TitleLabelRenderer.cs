/*
 * Gives TitleLabel controls on Android a custom typeface loaded from the Fonts folder of the app
 * assets.
 */
using Android.Graphics;
using Alvonia.TortaNiaMobile.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Alvonia.TortaNiaMobile.CustomControls.TitleLabel), typeof( TitleLabelRenderer))]
namespace Alvonia.TortaNiaMobile.Droid.Renderers
{
    public class TitleLabelRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // The font is read from the assets again for each new native label; if the file is
                // absent, creating it throws.
                var font = Typeface.CreateFromAsset(Forms.Context.ApplicationContext.Assets,
                    "Fonts/Blogger_Sans.otf");
                Control.Typeface = font;
            }
        }
    }
}
