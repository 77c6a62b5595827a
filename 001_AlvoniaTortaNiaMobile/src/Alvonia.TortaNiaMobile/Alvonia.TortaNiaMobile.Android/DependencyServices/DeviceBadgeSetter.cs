/*
 * Sets the app icon badge count through the badge plugin and, if that throws, tries again with
 * ShortcutBadger using Singleton.Context.
 */
using ME.Leolin.Shortcutbadger;
using Alvonia.TortaNiaMobile.DependencyServices;
using Alvonia.TortaNiaMobile.Helpers;
using Plugin.Badge;
using System;

[assembly: Xamarin.Forms.Dependency(typeof(Alvonia.TortaNiaMobile.Droid.DependencyService.DeviceBadgeSetter))]
namespace Alvonia.TortaNiaMobile.Droid.DependencyService
{
    public class DeviceBadgeSetter : IDeviceBadgeSetter
    {
        public void SetDeviceBadgeNumber(int badgeNumber)
        {
            try
            {
                CrossBadge.Current.SetBadge(badgeNumber);
            }
            catch (Exception)
            {
                try
                {
                    // If this also throws, the error is swallowed, so callers never learn that the
                    // badge was not set.
                    ShortcutBadger.ApplyCount(Singleton.Context, badgeNumber);
                }
                catch (Exception)
                {

                }
            }
        }
    }
}
