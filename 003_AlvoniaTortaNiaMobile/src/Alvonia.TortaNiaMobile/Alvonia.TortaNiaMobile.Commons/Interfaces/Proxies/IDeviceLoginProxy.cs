namespace Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies
{
    using System.Threading.Tasks;
    using Alvonia.TortaNiaMobile.Models.Device;

    public interface IDeviceLoginProxy
    {
        /// <summary>
        /// Requests the device login by user asynchronous.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="deviceToken">The device token.</param>
        /// <param name="authToken">The authentication token.</param>
        /// <returns></returns>
        Task<DeviceLogin> RequestDeviceLoginByUserAsync(string user, string deviceToken, string authToken);

        /// <summary>
        /// Gets the name of the role.
        /// </summary>
        /// <param name="personId">The person identifier.</param>
        /// <returns></returns>
        Task<DeviceLogin> GetRoleName(int personId);

        /// <summary>
        /// Gets the school logo and the school identifier of the user.
        /// </summary>
        /// <param name="personId">The person identifier.</param>
        /// <returns></returns>
        Task<DeviceLogin> GetUserSchoolLogoAndSchoolId(int personId);
    }
}
