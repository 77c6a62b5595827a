using SimpleInjector;

namespace Alvonia.TortaNiaMobile.Helpers
{
    /// <summary>
    ///     Holds the container built by SimpleContainer when the app starts.
    /// </summary>
    public static class AppContainer
    {
        public static Container Container;
    }
}
