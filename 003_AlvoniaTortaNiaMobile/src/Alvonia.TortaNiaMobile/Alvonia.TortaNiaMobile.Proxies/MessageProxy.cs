/*
 * Loads a person's messages from the Messages API, either one page at a time or by a
 * lastMessageId. Each method sets Resource, then sends an authorized GET through the BaseProxy
 * cycle on a thread-pool task. It returns the parsed UserMessages, or one holding an empty
 * Messages list when the status is not 200.
 */
namespace Alvonia.TortaNiaMobile.Proxies
{
    using System;
    using System.Collections.Generic;
   
    using Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies;
    
    using System.Threading.Tasks;
    using Alvonia.TortaNiaMobile.Models.JALRONO;
    using Alvonia.TortaNiaMobile.Models;
    using System.Net;
    using RestSharp.Portable;

    public class MessageProxy : BaseProxy<ResponseModel<UserMessages>>, IMessageProxy
    {

        /// <summary>
        /// Requests the messages asynchronous.
        /// </summary>
        /// <param name="personId">The person identifier.</param>
        /// <returns></returns>
        public async Task<UserMessages> RequestMessagesAsync(int personId, string authToken, int page = 1, int deletedOffset = 0)
        {
            // page defaults to 1 and deletedOffset to 0; both are sent as query values and passed
            // on unchanged.
            this.Resource = "api/Messages/GetPagedUserMessages";

            return await Task<UserMessages>.Factory.StartNew(() =>
            {
                InitializeProxy(Method.GET);

                this.Request.AddHeader("Authorization", string.Format("bearer {0}", authToken));
                this.Request.AddParameter("personId", personId);
                this.Request.AddParameter("page", page);
                this.Request.AddParameter("deletedOffset", deletedOffset);

                this.ExecuteRequest();

                if (!IsSuccess)
                {
                    // An empty list rather than null lets callers loop over Messages after a
                    // failed call.
                    return new UserMessages() { Messages = new List<Message>() };
                }

                return this.TransferObject.Object;
            });
        }

        /// <summary>
        /// Uses the same endpoint as RequestMessagesAsync; the only difference is the extra
        /// lastMessageId query value sent along with the paging values.
        /// </summary>
        public async Task<UserMessages> RequestMessagesNextAsync(int personId, int lastMessageId, string authToken, int page = 1, int deletedOffset = 0)
        {
            this.Resource = "api/Messages/GetPagedUserMessages";

            return await Task<UserMessages>.Factory.StartNew(() =>
            {
                InitializeProxy(Method.GET);

                this.Request.AddHeader("Authorization", string.Format("bearer {0}", authToken));
                this.Request.AddParameter("personId", personId);
                this.Request.AddParameter("lastMessageId", lastMessageId);
                this.Request.AddParameter("page", page);
                this.Request.AddParameter("deletedOffset", deletedOffset);

                this.ExecuteRequest();

                if (!IsSuccess)
                {
                    return new UserMessages() { Messages = new List<Message>() };
                }

                return this.TransferObject.Object;
            });
        }


        /// <summary>
        /// Uses a different endpoint and no paging: only personId and lastMessageId are sent, and
        /// lastMessageId has no default.
        /// </summary>
        public async Task<UserMessages> RequestLastMessagesAsync(int personId, string authToken, int lastMessageId)
        {
            this.Resource = "api/Messages/GetLastUserMessages";

            return await Task<UserMessages>.Factory.StartNew(() =>
            {
                InitializeProxy(Method.GET);

                this.Request.AddHeader("Authorization", string.Format("bearer {0}", authToken));
                this.Request.AddParameter("personId", personId);
                this.Request.AddParameter("lastMessageId", lastMessageId);

                this.ExecuteRequest();

                if (!IsSuccess)
                {
                    // Same empty-list fallback as the paged calls.
                    return new UserMessages() { Messages = new List<Message>() };
                }

                // On 200, the Object of the parsed ResponseModel is returned without further
                // checks.
                return this.TransferObject.Object;
            });
        }
    }
}
