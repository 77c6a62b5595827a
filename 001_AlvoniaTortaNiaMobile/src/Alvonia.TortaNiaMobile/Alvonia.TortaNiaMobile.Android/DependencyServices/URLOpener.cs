/*
 * Opens a URL by parsing it into an Android Uri and starting a view intent from Singleton.Context,
 * letting the system choose the app that handles it.
 */
using Android.Content;
using Alvonia.TortaNiaMobile.DependencyServices;
using Alvonia.TortaNiaMobile.Helpers;
using System;

[assembly: Xamarin.Forms.Dependency(typeof(Alvonia.TortaNiaMobile.Droid.DependencyService.URLOpener))]
namespace Alvonia.TortaNiaMobile.Droid.DependencyService
{
    public  class URLOpener: IURLOpener
    {
        public void OpenUrl(string url)
        {
            var uri = Android.Net.Uri.Parse(url);
            var intent = new Intent(Intent.ActionView, uri);
            Singleton.Context.StartActivity(intent);
        }
    }
}
