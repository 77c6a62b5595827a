// Stand-in for Xamarin.Forms (not served by NuGet here): Device, DependencyService, the attributes the app puts on its assembly, and the record of what leaves the app.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Xamarin.Forms
{
    public static class Device
    {
        public const string Android = "Android";

        /// <summary>
        ///     The app's main thread (captured when the Application is created on it).
        /// </summary>
        internal static SynchronizationContext MainThread;

        public static void BeginInvokeOnMainThread(Action action) =>
            (MainThread ?? new SynchronizationContext()).Post(state => action(), null);

        public static void OpenUri(Uri uri) => Recorder.Record("open: " + uri.AbsoluteUri);
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType)
        {
            Implementor = implementorType;
        }

        public Type Implementor { get; }
    }

    public static class DependencyService
    {
        static readonly ConcurrentDictionary<Type, object> instances = new ConcurrentDictionary<Type, object>();

        /// <summary>
        ///     The one instance of the [assembly: Dependency] type that implements T.
        /// </summary>
        public static T Get<T>() where T : class
        {
            var implementor = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(assembly => assembly.GetCustomAttributes<DependencyAttribute>())
                .Select(dependency => dependency.Implementor)
                .LastOrDefault(type => typeof(T).IsAssignableFrom(type));
            return implementor == null ? null : (T)instances.GetOrAdd(implementor, type => Activator.CreateInstance(type, true));
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type handler, Type target)
        {
            HandlerType = handler;
            TargetType = target;
        }

        public Type HandlerType { get; }

        public Type TargetType { get; }
    }

    public class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    ///     What leaves the app (alerts, the browser, and from the Android platform: activities,
    ///     toasts, badges), one line each, in order, until the host drains them.
    /// </summary>
    public static class Recorder
    {
        static readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();

        public static void Record(string line) => lines.Enqueue(line);

        public static List<string> Drain()
        {
            var drained = new List<string>();
            while (lines.TryDequeue(out var line))
                drained.Add(line);
            return drained;
        }
    }
}
