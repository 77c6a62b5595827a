/*
 * Makes HyperLinkLabel controls look like links on Android by giving the native text view blue
 * text and an underline once the base renderer has created it.
 */
using Android.Graphics;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Label = Xamarin.Forms.Label;

[assembly: ExportRenderer(typeof(Alvonia.TortaNiaMobile.CustomControls.HyperLinkLabel), typeof(Alvonia.TortaNiaMobile.Droid.Renderers.HyperLinkLabelRenderer))]
namespace Alvonia.TortaNiaMobile.Droid.Renderers
{
    public class HyperLinkLabelRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                TextView textView = Control;
                textView.SetTextColor(Android.Graphics.Color.Blue);
                // OR-ing in the underline flag keeps any paint flags already set.
                textView.PaintFlags = textView.PaintFlags | PaintFlags.UnderlineText;
            }
        }
    }
}
