namespace Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies
{
    using System.Threading.Tasks;

    public interface IConfigurationProxy
    {
        /// <summary>
        /// Requests the update of the user sound option asynchronous.
        /// </summary>
        /// <param name="state">The option state.</param>
        /// <param name="personId">The person identifier.</param>
        /// <param name="deviceToken">The device token.</param>
        /// <param name="authToken">The authentication token.</param>
        /// <returns></returns>
        Task<string> RequestUserOptionSoundUpdateAsync(bool state, int personId, string deviceToken, string authToken);

        /// <summary>
        /// Requests the update of the user badge option asynchronous.
        /// </summary>
        /// <param name="state">The option state.</param>
        /// <param name="personId">The person identifier.</param>
        /// <param name="deviceToken">The device token.</param>
        /// <param name="authToken">The authentication token.</param>
        /// <returns></returns>
        Task<string> RequestUserOptionBadgeUpdateAsync(bool state, int personId, string deviceToken, string authToken);

        /// <summary>
        /// Gets the school logo of the user.
        /// </summary>
        /// <param name="personId">The person identifier.</param>
        /// <param name="authToken">The authentication token.</param>
        /// <returns></returns>
        Task<string> GetUserSchoolLogo(int personId, string authToken);
    }
}
