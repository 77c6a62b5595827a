/*
 * Collects a username and password for a new account and passes them to a view model taken from
 * the application container. Pressing return in the username field moves focus to the password
 * field. Return there, or the button, runs the same login routine. That routine disables the
 * inputs, rejects a username already stored on the device, requires both fields to be non-empty,
 * and shows a short toast for each rejection.
 */
using System;
using Alvonia.TortaNiaMobile.Commons.Interfaces.ViewModels;
using Alvonia.TortaNiaMobile.Helpers;
using Alvonia.TortaNiaMobile.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Alvonia.TortaNiaMobile.Views.NewAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewAccountPage : ContentPage
    {
        INewAccountViewModel ViewModel;
        public Boolean CancelsTouchesInView = true;

        public NewAccountPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            NavigationBar.SetTitle("Nueva cuenta");
            NavigationBar.SetTextButton(UserDataHelper.IsUserParent());

            this.UsernameEntry.FontSize = UserDataHelper.LoginFormFontSize;
            this.PasswordEntry.FontSize = UserDataHelper.LoginFormFontSize;
            this.LoginButton.FontSize = UserDataHelper.LoginFormFontSize;

            this.ViewModel = AppContainer.Container.GetInstance<INewAccountViewModel>();
            // The cast needs the container to return the concrete NewAccountViewModel; any other
            // implementation throws InvalidCastException here.
            this.BindingContext = (NewAccountViewModel)ViewModel;

            this.SetInputFieldsNextEvents();
            GC.Collect();
        }
        
        private void SetInputFieldsNextEvents()
        {
            this.UsernameEntry.Completed += (s, e) =>
            {
                this.PasswordEntry.Focus();
            };

            this.PasswordEntry.Completed += (s, e) =>
            {
                this.Login();
            };
        }

        private void EnableLoginElements( bool enable )
        {
            this.UsernameEntry.IsEnabled = enable;
            this.PasswordEntry.IsEnabled = enable;
            this.LoginButton.IsEnabled = enable;
        }

        private void Login()
        {
            this.EnableLoginElements(false);
            
            try
            {
                // A non-empty username already stored on the device is rejected with its own
                // toast, and the field checks never run; an empty username falls through to
                // ValidateField.
                if( !String.IsNullOrEmpty(this.UsernameEntry.Text) && UserDataHelper.UserExists(this.UsernameEntry.Text) )
                {
                    DependencyService.Get<IToast>().ShortAlert("Usuario ya se encuentra guardado en este dispositivo");
                }
                else if ( this.ValidateField(this.UsernameEntry, "Usuario no valido")
                     && this.ValidateField(this.PasswordEntry, "Contraseña no valida")
                     ) 
                {
                    // Reached only when both fields are non-empty; because of short-circuiting, an
                    // empty username shows only the username toast.
                    this.ViewModel.LoginAuthorization(UsernameEntry.Text, PasswordEntry.Text);
                }
            }
            catch (Exception)
            {
                this.EnableLoginElements(false);
            }
            
            // Runs after every path, including a caught exception, so the inputs always end
            // enabled.
            this.EnableLoginElements(true);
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

        void LoginButtonClicked(object sender, EventArgs e)
        {
            this.Login();
        }

        private bool ValidateField(Entry field, String errorMessaeg)
        {
            // Whitespace-only text is neither null nor empty, so it passes.
            if (String.IsNullOrEmpty(field.Text)) {
                DependencyService.Get<IToast>().ShortAlert(errorMessaeg);
                return false;
            }
            return true;
        }
    }
}
