/*
 * Launcher activity: it starts Realm, stores itself as Singleton.Context, starts Xamarin.Forms and
 * then loads App, in that order, because App's constructor already builds pages.
 */
using Alvonia.TortaNiaMobile.Helpers;
using Android.App;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace Alvonia.TortaNiaMobile.Droid
{
    [Activity(Label = "What's New", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            RealmModuleInitializer.Initialize();
            Singleton.Context = this;
            global::Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App());
        }
    }
}
