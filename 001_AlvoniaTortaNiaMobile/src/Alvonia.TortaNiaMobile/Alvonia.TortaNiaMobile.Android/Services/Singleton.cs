/*
 * Holds the Android Context the services read; assign it before use.
 */
using Android.Content;

namespace Alvonia.TortaNiaMobile.Helpers
{
    public static class Singleton
    {
        public static Context Context;
    }
}
