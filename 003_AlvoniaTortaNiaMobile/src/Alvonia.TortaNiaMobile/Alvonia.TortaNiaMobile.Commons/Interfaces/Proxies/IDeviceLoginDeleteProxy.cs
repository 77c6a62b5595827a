namespace Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies
{
    using System.Threading.Tasks;
    using Alvonia.TortaNiaMobile.Models;

    public interface IDeviceLoginDeleteProxy
    {
        /// <summary>
        /// Removes the device login by person identifier and device token.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="deviceToken">The device token.</param>
        /// <param name="authToken">The authentication token.</param>
        /// <returns></returns>
        Task<ResponseModel<string>> RemoveDeviceLoginByPersonIdAndDeviceToken(int id, string deviceToken, string authToken);
    }
}
