/*
 * Runs the sign-in flow. LoginAuthorization gathers the device and Firebase tokens, sends the user
 * name and an encrypted password through the user proxy, and treats a non-null access token as
 * success. On success it stores the token and device-login data on the device and replaces the
 * app's main page. The Indicator property is the shared busy flag: it stops overlapping calls and
 * notifies bound views. Failures appear as short toast messages chosen from the inner exception's
 * text.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies;
using Alvonia.TortaNiaMobile.Commons.Interfaces.ViewModels;
using Alvonia.TortaNiaMobile.DependencyServices;
using Alvonia.TortaNiaMobile.Helpers;
using Alvonia.TortaNiaMobile.Services;
using Alvonia.TortaNiaMobile.Views;
using Alvonia.TortaNiaMobile.Views.Menu;
using Alvonia.TortaNiaMobile.Views.NewUserScreen;
using Plugin.Connectivity;
using Xamarin.Forms;
using Alvonia.TortaNiaMobile.Models.Device;
using System.IO;

namespace Alvonia.TortaNiaMobile.ViewModels
{
    public class LoginViewModel : BaseViewModel, ILoginViewModel
    {
        #region Commands

        public ICommand LoginCommand { get; set; }
        public string User, Password;

        public string UserStr = "User";
        public string PasswordStr = "Password";
        public string LoginStr = "Login";

        #endregion

        #region Constants

        /// <summary>
        /// Folder name passed to GetFullPathForImages when resolving where school logos are stored.
        /// </summary>
        private const string SchoolLogosFolderName = "logoschool";

        #endregion

        #region Private Properties

        public string ErrorMessage { get; internal set; }
        public string InvalidEmail { get; internal set; }
        private bool indicator;

        private IUserProxy UserProxy;
        private IDeviceLoginProxy DeviceLoginProxy;

        #endregion

        #region Public Properties

        /// <summary>
        /// The setter raises a change notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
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

        public LoginViewModel(IUserProxy userProxy, IDeviceLoginProxy deviceLoginProxy)
        {
            UserProxy = userProxy;
            DeviceLoginProxy = deviceLoginProxy;
            InitializeErrorMessages();
        }

        #endregion

        #region Initialization Methods

        private void InitializeErrorMessages()
        {
            ErrorMessage = "ErrorMessage";
            InvalidEmail = "InvalidEmail";
        }

        #endregion

        #region Service Methods

        /// <summary>
        /// Because this is async void, a caller cannot await it or see when it finishes; it returns
        /// to the caller at the first await.
        /// </summary>
        public async void LoginAuthorization(string user, string password)
        {
            // Re-entry guard: while a login is in flight, any further call returns at once. This
            // return and the connectivity return both happen before Indicator is set, so neither
            // leaves the flag raised.
            if (Indicator)
            {
                return;
            }
            if (!CrossConnectivity.Current.IsConnected)
            {
                DependencyService.Get<IToast>().ShortAlert("No conectado");
                return;
            }
            Indicator = true;
            string tokenfirebase = string.Empty;
            string token = string.Empty;
            // A token that cannot be read is ignored and login goes ahead. The device token is
            // read first, so if that read throws, both tokens stay empty.
            try
            {
                token = DependencyService.Get<IDeviceTokenManager>().GetDeviceToken();
                tokenfirebase = DependencyService.Get<IFirebaseTokenManager>().GetFirebaseToken();
                
            }
            catch (Exception)
            {
            }

            try
            {
                var authorization = await UserProxy.Login(new AuthenticationModel
                {
                    username = user,
                    password = CryptographyHelper.Encrypt2048(password)
                }, tokenfirebase, token);
                
                // Success depends only on access_token being non-null; any other response is
                // reported as wrong credentials.
                if (authorization.access_token != null)
                {
                    UserDataHelper.SaveAccessTokenOnDevice(new ResponseAuthenticationModel
                    {
                        access_token = authorization.access_token,
                        token_type = authorization.token_type,
                        expires_in = authorization.expires_in,
                        refresh_token = authorization.refresh_token,
                        PersonId = authorization.PersonId,
                    });
                    UserDataHelper.SaveDeviceLoginOnDevice(new DeviceLogin
                        {
                            Sound = authorization.Sound, 
                            Badge = authorization.Badge, 
                            SchoolLogoPath = authorization.SchoolLogoPath, 
                            SchoolName = authorization.SchoolName, 
                            RequestIdentificationKey = authorization.RequestIdentificationKey, 
                            PersonId = authorization.PersonId, 
                            UserName = user, 
                            RoleName = authorization.RoleName, 
                            SchoolId = authorization.SchoolId, 
                            SchoolLogo = authorization.SchoolLogo
                        });
                    // The return skips the reset of Indicator below, so the flag stays true after
                    // a successful login and later calls on this instance return at once.
                    LogIn(authorization.IsNewUser);
                    return;
                }
                else
                {
                    DependencyService.Get<IToast>().ShortAlert("Usuario o contraseña incorrecta");
                }
            }
            catch (Exception ex)
            {
                // A toast appears only when the exception has an inner exception; otherwise the
                // failure is silent and control goes straight to the reset. Matching is by
                // substring, so a message such as "Response status code 404" gives the
                // API-not-found toast.
                if (ex != null && ex.InnerException != null)
                {
                    if (ex.InnerException.Message.Contains("400"))
                    {
                        DependencyService.Get<IToast>().ShortAlert("Usuario o contraseña incorrecta");
                    }
                    else if (ex.InnerException.Message.Contains("404"))
                    {
                        DependencyService.Get<IToast>().ShortAlert("No se encontro API");
                    }
                    else
                    {
                        DependencyService.Get<IToast>().ShortAlert(string.Format("Error al hacer login: {0}", ex.InnerException.Message.ToString()));
                    }
                }

            }

            // Reached after rejected credentials or any caught exception, so the user can try
            // again.
            Indicator = false;
            GC.Collect();
        }

        /// <summary>
        /// Passes the arguments straight to the device-login proxy and returns its result.
        /// </summary>
        private async Task<DeviceLogin> GetUserDeviceLogin(string user, string deviceToken, string accessToken)
        {
            return await DeviceLoginProxy.RequestDeviceLoginByUserAsync(user, deviceToken, accessToken);
        }

        /// <summary>
        /// Assigning MainPage replaces the whole page stack, so the login page is not left behind
        /// to navigate back to. New users get the new-user screen instead of the menu.
        /// </summary>
        public virtual void LogIn(bool isNewUser)
        {
            GC.Collect();

            if (isNewUser)
            {
                Application.Current.MainPage = new NewUserScreen();
                return;
            }

            Application.Current.MainPage = new MenuPage();
        }

        /// <summary>
        /// The image is downloaded before the existence check and written only when no file exists
        /// at path + "/" + fileName. If the save manager returns null, path becomes "", so the
        /// check looks at "/" + fileName.
        /// </summary>
        private async Task DownloadSchoolImage(string fileName, int schoolId)
        {
            var imageBytes = await new ImageHelper().DownloadSchoolImage(fileName, schoolId);
            var path = DependencyService.Get<ISaveFileManager>().GetFullPathForImages(SchoolLogosFolderName) ?? "";

            if (!File.Exists(path + "/" + fileName))
            {
                DependencyService.Get<ISaveFileManager>().SaveFile(imageBytes, fileName, path);
            }
        }

        #endregion
    }
}
