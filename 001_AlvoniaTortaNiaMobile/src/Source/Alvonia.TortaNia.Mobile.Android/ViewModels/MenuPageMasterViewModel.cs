/*
 * Backs the side menu. The constructor builds the page items and the list of device logins;
 * SetCurrentUser and RemoveUser change the stored logins through UserDataHelper. Both collections
 * are replaced, not edited, so each rebuild raises its own property change. AppContainer.Container
 * must exist before construction because the delete proxy comes from it. Indicator marks a server
 * call in progress.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies;
using Alvonia.TortaNiaMobile.DependencyServices;
using Alvonia.TortaNiaMobile.Helpers;
using Alvonia.TortaNiaMobile.Models.Device;
using Alvonia.TortaNiaMobile.Views.Menu;
using Alvonia.TortaNiaMobile.Views.NewAccount;
using Alvonia.TortaNiaMobile.Views.Notifications;
using Xamarin.Forms;

namespace Alvonia.TortaNiaMobile.ViewModels
{
    /// <summary>
    ///     The menu: the pages it leads to and the accounts stored on the device.
    /// </summary>
    public class MenuPageMasterViewModel : BaseViewModel
    {
        #region Private Properties

        private bool indicator;

        /// <summary>
        /// Used only by RemoveUser to tell the server that this device's login is gone.
        /// </summary>
        private IDeviceLoginDeleteProxy DeviceLoginDeleteProxy;

        #endregion

        #region Public Properties

        public ObservableCollection<MenuPageMenuItem> MenuItems { get; set; }

        public ObservableCollection<DeviceLogin> UserItems { get; set; }

        public string DeviceVersion { get; set; }

        public bool Indicator
        {
            get { return indicator; }
            set
            {
                indicator = value;
                OnPropertyChanged(nameof(Indicator));
            }
        }

        #endregion

        #region Constructor

        public MenuPageMasterViewModel()
        {
            DeviceLoginDeleteProxy = AppContainer.Container.GetInstance<IDeviceLoginDeleteProxy>();
            DeviceVersion = "Versión " + GetType().Assembly.GetName().Version.ToString(2);
            InitializeMenuItems();
            InitializeUsers();
        }

        #endregion

        #region Initialization Methods

        public void InitializeMenuItems()
        {
            var fontSize = UserDataHelper.MainNavbarMenuItemFontSize;
            // Items 2 and 3 set no TargetType, so for them the property stays null.
            MenuItems = new ObservableCollection<MenuPageMenuItem>
            {
                new MenuPageMenuItem { Id = 0, Title = "Notificaciones", Icon = "Menu1", TargetType = typeof(NotificationsPage), FontSize = fontSize },
                new MenuPageMenuItem { Id = 1, Title = "Nueva cuenta", Icon = "Menu2", TargetType = typeof(NewAccountPage), FontSize = fontSize },
                new MenuPageMenuItem { Id = 2, Title = "Cerrar sesión", Icon = "Menu3", FontSize = fontSize },
                new MenuPageMenuItem { Id = 3, Title = "Portal", Icon = "menuicon", FontSize = fontSize }
            };
            // MenuItems is an auto-property, so a new collection reaches bindings only through
            // this notification.
            OnPropertyChanged(nameof(MenuItems));
        }

        public void InitializeUsers()
        {
            // Each login gets its school logo and font size before the change is raised, so the
            // view first sees complete items.
            UserItems = new ObservableCollection<DeviceLogin>(UserDataHelper.GetUserLogins());
            foreach (var user in UserItems)
            {
                user.SchoolLogo = UserDataHelper.SaveUserSchoolLogoByPersonId(user.PersonId);
                user.FontSize = UserDataHelper.MainNavbarMenuItemFontSize;
            }
            OnPropertyChanged(nameof(UserItems));
        }

        #endregion

        #region Service Methods

        /// <summary>
        /// The list is rebuilt after switching, so it reflects the new current account.
        /// </summary>
        public void SetCurrentUser(int id)
        {
            UserDataHelper.SetCurrentUser(id);
            InitializeUsers();
        }

        /// <summary>
        /// Failures from the server are swallowed. The local login is removed either way, so the
        /// account leaves the device even when the server call fails. UserItems is not rebuilt
        /// here.
        /// </summary>
        public async Task RemoveUser(int id)
        {
            Indicator = true;
            try
            {
                // The access token is read by id from the stored login before that record is
                // removed below.
                await DeviceLoginDeleteProxy.RemoveDeviceLoginByPersonIdAndDeviceToken(id, DependencyService.Get<IDeviceTokenManager>().GetDeviceToken(), UserDataHelper.GetUserDeviceAccessToken(id));
            }
            catch (Exception)
            {
            }
            Indicator = false;
            UserDataHelper.RemoveDeviceLoginByPersonId(id);
        }

        #endregion
    }
}
