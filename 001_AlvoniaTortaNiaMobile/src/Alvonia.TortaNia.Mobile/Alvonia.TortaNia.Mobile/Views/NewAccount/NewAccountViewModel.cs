using Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies;
using Alvonia.TortaNiaMobile.Commons.Interfaces.ViewModels;
using Alvonia.TortaNiaMobile.ViewModels;

namespace Alvonia.TortaNiaMobile.Views.NewAccount
{
    /// <summary>
    ///     Logs in one more account; once saved it is the current one and the menu lists it.
    /// </summary>
    public class NewAccountViewModel : LoginViewModel, INewAccountViewModel
    {
        public NewAccountViewModel(IUserProxy userProxy, IDeviceLoginProxy deviceLoginProxy) : base(userProxy, deviceLoginProxy)
        {
        }
    }
}
