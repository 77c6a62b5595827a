/*
 * Runs the app's login flows through a TestPhone. Each Run call takes user actions as text
 * commands and returns the lines the device recorded, such as toasts, the badge and the screen
 * shown. The tests check those lines, the rows of named lists, the stored users and their devices,
 * and the current user's school logo.
 */
using System.Linq;
using Xunit;

namespace Alvonia.TortaNiaMobile.Tests
{
    /// <summary>
    /// Logging in, the new user's screen and adding an account, on the device against the backend stand-in.
    /// </summary>
    public class LoginTests
    {
        [Fact]
        public void LogInChecksTheFormAndOpensTheNotifications()
        {
            using var phone = new TestPhone();
            Assert.Equal(new[] { "toast: Usuario no valido" }, phone.Run("tap LoginButton"));
            // Pressing done on the password field submits the form just as the login button does,
            // and the successful login below relies on this too.
            Assert.Equal(new[] { "toast: Contraseña no valida" }, phone.Run("type UsernameEntry ana", "enter PasswordEntry"));
            // The same phone keeps its field values between Run calls, so the username typed above
            // still counts here.
            Assert.Equal(new[] { "toast: No conectado" }, phone.Run("offline", "type PasswordEntry ana123", "tap LoginButton"));
            Assert.Equal(new[] { "toast: Usuario o contraseña incorrecta" }, phone.Run("online", "type PasswordEntry wrong", "tap LoginButton"));

            var lines = phone.Run("type PasswordEntry ana123", "enter PasswordEntry", "show");
            Assert.Contains("badge: 3", lines);
            Assert.Contains("screen: MenuPage > NotificationsPage", lines);
            Assert.Contains("Aviso 23", phone.Rows("MessagesListView")[0]);
            // Single also requires that exactly one device was stored for ana across these
            // attempts.
            var device = phone.Data.Users.Single(u => u.UserName == "ana").Devices.Single();
            Assert.False(string.IsNullOrEmpty(device.DeviceToken) || string.IsNullOrEmpty(device.FirebaseToken));
        }

        [Fact]
        public void NewUserIsWelcomedThenLedToTheMenu()
        {
            using var phone = new TestPhone();
            Assert.Contains("screen: NewUserScreen", phone.LogIn("luis", "luis123").Concat(phone.Run("show")));
            Assert.Contains("screen: MenuPage > NotificationsPage", phone.Run("tap ContinueButton", "show"));
        }

        [Fact]
        public void AddAccountRefusesAStoredOneListsBothAndUsesTheNewSchoolLogo()
        {
            using var phone = new TestPhone();
            phone.LogIn("ana", "ana123");
            Assert.Contains("screen: MenuPage > NewAccountPage", phone.Run("tap MenuOpener", "row MenuItemsListView 1", "show"));

            // The stored account is matched without regard to case, so ANA is refused.
            Assert.Equal(new[] { "toast: Usuario ya se encuentra guardado en este dispositivo" }, phone.LogIn("ANA", "ana123"));
            phone.LogIn("luis", "luis123");
            Assert.Contains("screen: MenuPage > NotificationsPage", phone.Run("tap ContinueButton", "show"));
            Assert.EndsWith("allarel_logo.png", Helpers.UserDataHelper.CurrentUserSchoolLogo);
            phone.Run("tap MenuOpener");
            // The newest account is listed first.
            var users = phone.Rows("UserItemsListView");
            Assert.Equal(2, users.Count);
            Assert.Contains("luis", users[0]);
            Assert.Contains("ana", users[1]);
        }
    }
}
