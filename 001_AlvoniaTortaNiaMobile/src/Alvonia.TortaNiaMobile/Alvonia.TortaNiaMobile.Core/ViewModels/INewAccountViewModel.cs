/*
 * Adding an account reuses the login contract unchanged.
 */
namespace Alvonia.TortaNiaMobile.Commons.Interfaces.ViewModels
{
    public interface INewAccountViewModel : ILoginViewModel
    {
    }
}
