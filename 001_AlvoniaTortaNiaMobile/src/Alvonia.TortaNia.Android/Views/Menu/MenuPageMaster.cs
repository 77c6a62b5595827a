/*
 * Drives the side menu's master pane, with one list of users and one list of menu items, and hands
 * all data work to a MenuPageMasterViewModel set as its binding context. Tapping a user makes that
 * user current, opens a new notifications page as the detail and closes the menu. A context action
 * removes a user through the view model.
 */
using System;
using Alvonia.TortaNiaMobile.ViewModels;
using Alvonia.TortaNiaMobile.Views.Notifications;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Alvonia.TortaNiaMobile.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPageMaster : ContentPage
    {
        /// <summary>
        /// Points at MenuItemsListView, not the user list.
        /// </summary>
        public ListView ListView;

        public MenuPageMaster()
        {
            InitializeComponent();

            // Every later method casts BindingContext back to this view model type.
            BindingContext = new MenuPageMasterViewModel();
            ListView = MenuItemsListView;

            // deselect menu items
            UserItemsListView.ItemSelected += (sender, e) => {
                ((ListView) sender).SelectedItem = null;
            };
            // Clearing the selection in both lists keeps rows from staying highlighted.
            MenuItemsListView.ItemSelected += (sender, e) => {
                ((ListView) sender).SelectedItem = null;
            };

        }

        public void InitializeMenu()
        {
            (BindingContext as MenuPageMasterViewModel).InitializeUsers();
        }

        public void InitializeMenuItems()
        {
            (BindingContext as MenuPageMasterViewModel).InitializeMenuItems();
        }

        public void InitializeUsers()
        {
            (BindingContext as MenuPageMasterViewModel).InitializeUsers();
        }

        public async void UserTapped(object sender, EventArgs e)
        {
            await System.Threading.Tasks.Task.Delay(50);

            // ClassId must hold integer text, so "7" gives 7 and anything else makes Parse throw.
            int personId = Int32.Parse((sender as Cell).ClassId);

            (BindingContext as MenuPageMasterViewModel).SetCurrentUser(personId);
            (Application.Current.MainPage as MasterDetailPage).Detail = new NavigationPage(new NotificationsPage());
            (Application.Current.MainPage as MenuPage).IsPresented = false;
        }

        public async void RemoveUser(object sender, EventArgs e)
        {
            await System.Threading.Tasks.Task.Delay(50);

            // ToString lets the parameter be a number or text, so 7 or "7" both give 7.
            int personId = Int32.Parse((sender as MenuItem).CommandParameter.ToString());

            await (BindingContext as MenuPageMasterViewModel).RemoveUser(personId);
        }

    }
}
