// Stand-in for Xamarin.Forms (not served by NuGet here): the views, with the members through which the user acts on them.
using System;

namespace Xamarin.Forms
{
    public class Label : View
    {
        public static readonly BindableProperty TextProperty = new BindableProperty(nameof(Text));

        public string Text { get; set; }

        public Color TextColor { get; set; }

        public double FontSize { get; set; }

        public FontAttributes FontAttributes { get; set; }

        public TextAlignment HorizontalTextAlignment { get; set; }

        public TextAlignment VerticalTextAlignment { get; set; }

        public TextType TextType { get; set; }

        public TextDecorations TextDecorations { get; set; }
    }

    public class Entry : View
    {
        /// <summary>
        /// Setting Text raises no TextChanged event in this stub, unlike the Xamarin.Forms Entry.
        /// </summary>
        public string Text { get; set; }

        public string Placeholder { get; set; }

        public Color PlaceholderColor { get; set; }

        public bool IsPassword { get; set; }

        public double FontSize { get; set; }

        public FontAttributes FontAttributes { get; set; }

        public event EventHandler Completed;

        /// <summary>
        ///     The keyboard's done key.
        /// </summary>
        public void SendCompleted() => Completed?.Invoke(this, EventArgs.Empty);
    }

    public class Button : View
    {
        public string Text { get; set; }

        public double FontSize { get; set; }

        public event EventHandler Clicked;

        public void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public class Image : View
    {
        public ImageSource Source { get; set; }
    }

    public class BoxView : View
    {
        public Color Color { get; set; }
    }

    public class ActivityIndicator : View
    {
        public Color Color { get; set; }

        public bool IsRunning { get; set; }
    }
}
