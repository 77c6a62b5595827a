/*
 * Navigation bar view whose title and button font sizes come from UserDataHelper at construction,
 * while callers set the title and button text afterward. Taps either pop the current page, open
 * the SSO URL in the system browser, or reveal the menu flyout.
 */
using System;
using Alvonia.TortaNiaMobile.Helpers;
using Alvonia.TortaNiaMobile.Views.Menu;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Alvonia.TortaNiaMobile.Views.NavBar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavBarView : ContentView
    {
        public NavBarView()
        {
            InitializeComponent();
            // These sizes are read once here, so a bar that is already built keeps its sizes if
            // the helper values change later.
            TitleLabel.FontSize = UserDataHelper.MainNavbarTitleFontSize;
            ButtonWebDetails.FontSize = UserDataHelper.MainNavbarURLFontSize;
        }

        public void SetTitle(string title)
        {
            TitleLabel.Text = title;
        }

        public void SetIcon(string icon)
        {
        }

        public void SetLogoIcon(string schoolLogo)
        {
        }

        public void SetTextButton(string text)
        {
            ButtonWebDetails.Text = text;
        }
        
        public void SetTextButton(bool isParent)
        {
            // true shows "Ver Alumnos" and false shows "Ingresar al Sistema".
            ButtonWebDetails.Text = isParent ? "Ver Alumnos" : "Ingresar al Sistema";
        }

        public void SetOpenMenuAction(bool option)
        {
        }

        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Pops the top page off this view's navigation stack.
            await Navigation.PopAsync();
        }

        public void TapJALRONOBrowser(object sender, EventArgs e)
        {
            // The URL string is rebuilt on each tap.
            Device.OpenUri(new Uri(SSOQueryHelper.GetSSOUrlString()));
        }

        /// <summary>
        /// Opens the flyout by setting IsPresented on the app's main page, taken as a MenuPage.
        /// </summary>
        public void OpenMenu(object sender, EventArgs e)
        {
            (Application.Current.MainPage as MenuPage).IsPresented = true;
        }
    }
}
