/*
 * Contract for showing a long or a short text alert with a message.
 */
namespace Alvonia.TortaNiaMobile.Helpers
{
    interface IMessage
    {
        void LongAlert(string message);
        void ShortAlert(string message);
    }
}
