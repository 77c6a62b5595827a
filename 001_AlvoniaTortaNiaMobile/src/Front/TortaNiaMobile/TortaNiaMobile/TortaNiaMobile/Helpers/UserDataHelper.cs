/*
 * Keeps the app's signed-in accounts in a local Realm database as DeviceLogin records, paired by
 * PersonId with ResponseAuthenticationModel token records, and exposes them through static reads
 * and writes. The first DeviceLogin the database returns is treated as the active account. Most
 * getters and updaters read First(), and the methods that save or switch accounts rewrite the
 * whole table with the chosen record added before the others. Most reads open a Database, swallow
 * any exception, fall back to an empty string, 0, false or a new DeviceLogin, and then dispose it.
 * The active account's school logo is resolved to a local file, downloaded once through WebClient
 * and cached in a static field that account changes reset to null. A separate
 * DeviceLocalConfiguration record holds the chosen font-size key, which SetAppFontSizeVariables
 * maps to the static font sizes that views read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using Alvonia.TortaNiaMobile.DependencyServices;
using Alvonia.TortaNiaMobile.Helpers.Repositories;
using Alvonia.TortaNiaMobile.Models.Device;
using Alvonia.TortaNiaMobile.Views.Login;
using Alvonia.TortaNiaMobile.Views.Menu;
using Alvonia.TortaNiaMobile.Views.Notifications;
using Realms;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;

namespace Alvonia.TortaNiaMobile.Helpers
{
    public static class UserDataHelper
    {
        /// <summary>
        /// Nullable; SetPersonIds resets it to null once it has processed a push payload's person
        /// ids, but not on its early returns.
        /// </summary>
        public static int? PersonIds;
        /// <summary>
        /// Folder name passed to ISaveFileManager.GetFullPathForImages; every downloaded school
        /// logo is stored under this one folder.
        /// </summary>
        const string PathImagesUserSchool = "UserSchoolLogo";
        /// <summary>
        /// Backing cache for CurrentUserSchoolLogo. A null or empty value makes the next get
        /// rebuild it, which is why the account-changing writes assign null.
        /// </summary>
        private static string currentUserSchoolLogo;
        /// <summary>
        /// Deletes every stored login and token in a single write transaction, so both tables empty
        /// together; afterwards IsUserModelOnDevice returns false.
        /// </summary>
        public static void ClearUserDeviceSessionModels()
        {
            using (var realm = new Alvonia.TortaNiaMobile.Helpers.Repositories.Database().Realm)
            {
                using (var transaction = realm.BeginWrite())
                {
                    realm.RemoveAll<ResponseAuthenticationModel>();
                    realm.RemoveAll<DeviceLogin>();

                    transaction.Commit();
                }
            }
        }

        public static void ReadRemoteMessage(object message)
        {

        }

        public static void ReadException(Exception e)
        {

        }

        /// <summary>
        /// Switches the active account to one named in a comma-separated list of person ids, unless
        /// the current account is already in that list. Example: with input "12,34", an active
        /// PersonId of 56 and a stored login for 12, SetCurrentUser(12) runs; with an active
        /// PersonId of 34, nothing changes.
        /// </summary>
        public static void SetPersonIds(string personIdsFromMessage)
        {
            if (string.IsNullOrEmpty(personIdsFromMessage))
            {
                return;
            }

            IList<DeviceLogin> list;

            IEnumerable<int> personIds;

            // int.Parse runs lazily inside Select. A non-numeric or blank entry, such as the
            // middle one in "12,,34", throws FormatException when personIds is first enumerated
            // below, and nothing here catches it.
            if (!string.IsNullOrEmpty(personIdsFromMessage))
                personIds = personIdsFromMessage
                    .Split(',').Select(x => int.Parse(x));
            else
            {
                IEnumerable<int> empty = new List<int>();
                personIds = empty;
            }

            var deviceLogin = GetUserDeviceLogin();

            // Returns early when no active login can be read (PersonId 0), or when the active
            // account is already one of the message's targets.
            if (deviceLogin == null
                || deviceLogin.PersonId == 0
                || personIds.Any(x => x == deviceLogin.PersonId))
            {
                return;
            }

            // GetUserLogins orders by CreatedAt descending, so when several stored logins match,
            // the most recently created one is chosen.
            list = GetUserLogins();
            deviceLogin = list
                .FirstOrDefault(x => personIds.Any(y => y == x.PersonId));

            if (deviceLogin != null)
            {
                SetCurrentUser(deviceLogin.PersonId);
            }

            PersonIds = null;
        }

        public static void ReadString(string e)
        {

        }

        public static void ReadObj(object message)
        {
            // Reads the personId entry of a Firebase RemoteMessage data map. A message of another
            // type makes the as-cast yield null, and the indexer then throws.
            var data = (message as Firebase.Messaging.RemoteMessage).Data["personId"];
        }

        /// <summary>
        /// Toggles the active account's Sound flag. The record is fetched before the transaction
        /// but changed inside it, because a managed Realm object may only be modified during a
        /// write; Add with update true then upserts that same record. With no stored login, First
        /// throws, the catch swallows it and nothing is written.
        /// </summary>
        public static void UpdateUserSoundOption(bool state)
        {
            var database = new Database();

            try
            {
                var deviceLogin = database.GetAll<DeviceLogin>().First();

                using (var transaction = database.Realm.BeginWrite())
                {
                    deviceLogin.Sound = state;
                    database.Realm.Add(deviceLogin, true);

                    transaction.Commit();
                }
            }
            catch (Exception e)
            {

            }

            database.Dispose();
        }

        /// <summary>
        /// Same fetch-modify-upsert pattern as UpdateUserSoundOption, applied to the Badge flag.
        /// </summary>
        public static void UpdateUserBadgeOption(bool state)
        {
            var database = new Database();

            try
            {
                var deviceLogin = database.GetAll<DeviceLogin>().First();

                using (var transaction = database.Realm.BeginWrite())
                {
                    deviceLogin.Badge = state;
                    database.Realm.Add(deviceLogin, true);

                    transaction.Commit();
                }
            }
            catch (Exception e)
            {

            }

            database.Dispose();
        }

        /// <summary>
        /// Request identification key of the active account, or an empty string when no login is
        /// stored.
        /// </summary>
        public static string GetUserRequestIdentificationKey()
        {
            string userAccessKey = string.Empty;
            var database = new Database();

            try
            {
                userAccessKey = database.GetAll<DeviceLogin>().First().RequestIdentificationKey;
            }
            catch (Exception e)
            {

            }

            database.Dispose();
            return userAccessKey;
        }

        /// <summary>
        /// Deletes half-formed records: logins with PersonId 0 or no UserName, and tokens with
        /// PersonId 0. Both deletions share one transaction, so an exception leaves both tables
        /// unchanged, because the uncommitted transaction is rolled back on dispose.
        /// </summary>
        public static void ClearUndefinedInstances()
        {
            var database = new Database();

            try
            {
                using (var transaction = database.Realm.BeginWrite())
                {
                    var deviceLoginReset = database.GetAll<DeviceLogin>().Where(x => x.PersonId == 0 || string.IsNullOrEmpty(x.UserName));
                    var authenticationReset = database.GetAll<ResponseAuthenticationModel>().Where(x => x.PersonId == 0);

                    foreach (var item in deviceLoginReset)
                    {
                        database.Delete(item);
                    }

                    foreach (var item in authenticationReset)
                    {
                        database.Delete(item);
                    }

                    transaction.Commit();
                }
            }
            catch (Exception e)
            {

            }

            database.Dispose();
        }

        /// <summary>
        /// Returns true if the user data have been stored in the device
        /// </summary>
        public static bool IsUserModelOnDevice()
        {
            // Cleans invalid records first, so leftovers of an interrupted sign-in don't count. A
            // true result needs at least one login and at least one token, not necessarily for the
            // same person.
            ClearUndefinedInstances();
            bool isUserStored = false;
            var database = new Database();

            try
            {
                isUserStored = database.GetAll<DeviceLogin>().Any() && database.GetAll<ResponseAuthenticationModel>().Any();
            }
            catch (Exception e)
            {

            }

            database.Dispose();
            return isUserStored;
        }

        /// <summary>
        /// Returns the School name
        /// </summary>
        public static string GetUserSchool()
        {
            string school = string.Empty;
            var database = new Database();

            try
            {
                school = database.GetAll<DeviceLogin>().First().SchoolName;
            }
            catch (Exception e)
            {

            }

            database.Dispose();
            return school;
        }

        /// <summary>
        /// Returns the School logo path
        /// </summary>
        public static string GetUserSchoolLogoPath()
        {
            string schoolLogoPath = string.Empty;
            var database = new Database();

            try
            {
                schoolLogoPath = database.GetAll<DeviceLogin>().First().SchoolLogoPath;
            }
            catch (Exception e)
            {

            }

            database.Dispose();
            var school = GetUserSchool();
            // Picks the logo source in this order: the stored SchoolLogoPath, else the bundled
            // logo SchoolLogoHelper knows for this school name, else DefaultSchoolLogo. The chosen
            // value then goes through SaveUserSchoolLogoBySchoolLogoURL, which returns a local
            // file path, or DefaultSchoolLogo when no file name can be derived.
            return SaveUserSchoolLogoBySchoolLogoURL(string.IsNullOrEmpty(schoolLogoPath)
                ? SchoolLogoHelper.ContainsSchool(school) ? SchoolLogoHelper.GetSchoolLogo(school) : DefaultSchoolLogo
                : schoolLogoPath);
        }

        /// <summary>
        /// Resolves and downloads the logo stored for a given person rather than for the active
        /// account. Returns the local file path, or DefaultSchoolLogo when that person has no
        /// usable SchoolLogoPath.
        /// </summary>
        public static string SaveUserSchoolLogoByPersonId(int personId)
        {
            var schoolLogoPath = GetUserSchoolLogoPathByPersonId(personId);
            var schoolLogoFileName = GetUserSchoolLogoFileName(schoolLogoPath);

            if (string.IsNullOrEmpty(schoolLogoFileName))
            {
                return DefaultSchoolLogo;
            }

            var schoolLogoFolderPath = GetUserSchoolLogoPath(schoolLogoFileName);
            var schoolLogoFilePath = GetUserSchoolLogoFilePath(schoolLogoFileName, schoolLogoFolderPath);
            SaveUserSchoolLogo(schoolLogoPath, schoolLogoFileName, schoolLogoFolderPath, schoolLogoFilePath);
            return schoolLogoFilePath;
        }

        /// <summary>
        /// Maps a logo URL or path to its file inside the shared logo folder, downloading it there
        /// if missing. Example: "images/school/logo.png" gives the file name "logo.png", and the
        /// method returns the folder path combined with "logo.png". The path is returned whether or
        /// not the download succeeds.
        /// </summary>
        public static string SaveUserSchoolLogoBySchoolLogoURL(string schoolLogo)
        {
            var schoolLogoName = GetUserSchoolLogoFileName(schoolLogo);

            if (string.IsNullOrEmpty(schoolLogoName))
            {
                return DefaultSchoolLogo;
            }

            var schoolLogoFolderPath = GetUserSchoolLogoPath(schoolLogoName);

            if (string.IsNullOrEmpty(schoolLogoFolderPath))
            {
                return DefaultSchoolLogo;
            }

            var schoolLogoFilePath = GetUserSchoolLogoFilePath(schoolLogoName, schoolLogoFolderPath);

            SaveUserSchoolLogo(schoolLogo, schoolLogoName, schoolLogoFolderPath, schoolLogoFilePath);
            return schoolLogoFilePath;
        }

        /// <summary>
        /// Rebuilds the last path segment as name plus extension. A null or empty input gives an
        /// empty result, since both Path calls return null or empty and concatenating nulls yields
        /// an empty string.
        /// </summary>
        public static string GetUserSchoolLogoFileName(string schoolLogo)
        {
            return Path.GetFileNameWithoutExtension(schoolLogo) + Path.GetExtension(schoolLogo);
        }

        /// <summary>
        /// The folder depends only on PathImagesUserSchool, so every logo file shares one folder.
        /// </summary>
        public static string GetUserSchoolLogoPath(string imageFileName)
        {
            return DependencyService.Get<ISaveFileManager>().GetFullPathForImages(PathImagesUserSchool);
        }

        public static string GetUserSchoolLogoFilePath(string imageFileName, string imageFolderPath)
        {
            return Path.Combine(imageFolderPath, imageFileName);
        }

        /// <summary>
        /// Downloads imageURL into imageFolderPath at most once. The folder is created when needed,
        /// and an existing file with the same name is kept as is, so files are cached by name only.
        /// Download and save errors are swallowed.
        /// </summary>
        public static void SaveUserSchoolLogo(string imageURL, string imageFileName, string imageFolderPath, string imageFilePath)
        {
            if (string.IsNullOrEmpty(imageFileName))
            {
                return;
            }

            if (!Directory.Exists(imageFolderPath) && !string.IsNullOrEmpty(imageFolderPath))
            {
                Directory.CreateDirectory(imageFolderPath);
            }

            if (File.Exists(imageFilePath))
            {
                return;
            }

            try
            {
                // DownloadData blocks the calling thread until the whole image is fetched.
                var webClient = new WebClient();
                var bytes = webClient.DownloadData(imageURL);
                DependencyService.Get<ISaveFileManager>().SaveFile(bytes, imageFileName, imageFolderPath);
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Reads the SchoolLogo field, which is distinct from the SchoolLogoPath used by the logo
        /// download methods; null is mapped to an empty string.
        /// </summary>
        public static string GetUserSchoolLogoName()
        {
            string schoolLogo = string.Empty;
            var database = new Database();

            try
            {
                schoolLogo = database.GetAll<DeviceLogin>().FirstOrDefault()?.SchoolLogo;

            }
            catch (Exception e)
            {

            }

            database.Dispose();
            return schoolLogo ?? string.Empty;
        }

        /// <summary>
        /// Stores a new logo source for the active account. CurrentUserSchoolLogo is not reset
        /// here, so the cached path stays until an account change clears it.
        /// </summary>
        public static void UpdateUserSchoolLogoPath(string schoolLogoPath)
        {
            var database = new Database();

            try
            {
                var deviceLogin = database.GetAll<DeviceLogin>().First();

                using (var transaction = database.Realm.BeginWrite())
                {
                    deviceLogin.SchoolLogoPath = schoolLogoPath;
                    database.Realm.Add(deviceLogin, true);

                    transaction.Commit();
                }
            }
            catch (Exception e)
            {

            }

            database.Dispose();
        }

        /// <summary>
        /// Token of the person with the given id, read through a clean copy of that person's
        /// authentication record; empty when no record matches.
        /// </summary>
        public static string GetUserDeviceAccessToken(int id)
        {
            string userAccessToken = string.Empty;
            var database = new Database();

            try
            {
                userAccessToken =
                    ResponseAuthenticationModel
                    .GetCleanResponseAuthenticationModel(database.GetAll<ResponseAuthenticationModel>()
                    .First(x => x.PersonId == id))
                    .access_token;
            }
            catch (Exception e)
            {

            }

            database.Dispose();
            return userAccessToken;
        }

        /// <summary>
        /// Looks up the active login first, then the token whose PersonId matches it; if either
        /// lookup fails, the empty string is returned.
        /// </summary>
        public static string GetUserDeviceAccessToken()
        {
            string userAccessToken = string.Empty;
            var database = new Database();

            try
            {
                var deviceLogin = DeviceLogin
                    .GetCleanDeviceLogin(database.GetAll<DeviceLogin>().First());

                userAccessToken =
                    ResponseAuthenticationModel
                    .GetCleanResponseAuthenticationModel(database.GetAll<ResponseAuthenticationModel>()
                    .First(x => x.PersonId == deviceLogin.PersonId))
                    .access_token;
            }
            catch (Exception e)
            {

            }

            database.Dispose();
            return userAccessToken;
        }

        /// <summary>
        /// Returns the same RequestIdentificationKey field as GetUserRequestIdentificationKey.
        /// </summary>
        public static string GetUserDeviceLoginGuidId()
        {
            string userLoginGuidId = string.Empty;
            var database = new Database();

            try
            {
                userLoginGuidId = database.GetAll<DeviceLogin>().First().RequestIdentificationKey;
            }
            catch (Exception e)
            {

            }

            database.Dispose();
            return userLoginGuidId;
        }

        /// <summary>
        /// PersonId of the active account, or 0 when none is stored.
        /// </summary>
        public static int GetUserDevicePersonId()
        {
            int id = 0;
            var database = new Database();

            try
            {
                id = database.GetAll<DeviceLogin>().First().PersonId;
            }
            catch (Exception e)
            {

            }

            database.Dispose();
            return id;
        }

        /// <summary>
        /// Returns a clean copy of the active login. When none can be read, a freshly constructed
        /// DeviceLogin is returned instead of null, so callers must check its fields, not just test
        /// for null.
        /// </summary>
        public static DeviceLogin GetUserDeviceLogin()
        {
            var deviceLogin = new DeviceLogin();
            var database = new Database();

            try
            {
                deviceLogin = DeviceLogin.GetCleanDeviceLogin(database.GetAll<DeviceLogin>().First());
            }
            catch (Exception e)
            {

            }

            database.Dispose();
            return deviceLogin;
        }

        /// <summary>
        /// Makes deviceLogin the active account. Existing logins are copied out, the table is
        /// emptied, and the new record is added first with CreatedAt set to now, followed by the
        /// copies in their old order. The copies are taken before RemoveAll, because the removed
        /// managed objects can no longer be read afterwards. Any exception rolls the transaction
        /// back and is swallowed.
        /// </summary>
        public static void SaveDeviceLoginOnDevice(DeviceLogin deviceLogin)
        {
            using (var realm = new Alvonia.TortaNiaMobile.Helpers.Repositories.Database().Realm)
            {
                try
                {
                    using (var transaction = realm.BeginWrite())
                    {
                        var existingItems = realm.All<DeviceLogin>().ToList()
                        .Select(x => DeviceLogin.GetCleanDeviceLogin(x)).ToList();

                        realm.RemoveAll<DeviceLogin>();

                        deviceLogin.CreatedAt = new DateTimeOffset(DateTime.Now);
                        realm.Add(deviceLogin, false);

                        foreach (var item in existingItems)
                        {
                            realm.Add(item, false);
                        }

                        transaction.Commit();
                        // Clears the logo cache so the next read resolves the new active account's
                        // logo.
                        CurrentUserSchoolLogo = null;
                    }
                }
                catch (Exception e)
                {

                }
            }
        }

        /// <summary>
        /// Same rewrite as SaveDeviceLoginOnDevice, applied to tokens: the new authentication
        /// record goes first, then copies of the existing ones. CreatedAt is not touched here, and
        /// the logo cache is not reset.
        /// </summary>
        public static void SaveAccessTokenOnDevice(ResponseAuthenticationModel authentication)
        {
            using (var realm = new Alvonia.TortaNiaMobile.Helpers.Repositories.Database().Realm)
            {
                try
                {
                    using (var transaction = realm.BeginWrite())
                    {
                        var existingItems = realm.All<ResponseAuthenticationModel>().ToList()
                            .Select(x => ResponseAuthenticationModel.GetCleanResponseAuthenticationModel(x)).ToList();

                        realm.RemoveAll<ResponseAuthenticationModel>();
                        realm.Add(authentication, false);

                        foreach (var item in existingItems)
                        {
                            realm.Add(item, false);
                        }

                        transaction.Commit();
                    }
                }
                catch (Exception e)
                {

                }
            }
        }

        /// <summary>
        /// Signs one account out. Its token is removed and the logins are rewritten without it,
        /// keeping the others' order so the next remaining record becomes active. The UI then shows
        /// the login page when no account remains, or refreshes the menu otherwise.
        /// </summary>
        public static void RemoveDeviceLoginByPersonId(int id)
        {
            IEnumerable<DeviceLogin> existingItems = null;

            using (var realm = new Alvonia.TortaNiaMobile.Helpers.Repositories.Database().Realm)
            {
                try
                {
                    using (var transaction = realm.BeginWrite())
                    {
                        var existingItemsAux = realm.All<DeviceLogin>().ToList()
                        .Select(x => DeviceLogin.GetCleanDeviceLogin(x)).ToList();

                        var existingItem = existingItemsAux.FirstOrDefault(x => x.PersonId == id);

                        // Lazy query over the copied list; it is enumerated both to re-add the
                        // records and for the Any check after the transaction.
                        existingItems = existingItemsAux.Where(x => x.PersonId != id);

                        var responseAuthenticationModel = realm.All<ResponseAuthenticationModel>().FirstOrDefault(x => x.PersonId == id);

                        if (responseAuthenticationModel != null)
                        {
                            realm.Remove(responseAuthenticationModel);
                        }

                        realm.RemoveAll<DeviceLogin>();

                        foreach (var item in existingItems)
                        {
                            realm.Add(item, false);
                        }

                        transaction.Commit();
                        // Reset for the same reason as in SaveDeviceLoginOnDevice: the active
                        // account may have changed.
                        CurrentUserSchoolLogo = null;
                    }
                }
                catch (Exception e)
                {

                }
            }

            // If the write threw, existingItems is still null and the else branch runs. The login
            // page swap is marshalled onto the main thread. The else branch assigns pages on the
            // calling thread and requires MainPage to be a MenuPage with a MenuPageMaster master;
            // otherwise the casts throw.
            if (existingItems != null && !existingItems.Any())
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage = new LoginPage();
                });
            }
            else
            {
                ((MenuPage)Application.Current.MainPage).Detail = new NotificationsPage();
                ((MenuPageMaster)((MenuPage)Application.Current.MainPage).Master).InitializeUsers();
            }
        }

        /// <summary>
        /// Moves the login with this id to the front of the table, making it the active account,
        /// and keeps the rest in their previous order. The id must match a stored login. The whole
        /// rewrite happens in one transaction, so a failure leaves the previous order in place.
        /// </summary>
        public static void SetCurrentUser(int id)
        {
            using (var realm = new Alvonia.TortaNiaMobile.Helpers.Repositories.Database().Realm)
            {
                try
                {
                    using (var transaction = realm.BeginWrite())
                    {
                        var existingItems = realm.All<DeviceLogin>().ToList()
                            .Select(x => DeviceLogin.GetCleanDeviceLogin(x)).ToList();

                        var existingItem = existingItems.FirstOrDefault(x => x.PersonId == id);

                        var noExistingItems = existingItems.Where(x => x.PersonId != id);
                        realm.RemoveAll<DeviceLogin>();
                        realm.Add(existingItem, false);

                        foreach (var item in noExistingItems)
                        {
                            realm.Add(item, false);
                        }

                        transaction.Commit();
                        CurrentUserSchoolLogo = null;
                    }
                }
                catch (Exception e)
                {

                }
            }
        }

        /// <summary>
        /// Lazily resolves the active account's logo path, downloading the logo on first use.
        /// Assigning null or empty forces the next get to resolve it again.
        /// </summary>
        public static string CurrentUserSchoolLogo
        {
            get
            {
                if (string.IsNullOrEmpty(currentUserSchoolLogo))
                {
                    currentUserSchoolLogo = GetUserSchoolLogoPath();
                }

                return currentUserSchoolLogo;
            }
            set
            {
                currentUserSchoolLogo = value;
            }
        }

        /// <summary>
        /// Case-insensitive match on UserName via ToLower. Records with empty names are skipped,
        /// and userName must not be null once a named record is compared.
        /// </summary>
        public static bool UserExists(string userName)
        {
            bool userExists = false;

            using (var realm = new Alvonia.TortaNiaMobile.Helpers.Repositories.Database().Realm)
            {
                var existingItem = realm.All<DeviceLogin>().ToList()
                .FirstOrDefault(x => x != null && !string.IsNullOrEmpty(x.UserName) && x.UserName.ToLower() == userName.ToLower());

                userExists = existingItem != null;
            }

            return userExists;
        }

        /// <summary>
        /// Returns clean copies of all logins, newest CreatedAt first. Current is set on the first
        /// stored record, the active account, before sorting, so that record need not be first in
        /// the result.
        /// </summary>
        public static IList<DeviceLogin> GetUserLogins()
        {
            using (var realm = new Alvonia.TortaNiaMobile.Helpers.Repositories.Database().Realm)
            {
                var existingItemsAux = realm.All<DeviceLogin>().ToList()
                       .Select(x => DeviceLogin.GetCleanDeviceLogin(x)).ToList();

                var currentItem = existingItemsAux.FirstOrDefault();

                if (currentItem != null)
                {
                    currentItem.Current = true;
                }

                return existingItemsAux.OrderByDescending(x => x.CreatedAt).ToList();
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison of the active account's RoleName with "parent"; false
        /// when no login is stored.
        /// </summary>
        public static bool IsUserParent()
        {
            string parentKey = "parent";
            var database = new Database();

            try
            {
                return database.GetAll<DeviceLogin>().First().RoleName == parentKey;
            }
            catch (Exception e)
            {

            }

            database.Dispose();
            return false;
        }

        /// <summary>
        /// SchoolId of the active account, or 0 when none is stored.
        /// </summary>
        public static int GetUserSchoolId()
        {
            int schoolId = 0;
            var database = new Database();

            try
            {
                schoolId = database.GetAll<DeviceLogin>().First().SchoolId;
            }
            catch (Exception e)
            {

            }

            database.Dispose();
            return schoolId;
        }

        /// <summary>
        /// RoleName of the active account, or an empty string when no login is stored.
        /// </summary>
        public static string GetUserRole()
        {
            var database = new Database();

            try
            {
                return database.GetAll<DeviceLogin>().First().RoleName;
            }
            catch (Exception e)
            {

            }

            database.Dispose();
            return string.Empty;
        }

        /// <summary>
        /// Same upsert pattern as UpdateUserSoundOption, writing the active account's RoleName.
        /// </summary>
        public static void UpdateUserRole(string role)
        {
            var database = new Database();

            try
            {
                var deviceLogin = database.GetAll<DeviceLogin>().First();

                using (var transaction = database.Realm.BeginWrite())
                {
                    deviceLogin.RoleName = role;
                    database.Realm.Add(deviceLogin, true);

                    transaction.Commit();
                }
            }
            catch (Exception e)
            {

            }

            database.Dispose();
        }

        /// <summary>
        /// Writes the active account's SchoolId; has no effect when no login is stored.
        /// </summary>
        public static void UpdateUserSchoolId(int schoolId)
        {
            var database = new Database();

            try
            {
                var deviceLogin = database.GetAll<DeviceLogin>().First();

                using (var transaction = database.Realm.BeginWrite())
                {
                    deviceLogin.SchoolId = schoolId;
                    database.Realm.Add(deviceLogin, true);

                    transaction.Commit();
                }
            }
            catch (Exception e)
            {

            }

            database.Dispose();
        }

        /// <summary>
        /// Same query as GetUserDevicePersonId.
        /// </summary>
        public static int GetCurrentPersonId()
        {
            int personId = 0;
            var database = new Database();

            try
            {
                personId = database.GetAll<DeviceLogin>().First().PersonId;
            }
            catch (Exception e)
            {

            }

            database.Dispose();
            return personId;
        }

        /// <summary>
        /// Writes SchoolId for a specific person. When no login has that PersonId, First throws,
        /// the exception is swallowed and nothing is written.
        /// </summary>
        public static void UpdateUserSchoolIdByPersonId(int schoolId, int personId)
        {
            var database = new Database();

            try
            {
                var deviceLogin = database.GetAll<DeviceLogin>().First(x => x.PersonId == personId);

                using (var transaction = database.Realm.BeginWrite())
                {
                    deviceLogin.SchoolId = schoolId;
                    database.Realm.Add(deviceLogin, true);

                    transaction.Commit();
                }
            }
            catch (Exception e)
            {

            }

            database.Dispose();
        }

        /// <summary>
        /// Same lookup as UpdateUserSchoolIdByPersonId, writing the SchoolLogo field rather than
        /// SchoolLogoPath.
        /// </summary>
        public static void UpdateUserSchoolLogoByPersonId(string schoolLogo, int personId)
        {
            var database = new Database();

            try
            {
                var deviceLogin = database.GetAll<DeviceLogin>().First(x => x.PersonId == personId);

                using (var transaction = database.Realm.BeginWrite())
                {
                    deviceLogin.SchoolLogo = schoolLogo;
                    database.Realm.Add(deviceLogin, true);

                    transaction.Commit();
                }
            }
            catch (Exception e)
            {

            }

            database.Dispose();
        }

        /// <summary>
        /// SchoolId of the given person, or 0 when no login matches.
        /// </summary>
        public static int GetUserSchoolIdByPersonId(int personId)
        {
            int schoolId = 0;
            var database = new Database();

            try
            {
                schoolId = database.GetAll<DeviceLogin>().First(x => x.PersonId == personId).SchoolId;
            }
            catch (Exception e)
            {

            }

            database.Dispose();
            return schoolId;
        }

        /// <summary>
        /// Stored SchoolLogoPath of the given person, as used by SaveUserSchoolLogoByPersonId;
        /// empty when no login matches.
        /// </summary>
        public static string GetUserSchoolLogoPathByPersonId(int personId)
        {
            string schoolLogoPath = string.Empty;
            var database = new Database();

            try
            {
                schoolLogoPath = database.GetAll<DeviceLogin>().First(x => x.PersonId == personId).SchoolLogoPath;
            }
            catch (Exception e)
            {

            }

            database.Dispose();
            return schoolLogoPath;
        }

        /// <summary>
        /// Returns the person's SchoolLogo field, or empty when no login matches.
        /// </summary>
        public static string GetUserSchoolLogoByPersonId(int personId)
        {
            string schoolLogoPath = string.Empty;
            var database = new Database();

            try
            {
                schoolLogoPath = database.GetAll<DeviceLogin>().First(x => x.PersonId == personId).SchoolLogo;
            }
            catch (Exception e)
            {

            }

            database.Dispose();
            return schoolLogoPath;
        }

        /// <summary>
        /// Person ids of all stored logins in stored order, starting with the active account; an
        /// empty list if the query cannot be built.
        /// </summary>
        public static IEnumerable<int> GetUsersDevicesPersonIds()
        {
            var database = new Database();
            IEnumerable<int> personIds = new List<int>();

            try
            {
                personIds = database.GetAll<DeviceLogin>().Select(x => x.PersonId);
            }
            catch (Exception e)
            {

            }

            database.Dispose();
            return personIds;
        }

        /// <summary>
        /// Writes RoleName for a specific person; unknown ids are ignored through the swallowed
        /// exception.
        /// </summary>
        public static void UpdateUserRoleByPersonId(string role, int personId)
        {
            var database = new Database();

            try
            {
                var deviceLogin = database.GetAll<DeviceLogin>().First(x => x.PersonId == personId);

                using (var transaction = database.Realm.BeginWrite())
                {
                    deviceLogin.RoleName = role;
                    database.Realm.Add(deviceLogin, true);

                    transaction.Commit();
                }
            }
            catch (Exception e)
            {

            }

            database.Dispose();
        }

        #region Set Device font size
        /// <summary>
        /// Returns the stored font-size key, creating the configuration record with Id 1 and the
        /// "Pequeño" key on first use. Any failure also yields "Pequeño", which
        /// SetAppFontSizeVariables maps to its smallest sizes.
        /// </summary>
        public static string GetDeviceLocalFontSizeKey()
        {
            var database = new Database();

            try
            {
                var deviceLocalConfiguration = database.GetAll<DeviceLocalConfiguration>().FirstOrDefault();

                if (deviceLocalConfiguration == null)
                {
                    deviceLocalConfiguration = new DeviceLocalConfiguration
                    {
                        Id = 1,
                        FontSizeKey = "Pequeño"
                    };

                    using (var transaction = database.Realm.BeginWrite())
                    {
                        database.Realm.Add(deviceLocalConfiguration, true);
                        transaction.Commit();
                    }
                }

                return deviceLocalConfiguration.FontSizeKey;
            }
            catch (Exception e)
            {
                return "Pequeño";
            }
        }

        /// <summary>
        /// Persists and applies a new font-size key. Returns false for an empty key, for a key
        /// equal to the stored one, or when anything fails, including when no configuration record
        /// exists yet because GetDeviceLocalFontSizeKey has not created it. Returns true only after
        /// both the write and SetAppFontSizeVariables have run.
        /// </summary>
        public static bool SetDeviceLocalFontSizeKey(string fontSizeKey)
        {
            if (string.IsNullOrEmpty(fontSizeKey))
            {
                return false;
            }

            var database = new Database();

            try
            {
                var deviceLocalConfiguration = database.GetAll<DeviceLocalConfiguration>().FirstOrDefault();

                if (deviceLocalConfiguration.FontSizeKey == fontSizeKey)
                {
                    return false;
                }

                using (var transaction = database.Realm.BeginWrite())
                {
                    // Id is kept at 1, the same value GetDeviceLocalFontSizeKey gives the record
                    // it creates.
                    deviceLocalConfiguration.Id = 1;
                    deviceLocalConfiguration.FontSizeKey = fontSizeKey;
                    database.Realm.Add(deviceLocalConfiguration, true);

                    transaction.Commit();
                }

                // The key is applied only after the commit succeeds, so the in-memory sizes never
                // run ahead of the stored setting.
                SetAppFontSizeVariables(fontSizeKey);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public static bool PlayServiceAvailable = true;

        /// <summary>
        /// Fallback returned whenever no logo file name can be derived. It is also the source
        /// GetUserSchoolLogoPath uses when neither a stored path nor a known school exists.
        /// </summary>
        private static string DefaultSchoolLogo = "WLCRI2";

        #region ~ variables used on views

        /// <summary>
        /// These are the defaults until SetAppFontSizeVariables runs. They equal the "Pequeño" set
        /// except for MainNavbarURLFontSize and MainNavbarMenuItemFontSize, which that set raises
        /// to 14 and 18.
        /// </summary>
        public static int MessageTitleFontSize = 15;
        public static int MessageBodyFontSize = 14;
        public static int MessageDateFontSize = 12;
        public static int MainNavbarTitleFontSize = 24;
        public static int MainNavbarURLFontSize = 12;
        public static int MainNavbarMenuItemFontSize = 16;
        public static int ConfigurationFontSize = 20;
        public static int LoginFormFontSize = 24;

        #endregion
        /// <summary>
        /// Sets the font size variables.
        /// </summary>
        public static void SetAppFontSizeVariables(string key = null)
        {
            // A null key reads the stored one, which may create the default record; an explicit
            // key skips the database.
            key = key ?? GetDeviceLocalFontSizeKey();

            // The three known keys each select a full set of sizes; for example, "Mediano" sets
            // the message title to 20 and the body to 18. Any other key returns without changing
            // the current values, so views keep their previous sizes.
            switch (key)
            {
                case "Pequeño":
                    {
                        MessageTitleFontSize = 15;
                        MessageBodyFontSize = 14;
                        MessageDateFontSize = 12;
                        MainNavbarTitleFontSize = 24;
                        MainNavbarURLFontSize = 14;
                        MainNavbarMenuItemFontSize = 18;
                        ConfigurationFontSize = 20;
                        LoginFormFontSize = 24;
                    }
                    break;
                case "Mediano":
                    {
                        MessageTitleFontSize = 20;
                        MessageBodyFontSize = 18;
                        MessageDateFontSize = 15;
                        MainNavbarTitleFontSize = 26;
                        MainNavbarURLFontSize = 16;
                        MainNavbarMenuItemFontSize = 20;
                        ConfigurationFontSize = 22;
                        LoginFormFontSize = 26;
                    }
                    break;
                case "Grande":
                    {
                        MessageTitleFontSize = 22;
                        MessageBodyFontSize = 20;
                        MessageDateFontSize = 18;
                        MainNavbarTitleFontSize = 28;
                        MainNavbarURLFontSize = 18;
                        MainNavbarMenuItemFontSize = 22;
                        ConfigurationFontSize = 24;
                        LoginFormFontSize = 28;
                    }
                    break;
                default:
                    return;
            }
        }
        #endregion

    }
}
