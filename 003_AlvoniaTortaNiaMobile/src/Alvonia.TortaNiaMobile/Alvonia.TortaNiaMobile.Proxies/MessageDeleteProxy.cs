/*
 * Deletes one message for a person through an authorized GET that sends messageId and personId as
 * query values. Returns the server's string from Object, or "Error" when the status is not 200.
 */
namespace Alvonia.TortaNiaMobile.Proxies
{
    using Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies;
    using Alvonia.TortaNiaMobile.Models;
    using Alvonia.TortaNiaMobile.Models.JALRONO;
    using RestSharp.Portable;
    using System;
    using System.Threading.Tasks;
    public class MessageDeleteProxy : BaseProxy<ResponseModel<string>>, IMessageDeleteProxy
    {
        /// <summary>
        /// Requests the deletion of the message.
        /// </summary>
        /// <param name="messageId">The message.</param>
        /// <param name="personId">The person identifier.</param>
        /// <param name="authToken">The authentication token.</param>
        /// <returns></returns>
        public async Task<string> RequestMessageDeleteAsync(int messageId, int personId, string authToken)
        {
            // Set before the task starts, so the InitializeProxy call inside the task builds the
            // request for this path.
            this.Resource = "api/Messages/DeleteMessage";

            return await Task<string>.Factory.StartNew(() =>
            {
                InitializeProxy(Method.GET);

                this.Request.AddHeader("Authorization", string.Format("bearer {0}", authToken));
                this.Request.AddParameter("messageId", messageId);
                this.Request.AddParameter("personId", personId);

                this.ExecuteRequest();

                if (!IsSuccess)
                {
                    // A non-200 status is reported through the literal "Error" rather than through
                    // an exception.
                    return "Error";
                }

                return this.TransferObject.Object;
            });
        }
    }
}
