/*
 * Welcome screen contract; its single Continue call moves on.
 */
namespace Alvonia.TortaNiaMobile.Commons.Interfaces.ViewModels
{
    public interface INewUserScreenViewModel
    {
        void Continue();
    }
}
