/*
 * Platform contract for setting the app icon's badge count.
 */
namespace Alvonia.TortaNiaMobile.DependencyServices
{
    interface IDeviceBadgeSetter
    {
        void SetDeviceBadgeNumber(int badgeNumber);
    }
}
