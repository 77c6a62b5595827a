/*
 * Platform contract for handing a URL to another app to open.
 */
namespace Alvonia.TortaNiaMobile.DependencyServices
{
    interface IURLOpener
    {
        void OpenUrl(string url);
    }
}
