/*
 * Welcomes the current device login by name; Continue replaces the app's main page with MenuPage.
 */
using Alvonia.TortaNiaMobile.Commons.Interfaces.ViewModels;
using Alvonia.TortaNiaMobile.Helpers;
using Alvonia.TortaNiaMobile.Views.Menu;
using Xamarin.Forms;

namespace Alvonia.TortaNiaMobile.ViewModels
{
    public class NewUserScreenViewModel : BaseViewModel, INewUserScreenViewModel
    {
        /// <summary>
        /// Recomputed on each read from the stored login, so it follows a changed current user.
        /// </summary>
        public string WelcomeText => string.Format("¡Bienvenido, {0}!", UserDataHelper.GetUserDeviceLogin().UserName);

        public void Continue()
        {
            Application.Current.MainPage = new MenuPage();
        }
    }
}
