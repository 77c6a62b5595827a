namespace Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies
{
    using System.Threading.Tasks;

    public interface IMessageDeleteProxy
    {
        /// <summary>
        /// Requests the deletion of the message.
        /// </summary>
        /// <param name="messageId">The message.</param>
        /// <param name="personId">The person identifier.</param>
        /// <param name="authToken">The authentication token.</param>
        /// <returns></returns>
        Task<string> RequestMessageDeleteAsync(int messageId, int personId, string authToken);
    }
}
