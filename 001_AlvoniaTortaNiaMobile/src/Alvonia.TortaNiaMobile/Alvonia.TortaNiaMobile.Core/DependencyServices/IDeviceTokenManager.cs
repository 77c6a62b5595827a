/*
 * Platform contract returning an identifier for the current device.
 */
namespace Alvonia.TortaNiaMobile.DependencyServices
{
    interface IDeviceTokenManager
    {
        string GetDeviceToken();
    }
}
