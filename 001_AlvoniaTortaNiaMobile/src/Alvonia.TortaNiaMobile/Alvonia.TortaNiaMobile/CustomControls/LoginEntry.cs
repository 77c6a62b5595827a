/*
 * A distinct Entry type with no added members.
 */
using Xamarin.Forms;

namespace Alvonia.TortaNiaMobile.CustomControls
{
    public class LoginEntry : Entry
    {
    }
}
