namespace Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies
{
    using System.Threading.Tasks;

    public interface IDeviceFirebaseUpdateProxy
    {
        /// <summary>
        /// Updates the firebase token of the device login of the user asynchronous.
        /// </summary>
        /// <param name="personId">The person identifier.</param>
        /// <param name="deviceToken">The device token.</param>
        /// <param name="firebaseToken">The firebase token.</param>
        /// <param name="authToken">The authentication token.</param>
        /// <returns></returns>
        Task<string> RequestDeviceLoginByUserAsync(int personId, string deviceToken, string firebaseToken, string authToken);

        /// <summary>
        /// Updates all user from device login firebase token.
        /// </summary>
        /// <param name="deviceToken">The device token.</param>
        /// <param name="firebaseToken">The firebase token.</param>
        /// <returns></returns>
        Task<string> UpdateAllUserFromDeviceLoginFirebaseToken(string deviceToken, string firebaseToken);

        /// <summary>
        /// Updates the firebase token of the device login of the user asynchronous, by post.
        /// </summary>
        /// <param name="personId">The person identifier.</param>
        /// <param name="deviceToken">The device token.</param>
        /// <param name="firebaseToken">The firebase token.</param>
        /// <param name="authToken">The authentication token.</param>
        /// <returns></returns>
        Task<string> RequestDeviceLoginByUserAsyncPost(int personId, string deviceToken, string firebaseToken, string authToken);

        /// <summary>
        /// Updates all user from device login firebase token, by post.
        /// </summary>
        /// <param name="deviceToken">The device token.</param>
        /// <param name="firebaseToken">The firebase token.</param>
        /// <returns></returns>
        Task<string> UpdateAllUserFromDeviceLoginFirebaseTokenPost(string deviceToken, string firebaseToken);
    }
}
