/*
 * Welcome page: after its XAML is built it takes its view model from the shared container and
 * passes the continue button's click on to Continue.
 */
using System;
using Alvonia.TortaNiaMobile.Commons.Interfaces.ViewModels;
using Alvonia.TortaNiaMobile.Helpers;
using Alvonia.TortaNiaMobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Alvonia.TortaNiaMobile.Views.NewUserScreen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewUserScreen : ContentPage
    {
        private INewUserScreenViewModel ViewModel;

        public NewUserScreen()
        {
            InitializeComponent();

            // AppContainer.Container must already be set here; App's constructor builds it before
            // any page is created.
            ViewModel = AppContainer.Container.GetInstance<INewUserScreenViewModel>();
            // The cast requires the container to return NewUserScreenViewModel itself, so the XAML
            // can bind its members; any other implementation throws here.
            BindingContext = (NewUserScreenViewModel)ViewModel;
        }

        void ContinueButtonClicked(object sender, EventArgs e)
        {
            ViewModel.Continue();
        }
    }
}
