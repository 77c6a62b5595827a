/*
 * A distinct Label type with no added members.
 */
using Xamarin.Forms;

namespace Alvonia.TortaNiaMobile.CustomControls
{
    public class HyperLinkLabel : Label
    {
    }
}
