// Stand-in for Xamarin.Forms (not served by NuGet here): layouts (no measuring or placing: the device program lists what they hold).
using System.Collections.Generic;

namespace Xamarin.Forms
{
    [ContentProperty("Children")]
    public class Layout<T> : View where T : View
    {
        public Layout()
        {
            Children = new ElementCollection<T>(this);
        }

        public IList<T> Children { get; }

        public Thickness Padding { get; set; }

        public override IEnumerable<Element> LogicalChildren => Children;
    }

    public class StackLayout : Layout<View>
    {
        public StackOrientation Orientation { get; set; }
    }

    public class RowDefinition
    {
        public GridLength Height { get; set; }
    }

    public class ColumnDefinition
    {
        public GridLength Width { get; set; }
    }

    public class Grid : Layout<View>
    {
        public IList<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();

        public IList<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();

        /// <summary>
        /// Empty here, so nothing is kept; Xamarin.Forms stores the row and column as attached
        /// properties.
        /// </summary>
        public static void SetRow(BindableObject bindable, int value)
        {
        }

        public static void SetColumn(BindableObject bindable, int value)
        {
        }
    }

    /// <summary>
    /// Left and top are ignored here; in Xamarin.Forms this overload places the view at that column
    /// and row.
    /// </summary>
    public static class GridChildrenExtensions
    {
        /// <summary>
        ///     Grid.Children.Add(view, left, top).
        /// </summary>
        public static void Add(this IList<View> children, View view, int left, int top) => children.Add(view);
    }

    public class AbsoluteLayout : Layout<View>
    {
        public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds)
        {
        }

        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags)
        {
        }
    }

    [ContentProperty("Content")]
    public class ContentView : View
    {
        View content;

        public View Content
        {
            get => content;
            set => content = Adopt(value);
        }

        public Thickness Padding { get; set; }

        public override IEnumerable<Element> LogicalChildren => content == null ? new Element[0] : new Element[] { content };
    }

    public class ScrollView : ContentView
    {
    }

    public class Frame : ContentView
    {
        public float CornerRadius { get; set; }
    }
}
