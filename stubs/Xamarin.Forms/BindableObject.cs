// Stand-in for Xamarin.Forms (not served by NuGet here): bindable objects, bindings and value conversion.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Xamarin.Forms
{
    public class BindableProperty
    {
        internal BindableProperty(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }

    public class Binding
    {
        public Binding(string path, string stringFormat = null)
        {
            Path = path;
            StringFormat = stringFormat;
        }

        public string Path { get; }

        public string StringFormat { get; }
    }

    /// <summary>
    ///     Holds the binding context (inherited down the tree unless set) and applies the bindings
    ///     by property name whenever the context or one of its properties changes.
    /// </summary>
    public abstract class BindableObject
    {
        readonly Dictionary<string, Binding> bindings = new Dictionary<string, Binding>();
        object bindingContext;
        bool bindingContextSet;

        public object BindingContext
        {
            get => bindingContext;
            set
            {
                bindingContextSet = true;
                ChangeBindingContext(value);
            }
        }

        internal void InheritBindingContext(object value)
        {
            if (!bindingContextSet)
                ChangeBindingContext(value);
        }

        void ChangeBindingContext(object value)
        {
            if (bindingContext is INotifyPropertyChanged old)
                old.PropertyChanged -= ContextPropertyChanged;
            bindingContext = value;
            if (value is INotifyPropertyChanged now)
                now.PropertyChanged += ContextPropertyChanged;
            ApplyBindings(null);
            OnBindingContextChanged();
        }

        protected virtual void OnBindingContextChanged()
        {
        }

        void ContextPropertyChanged(object sender, PropertyChangedEventArgs e) => ApplyBindings(e.PropertyName);

        void ApplyBindings(string changedProperty)
        {
            KeyValuePair<string, Binding>[] all;
            lock (bindings)
                all = bindings.ToArray();
            foreach (var binding in all)
                if (string.IsNullOrEmpty(changedProperty) || binding.Value.Path == changedProperty)
                    Apply(binding.Key, binding.Value);
        }

        void Apply(string propertyName, Binding binding)
        {
            var value = bindingContext;
            if (value == null)
                return;
            value = value.GetType().GetProperty(binding.Path)?.GetValue(value);
            if (binding.StringFormat != null)
                value = string.Format(binding.StringFormat, value);
            var property = GetType().GetProperty(propertyName);
            property.SetValue(this, Converter.Convert(value, property.PropertyType));
        }

        public void SetBinding(BindableProperty targetProperty, string path) => SetBinding(targetProperty, new Binding(path));

        public void SetBinding(BindableProperty targetProperty, Binding binding)
        {
            lock (bindings)
                bindings[targetProperty.PropertyName] = binding;
            Apply(targetProperty.PropertyName, binding);
        }
    }

    /// <summary>
    ///     Converts bound values and XAML attribute texts to the type of the property they are set on.
    /// </summary>
    static class Converter
    {
        internal static object Convert(object value, Type type)
        {
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            if (value is string text)
                return FromString(text.Trim(), type);
            if (type == typeof(string))
                return value.ToString();
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        static object FromString(string text, Type type)
        {
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(double) && text == "Default")
                return 14d;
            if (type == typeof(Color))
                return text.StartsWith("#") ? Color.FromHex(text) : typeof(Color).GetField(text).GetValue(null);
            if (type == typeof(LayoutOptions))
                return typeof(LayoutOptions).GetField(text).GetValue(null);
            if (type == typeof(ImageSource) || type == typeof(FileImageSource))
                return new FileImageSource { File = text };
            if (type == typeof(GridLength))
            {
                if (text.Equals("Auto", StringComparison.OrdinalIgnoreCase))
                    return GridLength.Auto;
                if (text.EndsWith("*"))
                    return new GridLength(text == "*" ? 1 : Number(text.TrimEnd('*')), GridUnitType.Star);
                return new GridLength(Number(text));
            }
            if (type == typeof(Thickness))
            {
                var n = text.Split(',').Select(Number).ToArray();
                return n.Length == 1 ? new Thickness(n[0]) : new Thickness(n[0], n[1], n[2], n[3]);
            }
            if (type == typeof(Rectangle))
            {
                var n = text.Split(',').Select(Number).ToArray();
                return new Rectangle(n[0], n[1], n[2], n[3]);
            }
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);
    }
}
