/*
 * Fetches a person's badge number as text through an authorized GET and returns the string "0"
 * when the status is not 200.
 */
namespace Alvonia.TortaNiaMobile.Proxies
{
    using Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies;
    using Alvonia.TortaNiaMobile.Models;
    using RestSharp.Portable;
    using System;
    using System.Threading.Tasks;

    public class UserBadgeProxy : BaseProxy<ResponseModel<string>>, IUserBadgeProxy
    {
        /// <summary>
        /// Gets the badge number of the user.
        /// </summary>
        /// <param name="personId">The person identifier.</param>
        /// <param name="authToken">The authentication token.</param>
        /// <returns></returns>
        public async Task<string> GetUserBadgeNumber(int personId, string authToken)
        {
            // The count arrives as a string in Object; callers parse it if they need a number.
            this.Resource = "api/UserDevice/GetUserBadgeNumber";

            return await Task<string>.Factory.StartNew(() =>
            {
                InitializeProxy(Method.GET);

                this.Request.AddHeader("Authorization", string.Format("bearer {0}", authToken));
                this.Request.AddParameter("personId", personId);

                this.ExecuteRequest();

                if (!IsSuccess)
                {
                    // This makes a failed call look the same as a zero count.
                    return "0";
                }

                return this.TransferObject.Object;
            });
        }
    }
}
