// Stand-in for Xamarin.Firebase, ShortcutBadger, Xam.Plugins.Badge and Xam.Plugin.Connectivity (not served by NuGet here).
using System.Collections.Generic;
using Plugin.Badge.Abstractions;
using Plugin.Connectivity.Abstractions;

namespace Firebase.Iid
{
    public class FirebaseInstanceId
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>
        ///     This app's token on this device, kept in the device folder.
        /// </summary>
        public string Token => Android.App.Application.StableValue("firebase_token", 64);
    }
}

namespace Firebase.Messaging
{
    public class RemoteMessage
    {
        public IDictionary<string, string> Data { get; } = new Dictionary<string, string>();
    }
}

namespace ME.Leolin.Shortcutbadger
{
    public static class ShortcutBadger
    {
        /// <summary>
        /// Only records the count as a line, whereas the library sets it as the launcher icon's
        /// badge.
        /// </summary>
        public static void ApplyCount(Android.Content.Context context, int badgeCount) => Xamarin.Forms.Recorder.Record("badge: " + badgeCount);
    }
}

namespace Plugin.Badge.Abstractions
{
    public interface IBadge
    {
        void SetBadge(int badgeNumber);
    }
}

namespace Plugin.Badge
{
    public static class CrossBadge
    {
        public static IBadge Current { get; } = new BadgeImplementation();

        class BadgeImplementation : IBadge
        {
            public void SetBadge(int badgeNumber) => Xamarin.Forms.Recorder.Record("badge: " + badgeNumber);
        }
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    /// <summary>
    /// IsConnected here is a plain settable value that starts true, whereas the plugin's reports
    /// the device's actual network state and cannot be set.
    /// </summary>
    public class ConnectivityImplementation : IConnectivity
    {
        /// <summary>
        ///     The device's network (the device program's online / offline).
        /// </summary>
        public bool IsConnected { get; set; } = true;
    }

    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new ConnectivityImplementation();
    }
}
