/*
 * Login contract: it authorizes a user name and password pair.
 */
namespace Alvonia.TortaNiaMobile.Commons.Interfaces.ViewModels
{
    public interface ILoginViewModel
    {
        void LoginAuthorization(string user, string password);
    }
}
