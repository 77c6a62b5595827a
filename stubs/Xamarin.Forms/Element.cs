// Stand-in for Xamarin.Forms (not served by NuGet here): elements, the element tree and name scopes.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public abstract class Element : BindableObject
    {
        internal Dictionary<string, object> NameScope;

        public Element Parent { get; set; }

        /// <summary>
        ///     The element's x:Name (set by the XAML loader).
        /// </summary>
        public string StyleId { get; set; }

        public string ClassId { get; set; }

        /// <summary>
        ///     The elements shown inside this one.
        /// </summary>
        public virtual IEnumerable<Element> LogicalChildren => Enumerable.Empty<Element>();

        /// <summary>
        ///     The elements that take this one's binding context.
        /// </summary>
        internal virtual IEnumerable<Element> ContextChildren => LogicalChildren;

        internal T Adopt<T>(T child) where T : Element
        {
            if (child != null)
            {
                child.Parent = this;
                child.InheritBindingContext(BindingContext);
            }
            return child;
        }

        protected override void OnBindingContextChanged()
        {
            foreach (var child in ContextChildren.ToList())
                child.InheritBindingContext(BindingContext);
        }
    }

    /// <summary>
    ///     A collection whose items become children of its owner.
    /// </summary>
    class ElementCollection<T> : Collection<T> where T : Element
    {
        readonly Element owner;

        public ElementCollection(Element owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            owner.Adopt(item);
        }
    }

    public interface INavigation
    {
        Task<Page> PopAsync();
    }

    public class VisualElement : Element
    {
        public bool IsEnabled { get; set; } = true;

        public bool IsVisible { get; set; } = true;

        public double Opacity { get; set; }

        public Color BackgroundColor { get; set; }

        public double WidthRequest { get; set; }

        public double HeightRequest { get; set; }

        public double MinimumHeightRequest { get; set; }

        public INavigation Navigation { get; }

        public bool Focus() => IsEnabled;
    }

    public class View : VisualElement
    {
        public View()
        {
            GestureRecognizers = new ElementCollection<TapGestureRecognizer>(this);
        }

        public Thickness Margin { get; set; }

        public LayoutOptions HorizontalOptions { get; set; }

        public LayoutOptions VerticalOptions { get; set; }

        public IList<TapGestureRecognizer> GestureRecognizers { get; }

        internal override IEnumerable<Element> ContextChildren => LogicalChildren.Concat(GestureRecognizers);
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) =>
            element.NameScope != null && element.NameScope.TryGetValue(name, out var found) ? (T)found : default;
    }
}
