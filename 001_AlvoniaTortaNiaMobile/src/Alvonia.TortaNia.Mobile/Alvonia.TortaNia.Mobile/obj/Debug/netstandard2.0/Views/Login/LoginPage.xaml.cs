/*
 * Code-behind for a login screen that resolves a login view model from the app container and uses
 * it as the binding context. Pressing Completed on the username field moves focus to the password
 * field. Pressing Completed on the password field or clicking the button runs the same Login
 * routine. That routine disables the inputs, checks that both fields are non-empty and passes
 * their text to the view model. The string constructor pre-fills the username.
 */
using System;
using Alvonia.TortaNiaMobile.Helpers;
using Alvonia.TortaNiaMobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Alvonia.TortaNiaMobile.Services;
using Alvonia.TortaNiaMobile.Commons.Interfaces.ViewModels;

namespace Alvonia.TortaNiaMobile.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {

        private ILoginViewModel ViewModel;

        public LoginPage()
        {
            InitializeComponent();

            // The instance is resolved by interface and then cast to the concrete LoginViewModel
            // for binding, so the cast throws if the container supplies a different
            // implementation.
            ViewModel = AppContainer.Container.GetInstance<ILoginViewModel>();
            BindingContext = (LoginViewModel)ViewModel;
            // These font sizes are applied only here; the string overload leaves the entries and
            // button at their declared sizes.
            UsernameEntry.FontSize = UserDataHelper.LoginFormFontSize;
            PasswordEntry.FontSize = UserDataHelper.LoginFormFontSize;
            LoginButton.FontSize = UserDataHelper.LoginFormFontSize;

            SetInputFieldsNextEvents();
            GC.Collect();

        }

        public LoginPage(string e)
        {
            InitializeComponent();
            ViewModel = AppContainer.Container.GetInstance<ILoginViewModel>();
            BindingContext = (LoginViewModel)ViewModel;
            SetInputFieldsNextEvents();
            GC.Collect();

            UsernameEntry.Text = e;

        }

        private void SetInputFieldsNextEvents()
        {

            UsernameEntry.Completed += (s, e) =>
            {
                PasswordEntry.Focus();
            };

            PasswordEntry.Completed += (s, e) =>
            {
                Login();
            };
        }

        private void EnableLoginElements(bool enable)
        {
            UsernameEntry.IsEnabled = enable;
            PasswordEntry.IsEnabled = enable;
            LoginButton.IsEnabled = enable;
        }

        private void Login()
        {

            // Inputs stay disabled for the whole attempt and are re-enabled afterwards, whether
            // validation fails, the view model call returns or it throws.
            EnableLoginElements(false);

            try
            {

                // The && short-circuits: with both fields empty, only the username toast appears
                // and the password is never checked.
                if (ValidateField(UsernameEntry, "Usuario no valido") && ValidateField(PasswordEntry, "Contraseña no valida"))
                {
                    ViewModel.LoginAuthorization(UsernameEntry.Text, PasswordEntry.Text);
                }

            }
            catch (Exception)
            {
            }
            EnableLoginElements(true);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            GC.Collect();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            GC.Collect();
        }

        public bool CancelsTouchesInView = true;

        /// <summary>
        /// This shares Login with the password field's Completed handler, so both ways of
        /// submitting validate identically.
        /// </summary>
        void LoginButtonClicked(object sender, EventArgs e)
        {
            Login();
        }

        private bool ValidateField(Entry field, string errorMessaeg)
        {
            // Only null or empty text is rejected; a value of spaces passes.
            if (string.IsNullOrEmpty(field.Text))
            {
                DependencyService.Get<IToast>().ShortAlert(errorMessaeg);
                return false;
            }
            return true;
        }
    }
}
