namespace Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies
{
    using System.Threading.Tasks;

    public interface IUserBadgeProxy
    {
        /// <summary>
        /// Gets the badge number of the user.
        /// </summary>
        /// <param name="personId">The person identifier.</param>
        /// <param name="authToken">The authentication token.</param>
        /// <returns></returns>
        Task<string> GetUserBadgeNumber(int personId, string authToken);
    }
}
