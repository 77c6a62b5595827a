// Stand-in for Xamarin.Forms (not served by NuGet here): layouts (no measuring: the device program lists what they hold).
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
        public GridLength Height { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    public class ColumnDefinition
    {
        public GridLength Width { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    public class Grid : Layout<View>
    {
        static readonly BindableProperty RowProperty = new BindableProperty("Row");
        static readonly BindableProperty ColumnProperty = new BindableProperty("Column");

        public IList<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();

        public IList<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();

        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);

        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
    }

    public static class GridChildrenExtensions
    {
        /// <summary>
        ///     Grid.Children.Add(view, left, top).
        /// </summary>
        public static void Add(this IList<View> children, View view, int left, int top)
        {
            Grid.SetColumn(view, left);
            Grid.SetRow(view, top);
            children.Add(view);
        }
    }

    public class AbsoluteLayout : Layout<View>
    {
        static readonly BindableProperty LayoutBoundsProperty = new BindableProperty("LayoutBounds");
        static readonly BindableProperty LayoutFlagsProperty = new BindableProperty("LayoutFlags");

        public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);

        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);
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
