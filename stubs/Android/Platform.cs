// Stand-in for Xamarin.Forms.Platform.Android (not served by NuGet here): the activity that loads the app, and the renderers made for shown elements and rows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.OS;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static global::Android.Content.Context Context { get; private set; }

        public static void Init(global::Android.Content.Context activity, Bundle bundle)
        {
            Context = activity;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        /// <summary>
        ///     Makes the renderers of each page that comes on screen, then starts the application.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            application.PageAppearing += (sender, page) => Platform.CreateRenderers(page);
            application.SendStart();
        }
    }

    public static class Platform
    {
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        static Dictionary<Type, Type> exported;

        public static IVisualElementRenderer GetRenderer(VisualElement element) => renderers.TryGetValue(element, out var renderer) ? renderer : null;

        /// <summary>
        ///     Gives each element that has none the renderer exported for its type or its nearest base type
        ///     ([assembly: ExportRenderer]; of two for one type, the last found).
        /// </summary>
        internal static void CreateRenderers(Element element)
        {
            exported ??= AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly => assembly.GetCustomAttributes<ExportRendererAttribute>())
                .GroupBy(export => export.HandlerType)
                .ToDictionary(group => group.Key, group => group.Last().TargetType);
            if (element is VisualElement visual && GetRenderer(visual) == null)
            {
                var type = element.GetType();
                while (type != null && !exported.ContainsKey(type))
                    type = type.BaseType;
                if (type != null)
                {
                    var renderer = (IVisualElementRenderer)Activator.CreateInstance(exported[type]);
                    renderers.AddOrUpdate(visual, renderer);
                    renderer.SetElement(visual);
                }
            }
            if (element is ListView list)
            {
                list.ItemAppearing -= RowAppearing;
                list.ItemAppearing += RowAppearing;
            }
            foreach (var child in element.LogicalChildren.ToList())
                CreateRenderers(child);
        }

        /// <summary>
        ///     A row comes on screen: its views get their renderers.
        /// </summary>
        static void RowAppearing(object sender, ItemVisibilityEventArgs e) =>
            CreateRenderers(((ListView)sender).Cells.First(cell => cell.BindingContext == e.Item));
    }

    public interface IVisualElementRenderer
    {
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
    }

    public abstract class ViewRenderer<TView, TNativeView> : IVisualElementRenderer where TView : View where TNativeView : new()
    {
        public TNativeView Control { get; private set; }

        public void SetElement(VisualElement element)
        {
            Control = new TNativeView();
            OnElementChanged(new ElementChangedEventArgs<TView>());
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
    }

    public class EntryRenderer : ViewRenderer<Entry, global::Android.Widget.EditText>
    {
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
    }
}
