namespace Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies
{
    using System.Threading.Tasks;
    using Alvonia.TortaNiaMobile.Models.JALRONO;

    public interface IMessageProxy
    {
        /// <summary>
        /// Requests the messages asynchronous.
        /// </summary>
        /// <param name="personId">The person identifier.</param>
        /// <returns></returns>
        Task<UserMessages> RequestMessagesAsync(int personId, string authToken, int page = 1, int deletedOffset = 0);

        /// <summary>
        /// Requests the messages older than the last message asynchronous.
        /// </summary>
        /// <param name="personId">The person identifier.</param>
        /// <param name="lastMessageId">The last message identifier.</param>
        /// <returns></returns>
        Task<UserMessages> RequestMessagesNextAsync(int personId, int lastMessageId, string authToken, int page = 1, int deletedOffset = 0);

        /// <summary>
        /// Requests the messages newer than the last message asynchronous.
        /// </summary>
        /// <param name="personId">The person identifier.</param>
        /// <param name="lastMessageId">The last message identifier.</param>
        /// <returns></returns>
        Task<UserMessages> RequestLastMessagesAsync(int personId, string authToken, int lastMessageId);
    }
}
