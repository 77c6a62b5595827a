using Xamarin.Forms;

namespace Alvonia.TortaNiaMobile.Views.Menu
{
    /// <summary>
    ///     The page a menu item leads to when it names none.
    /// </summary>
    public class MenuPageDetail : ContentPage
    {
    }
}
