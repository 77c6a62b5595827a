using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Alvonia.TortaNiaMobile.Helpers;
using Xunit;

namespace Alvonia.TortaNiaMobile.Tests
{
    /// <summary>
    /// The menu and the nav bar: accounts, switching, removing, logging out and the portal's link.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// Picking menu row 1 (Nueva cuenta) between the logins brings back the login form, so the
        /// second account is added beside the first and becomes current.
        /// </summary>
        private static TestPhone AnaAndMarta()
        {
            var phone = new TestPhone();
            phone.LogIn("ana", "ana123");
            phone.Run("tap MenuOpener", "row MenuItemsListView 1");
            phone.LogIn("marta", "marta123");
            return phone;
        }

        [Fact]
        public void MenuIconOpensTheMenuWithItsPagesAndAccounts()
        {
            using var phone = AnaAndMarta();
            Assert.Contains("screen: MenuPage menu > NotificationsPage", phone.Run("tap MenuOpener", "show"));
            Assert.Equal(new[] { "[0] Notificaciones", "[1] Nueva cuenta", "[2] Cerrar sesión", "[3] Portal" }, phone.Rows("MenuItemsListView"));
            var users = phone.Rows("UserItemsListView");
            // The latest login is listed first.
            Assert.Equal(new[] { "[0] marta", "[1] ana" }, users);

            // While the menu is open, show puts "menu" in the page path, and choosing a page
            // closes it.
            Assert.Contains("screen: MenuPage > NotificationsPage", phone.Run("row MenuItemsListView 0", "show"));
        }

        [Fact]
        public void TappingAnAccountMakesItCurrent()
        {
            using var phone = AnaAndMarta();
            Assert.StartsWith("[0] Aviso 28 |", phone.Rows("MessagesListView")[0]);
            phone.Run("tap MenuOpener", "row UserItemsListView 1");
            // Row 1 is person 101, so the list reloads with that account's newest message, Aviso
            // 23, instead of Aviso 28.
            Assert.Equal(101, UserDataHelper.GetCurrentPersonId());
            Assert.Contains("screen: MenuPage > NotificationsPage", phone.Run("show"));
            Assert.StartsWith("[0] Aviso 23 |", phone.Rows("MessagesListView")[0]);
        }

        [Fact]
        public void RemovingAccountsMovesOnThenLeadsToLogin()
        {
            using var phone = AnaAndMarta();
            // Removing the current account in row 0 deletes its device login on the backend, and
            // only 101 stays stored locally.
            phone.Run("tap MenuOpener", "row-action UserItemsListView 0 Borrar");
            Assert.Empty(phone.Data.Users.Single(u => u.UserName == "marta").Devices);
            Assert.Equal(new[] { 101 }, UserDataHelper.GetUsersDevicesPersonIds());
            Assert.Equal(new[] { "[0] ana" }, phone.Rows("UserItemsListView"));

            // The menu stays open after a removal, so no tap is needed here; removing the last
            // account leads to login and clears the stored user.
            phone.Run("row-action UserItemsListView 0 Borrar");
            Assert.Equal("screen: LoginPage", phone.Run("show")[0]);
            Assert.False(UserDataHelper.IsUserModelOnDevice());
        }

        [Fact]
        public void LogOutClearsTheAccounts()
        {
            using var phone = AnaAndMarta();
            Assert.Equal("screen: LoginPage", phone.Run("tap MenuOpener", "row MenuItemsListView 2", "show")[0]);
            Assert.False(UserDataHelper.IsUserModelOnDevice());
            // Restart's lines are joined with show's so the first screen line is found wherever it
            // is printed.
            Assert.Equal("screen: LoginPage", phone.Restart().Concat(phone.Run("show")).First(line => line.StartsWith("screen:")));
        }

        [Fact]
        public void PortalAndNavBarButtonOpenTheSingleSignOnLink()
        {
            using var phone = new TestPhone();
            phone.LogIn("luis", "luis123");
            phone.Run("tap ContinueButton");
            Assert.Contains("Label#ButtonWebDetails \"Ingresar al Sistema\"", phone.Run("show").Select(line => line.Trim()));

            // Assert.Single requires each route to print exactly one line.
            var portal = Assert.Single(phone.Run("tap MenuOpener", "row MenuItemsListView 3"));
            var button = Assert.Single(phone.Run("tap ButtonWebDetails"));
            foreach (var line in new[] { portal, button })
            {
                Assert.StartsWith("open: https://www.portal.example//whatsnew//sso_dated?auth=", line);
                using var rsa = RSA.Create();
                rsa.FromXmlString(File.ReadAllText(Path.Combine(TestBackend.RepositoryRoot, "stubs", "WncBackend", "private512.xml")));
                // Only %2B is turned back into + before the base64 decoding.
                var auth = Convert.FromBase64String(line.Split("auth=")[1].Replace("%2B", "+"));
                // The expected text is the fixed string, then tomorrow's date as yyyyMMdd, then
                // the current hour unpadded, so hour 9 adds "9" rather than "09".
                Assert.Equal("65397203-3d8a-4471-9f4c-8d230213e345" + DateTime.Now.AddDays(1).ToString("yyyyMMdd") + DateTime.Now.Hour,
                    Encoding.UTF8.GetString(rsa.Decrypt(auth, RSAEncryptionPadding.Pkcs1)));
            }
        }
    }
}
