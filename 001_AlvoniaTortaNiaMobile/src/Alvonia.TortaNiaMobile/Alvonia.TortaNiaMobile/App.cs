/*
 * Sets the font sizes, builds the container into AppContainer, then opens MenuPage if a user model
 * is on the device and LoginPage otherwise.
 */
using Alvonia.TortaNiaMobile.Helpers;
using Alvonia.TortaNiaMobile.Views.Login;
using Alvonia.TortaNiaMobile.Views.Menu;
using Xamarin.Forms;

namespace Alvonia.TortaNiaMobile
{
    public class App : Application
    {
        public App()
        {
            UserDataHelper.SetAppFontSizeVariables();
            AppContainer.Container = new SimpleContainer().CreateContainer();

            MainPage = UserDataHelper.IsUserModelOnDevice() ? new MenuPage() : new LoginPage();
        }
    }
}
