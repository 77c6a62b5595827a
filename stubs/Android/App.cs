// Stand-in for Mono.Android (not served by NuGet here): the application, activities and contexts on the device folder.
using System;
using System.IO;
using Android.Content.Res;
using Android.OS;

namespace Android.App
{
    public class Application : Android.Content.Context
    {
        /// <summary>
        ///     The device folder (the device program's --data): app files, external files, storage, ids.
        /// </summary>
        public static string DataDirectory { get; set; } = ".device";

        public static Android.Content.Context Context { get; } = new Application();

        /// <summary>
        ///     A random hex value kept in the device folder, made the first time it is asked for.
        /// </summary>
        internal static string StableValue(string fileName, int length)
        {
            var path = Path.Combine(DataDirectory, fileName);
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(DataDirectory);
                File.WriteAllText(path, Convert.ToHexString(System.Security.Cryptography.RandomNumberGenerator.GetBytes(length / 2)).ToLowerInvariant());
            }
            return File.ReadAllText(path);
        }
    }

    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool MainLauncher { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>
        ///     The host starts the activity.
        /// </summary>
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }
}

namespace Android.Content
{
    public class ContentResolver
    {
    }

    public class Context
    {
        public AssetManager Assets { get; } = new AssetManager();

        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public Context ApplicationContext => Android.App.Application.Context;

        public void StartActivity(Intent intent) => Xamarin.Forms.Recorder.Record("intent: " + intent);

        public Java.IO.File GetExternalFilesDir(string type) =>
            Java.IO.File.Directory(Path.Combine(Android.App.Application.DataDirectory, "external", type));
    }
}

namespace Android.Content.Res
{
    public class AssetManager
    {
        /// <summary>
        ///     Reads the app's Assets folder.
        /// </summary>
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public static class Environment
    {
        public static readonly string DirectoryDownloads = "Download";
        public static readonly string DirectoryPictures = "Pictures";

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) =>
            Java.IO.File.Directory(Path.Combine(Android.App.Application.DataDirectory, "storage", type));
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        ///     The app's resource ids are already final here.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Java.IO
{
    public class File
    {
        readonly string path;

        public File(string path)
        {
            this.path = path;
        }

        internal static File Directory(string path)
        {
            System.IO.Directory.CreateDirectory(path);
            return new File(path);
        }

        public string AbsolutePath => Path.GetFullPath(path);

        public bool SetReadable(bool readable) => System.IO.File.Exists(path);
    }
}
