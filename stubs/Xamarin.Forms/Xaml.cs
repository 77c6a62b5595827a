// Stand-in for Xamarin.Forms (not served by NuGet here): the XAML loader that the generated InitializeComponent calls.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions
    {
        Compile = 2
    }

    public sealed class XamlCompilationAttribute : Attribute
    {
        /// <summary>
        /// The option is ignored here; LoadFromXaml parses the embedded XAML at run time.
        /// </summary>
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions)
        {
        }
    }

    public static class Extensions
    {
        const string X = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string Forms = "http://xamarin.com/schemas/2014/forms";

        static readonly ConcurrentDictionary<Type, XElement> documents = new ConcurrentDictionary<Type, XElement>();

        /// <summary>
        ///     Fills view from the embedded .xaml whose x:Class is callingType.
        /// </summary>
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            var xaml = documents.GetOrAdd(callingType, type => type.Assembly.GetManifestResourceNames()
                .Where(name => name.EndsWith(".xaml"))
                .Select(name =>
                {
                    using (var stream = type.Assembly.GetManifestResourceStream(name))
                        return XDocument.Load(stream).Root;
                })
                .Single(root => (string)root.Attribute(XName.Get("Class", X)) == type.FullName));
            var loader = new Loader(view, callingType.Assembly);
            loader.Fill(view, xaml);
            ((Element)(object)view).NameScope = loader.Names;
            return view;
        }

        class Loader
        {
            readonly object root;
            readonly Assembly assembly;
            public readonly Dictionary<string, object> Names = new Dictionary<string, object>();

            public Loader(object root, Assembly assembly)
            {
                this.root = root;
                this.assembly = assembly;
            }

            object Create(XElement node)
            {
                switch (node.Name.LocalName)
                {
                    // Gives the Android value as a string, which is later converted to the
                    // property's type; Xamarin.Forms instead makes an OnPlatform object that holds
                    // a typed value per platform.
                    case "OnPlatform":
                        return (string)node.Attribute(Device.Android) ?? node.Elements()
                            .Where(on => (string)on.Attribute("Platform") == Device.Android)
                            .Select(on => (string)on.Attribute("Value")).FirstOrDefault();
                    case "DataTemplate":
                        var content = node.Elements().Single();
                        return new DataTemplate(() => Create(content));
                }
                var arguments = node.Element(XName.Get("Arguments", X))?.Elements().Select(Create).ToArray();
                var created = Activator.CreateInstance(ResolveType(node.Name), arguments);
                Fill(created, node);
                return created;
            }

            public void Fill(object target, XElement node)
            {
                foreach (var attribute in node.Attributes().Where(attribute => !attribute.IsNamespaceDeclaration))
                {
                    if (attribute.Name.NamespaceName != X)
                        SetAttribute(target, attribute.Name.LocalName, attribute.Value);
                    else if (attribute.Name.LocalName == "Name")
                    {
                        Names[attribute.Value] = target;
                        ((Element)target).StyleId = attribute.Value;
                    }
                }
                foreach (var child in node.Elements().Where(child => child.Name.NamespaceName != X))
                {
                    var dot = child.Name.LocalName.IndexOf('.');
                    if (dot > 0)
                        SetProperty(target, child.Name.LocalName.Substring(dot + 1), child.Elements().Select(Create).ToList());
                    else
                        SetProperty(target, target.GetType().GetCustomAttribute<ContentPropertyAttribute>().Name, new List<object> { Create(child) });
                }
            }

            static void SetProperty(object target, string name, List<object> values)
            {
                var property = target.GetType().GetProperty(name);
                if (property.CanWrite)
                    property.SetValue(target, Converter.Convert(values.Single(), property.PropertyType));
                else
                    foreach (var value in values)
                        ((IList)property.GetValue(target)).Add(value);
            }

            void SetAttribute(object target, string name, string value)
            {
                var dot = name.IndexOf('.');
                if (dot > 0)
                {
                    var setter = ResolveType(XName.Get(name.Substring(0, dot), Forms)).GetMethod("Set" + name.Substring(dot + 1));
                    setter.Invoke(null, new[] { target, Converter.Convert(value, setter.GetParameters()[1].ParameterType) });
                    return;
                }
                var targetEvent = target.GetType().GetEvent(name);
                if (targetEvent != null)
                {
                    var handler = root.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    targetEvent.AddEventHandler(target, Delegate.CreateDelegate(targetEvent.EventHandlerType, root, handler));
                    return;
                }
                // Only Binding is read as a markup extension here. Options after the path stay in
                // the path text, so {Binding Name, Mode=TwoWay} passes "Name, Mode=TwoWay" as the
                // path. Other extensions such as StaticResource reach the plain property setter as
                // text, whereas Xamarin.Forms evaluates them.
                if (value.StartsWith("{Binding"))
                {
                    ((BindableObject)target).SetBinding(new BindableProperty(name), value.Substring(8).TrimEnd('}').Trim());
                    return;
                }
                var property = target.GetType().GetProperty(name);
                property.SetValue(target, Converter.Convert(value, property.PropertyType));
            }

            Type ResolveType(XName name) => name.NamespaceName.StartsWith("clr-namespace:")
                ? assembly.GetType(name.NamespaceName.Substring(14) + "." + name.LocalName, true)
                : typeof(Element).Assembly.GetType("Xamarin.Forms." + name.LocalName, true);
        }
    }
}
