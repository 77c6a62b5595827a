/*
 * Login contract: it sends the authentication model with Firebase and device tokens and returns
 * the device authentication response.
 */
namespace Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies
{
    using System.Threading.Tasks;
    using Alvonia.TortaNiaMobile.Models.Device;

    public interface IUserProxy
    {
        /// <summary>
        /// Login this instance.
        /// </summary>
        /// <returns></returns>
        Task<DeviceResponseAuthenticationModel> Login(AuthenticationModel auth, string firebaseToken, string deviceToken);
    }
}
