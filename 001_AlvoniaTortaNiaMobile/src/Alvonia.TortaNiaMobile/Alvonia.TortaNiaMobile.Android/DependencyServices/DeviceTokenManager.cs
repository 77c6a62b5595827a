/*
 * Returns the device's ANDROID_ID secure setting as its token, read through the content resolver
 * of Singleton.Context, which must be set before this call.
 */
using Android.Provider;
using Alvonia.TortaNiaMobile.DependencyServices;
using Alvonia.TortaNiaMobile.Helpers;

[assembly: Xamarin.Forms.Dependency(typeof(Alvonia.TortaNiaMobile.Droid.DependencyService.DeviceTokenManager))]
namespace Alvonia.TortaNiaMobile.Droid.DependencyService
{
    public class DeviceTokenManager: IDeviceTokenManager
    {
        public string GetDeviceToken()
        {
            return Settings.Secure.GetString(Singleton.Context.ContentResolver, Settings.Secure.AndroidId);
        }

    }
}
