/*
 * Shows Android toasts for IToast and is registered through the Xamarin.Forms dependency
 * attribute. Both alerts use Singleton.Context, which MainActivity sets before the app loads.
 */
using Alvonia.TortaNiaMobile.Helpers;
using Alvonia.TortaNiaMobile.Services;
using Android.Widget;

[assembly: Xamarin.Forms.Dependency(typeof(Alvonia.TortaNiaMobile.Droid.DependencyService.ToastAndroid))]
namespace Alvonia.TortaNiaMobile.Droid.DependencyService
{
    public class ToastAndroid : IToast
    {
        public void LongAlert(string message)
        {
            Toast.MakeText(Singleton.Context, message, ToastLength.Long).Show();
        }

        public void ShortAlert(string message)
        {
            Toast.MakeText(Singleton.Context, message, ToastLength.Short).Show();
        }
    }
}
