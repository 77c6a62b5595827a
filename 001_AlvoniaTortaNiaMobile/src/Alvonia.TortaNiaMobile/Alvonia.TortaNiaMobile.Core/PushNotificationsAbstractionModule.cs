/*
 * Push notification registration contract with a single parameterless void method.
 */
namespace Alvonia.TortaNiaMobile.Helpers
{
    public interface IPushNotificationRegister
    {
        void ExtractTokenAndRegister();
    }
}
