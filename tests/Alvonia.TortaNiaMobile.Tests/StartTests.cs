/*
 * Starts the app on fresh device folders to check which page opens first and what the Android
 * renderers set on the login controls and on message links. It also exercises UserDataHelper's
 * static calls, which act on the store of the phone started last, and that is one reason the tests
 * run one at a time. Controls are found by name on the login page, or by walking logical children
 * from Application.Current after a login.
 */
using System.Collections.Generic;
using System.Linq;
using Alvonia.TortaNiaMobile.CustomControls;
using Alvonia.TortaNiaMobile.Droid.Renderers;
using Alvonia.TortaNiaMobile.Helpers;
using Alvonia.TortaNiaMobile.Views.Login;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using AndroidColor = Android.Graphics.Color;

namespace Alvonia.TortaNiaMobile.Tests
{
    /// <summary>
    /// The app's start on the device, the renderers at work, and UserDataHelper's calls on the device's Realm.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void NewDeviceShowsLoginAndStoredAccountShowsNotifications()
        {
            using var phone = new TestPhone();
            Assert.Equal("screen: LoginPage", phone.Run("show")[0]);

            phone.LogIn("ana", "ana123");
            // Restarting on the same folder finds the stored account and skips the login page.
            phone.Restart();
            Assert.Equal("screen: MenuPage > NotificationsPage", phone.Run("show")[0]);
        }

        [Fact]
        public void RenderersDressTheLoginControlsAndTheLinks()
        {
            using var phone = new TestPhone();
            // Before any login the main page is the login page.
            var page = (LoginPage)Application.Current.MainPage;

            var entry = ((EntryLoginRenderer)Platform.GetRenderer(page.FindByName<Entry>("UsernameEntry"))).Control;
            // The entry's background is a GradientDrawable, light gray with a 75 corner radius.
            Assert.Equal((AndroidColor.LightGray, 75f), (((Android.Graphics.Drawables.GradientDrawable)entry.Background).Color, ((Android.Graphics.Drawables.GradientDrawable)entry.Background).CornerRadius));
            Assert.Equal((AndroidColor.Black, AndroidColor.Gray, 50), (entry.CurrentTextColor, entry.CurrentHintTextColor, entry.PaddingLeft));

            var button = ((ButtonLoginRenderer)Platform.GetRenderer(page.FindByName<Button>("LoginButton"))).Control;
            Assert.Equal(AndroidColor.Black, ((Android.Graphics.Drawables.GradientDrawable)button.Background).Color);
            Assert.Equal((AndroidColor.White, 15), (button.CurrentTextColor, button.PaddingBottom));

            var title = ((LabelRenderer)Platform.GetRenderer(page.FindByName<Label>("TitleLabel"))).Control;
            Assert.NotNull(title.Typeface);

            phone.LogIn("ana", "ana123");
            // A depth-first walk of the logical tree in which each child comes before its own
            // descendants.
            IEnumerable<Element> Descendants(Element element) => element.LogicalChildren.SelectMany(child => Descendants(child).Prepend(child));
            var messages = Descendants(Application.Current).OfType<ListView>().Single(list => list.StyleId == "MessagesListView");
            // Cell 1 is the second message, whose body holds an http link shown by a
            // HyperLinkLabel.
            var link = Descendants(messages.Cells[1]).OfType<HyperLinkLabel>().Single(label => label.Text.StartsWith("http"));
            var linkView = ((HyperLinkLabelRenderer)Platform.GetRenderer(link)).Control;
            Assert.Equal((AndroidColor.Blue, PaintFlags.UnderlineText), (linkView.CurrentTextColor, linkView.PaintFlags & PaintFlags.UnderlineText));
            var text = Descendants(messages.Cells[1]).OfType<Label>().Single(label => label.Text?.StartsWith("Revisen") == true);
            // The plain text label either has no LabelRenderer or one with no typeface; the
            // null-conditional lets both cases pass.
            Assert.Null((Platform.GetRenderer(text) as LabelRenderer)?.Control.Typeface);
        }

        [Fact]
        public void UserDataHelperKeepsOptionsAndAccountsOnTheDevice()
        {
            using var phone = new TestPhone();
            phone.LogIn("ana", "ana123");

            // The options change on the device and are read back from the stored device login.
            UserDataHelper.UpdateUserSoundOption(false);
            UserDataHelper.UpdateUserBadgeOption(false);
            var ana = UserDataHelper.GetUserDeviceLogin();
            Assert.Equal((false, false), (ana.Sound, ana.Badge));

            Assert.Equal("Pequeño", UserDataHelper.GetDeviceLocalFontSizeKey());
            // Setting returns true only when the key changes, so repeating "Grande" returns false.
            Assert.True(UserDataHelper.SetDeviceLocalFontSizeKey("Grande"));
            Assert.False(UserDataHelper.SetDeviceLocalFontSizeKey("Grande"));
            // "Grande" gives a login form font size of 28.
            Assert.Equal(("Grande", 28), (UserDataHelper.GetDeviceLocalFontSizeKey(), UserDataHelper.LoginFormFontSize));
            UserDataHelper.SetAppFontSizeVariables("Pequeño");

            Assert.Equal(("parent", 1), (UserDataHelper.GetUserRole(), UserDataHelper.GetUserSchoolId()));
            UserDataHelper.UpdateUserRole("student");
            UserDataHelper.UpdateUserSchoolId(7);
            // IsUserParent follows the stored role, so it turns false once the role is student.
            Assert.Equal(("student", 7, false), (UserDataHelper.GetUserRole(), UserDataHelper.GetUserSchoolId(), UserDataHelper.IsUserParent()));

            phone.Run("tap MenuOpener", "row MenuItemsListView 1");
            phone.LogIn("marta", "marta123");
            // The second login, person 103, becomes current.
            Assert.Equal(103, UserDataHelper.GetCurrentPersonId());
            UserDataHelper.SetPersonIds("103,999");
            // In both calls the current id is the first id in the list.
            Assert.Equal(103, UserDataHelper.GetCurrentPersonId());
            UserDataHelper.SetPersonIds("101");
            Assert.Equal(101, UserDataHelper.GetCurrentPersonId());
            // The stored accounts stay 101 and 103 whatever SetPersonIds gets; they are sorted
            // because their order is not checked.
            Assert.Equal(new[] { 101, 103 }, UserDataHelper.GetUsersDevicesPersonIds().OrderBy(id => id));
        }
    }
}
