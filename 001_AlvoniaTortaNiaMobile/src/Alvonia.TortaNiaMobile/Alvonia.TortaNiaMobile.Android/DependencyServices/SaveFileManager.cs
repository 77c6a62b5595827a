/*
 * Gives shared code file helpers on Android: folders are created under the app's external files
 * directory, bytes are written to a file there, and a file can be shown in a viewer app. SaveFile
 * does not create directories, so callers get a folder from GetFullPath or GetFullPathForImages
 * first.
 */
using Android.OS;
using Alvonia.TortaNiaMobile.Droid;
using Alvonia.TortaNiaMobile.DependencyServices;
using System;
using System.IO;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(Alvonia.TortaNiaMobile.Droid.DependencyServiceImplementations.SaveFileManager))]
namespace Alvonia.TortaNiaMobile.Droid.DependencyServiceImplementations
{
    public class SaveFileManager :ISaveFileManager
    {
        public string GetFullPath(string folder)
        {
            var directoryPath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads).AbsolutePath;
            // The path is the app-specific external directory, then "/", then folder;
            // CreateDirectory also creates any missing parent folders.
            var fullPath = Android.App.Application.Context.GetExternalFilesDir("").AbsolutePath + "/" + folder;
            if (!Directory.Exists(fullPath))
            {
                Directory.CreateDirectory(fullPath);
            }
            return fullPath;
        }

        public string GetFullPathForImages(string folder)
        {
            var directoryPath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).AbsolutePath;
            var fullPath = Android.App.Application.Context.GetExternalFilesDir("").AbsolutePath + "/" + folder;
            // Unlike GetFullPath, any failure here yields an empty string, which callers must
            // check for.
            try
            {
                if (!Directory.Exists(fullPath))
                {
                    Directory.CreateDirectory(fullPath);
                }
                return fullPath;
            }
            catch (System.Exception)
            {
                return string.Empty;
            }

        }
        public void OpenFile(string path)
        {
            Java.IO.File file = new Java.IO.File(path);
            file.SetReadable(true);

            var uri = Android.Net.Uri.FromFile(file);

            var intent = new Android.Content.Intent(Android.Content.Intent.ActionView);
            intent.SetDataAndType(uri, "video/*");
            // The activity is started through Forms.Context cast to MainActivity, which throws if
            // that context is another type.
            intent.SetFlags(Android.Content.ActivityFlags.GrantReadUriPermission | Android.Content.ActivityFlags.GrantPrefixUriPermission | Android.Content.ActivityFlags.NewDocument | Android.Content.ActivityFlags.NewTask);

            ((MainActivity)Forms.Context).StartActivity(intent);
        }

        public void SaveFile(byte[] file, string fileName, string path)
        {
            // WriteAllBytes replaces any existing file of that name.
            File.WriteAllBytes(System.IO.Path.Combine(path, fileName), file);
        }
    }
}
