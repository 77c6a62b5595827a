/*
 * Platform contract for reading the current Firebase push token.
 */
namespace Alvonia.TortaNiaMobile.DependencyServices
{
    interface IFirebaseTokenManager
    {
        string GetFirebaseToken();
    }
}
