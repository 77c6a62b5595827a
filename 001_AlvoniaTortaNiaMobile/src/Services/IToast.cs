/*
 * Same two alert methods as IMessage, but public and in the Services namespace.
 */
namespace Alvonia.TortaNiaMobile.Services
{
    public interface IToast
    {
        void LongAlert(string message);

        void ShortAlert(string message);
    }

}
