/*
 * Sends authorized GET calls that update a person's sound or badge option for a device, and that
 * fetch the person's school logo. Each method sets Resource, then builds the request on a
 * thread-pool task, runs it through the BaseProxy cycle and returns the string in the response's
 * Object. It returns "Error" when the status is not 200. The three calls share this instance's
 * Request, Response and TransferObject fields.
 */
namespace Alvonia.TortaNiaMobile.Proxies
{
    using System;
    using Newtonsoft.Json;
    using System.Threading.Tasks;
    using RestSharp.Portable;
    using Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies;
    
    

    using RestSharp.Portable.HttpClient;
    using Alvonia.TortaNiaMobile.Models;
    using Alvonia.TortaNiaMobile.Models.ViewModel;

    public class ConfigurationProxy : BaseProxy<ResponseModel<string>>, IConfigurationProxy
    {
        /// <summary>
        /// Requests the update of the user sound option asynchronous.
        /// </summary>
        /// <param name="state">The option state.</param>
        /// <param name="personId">The person identifier.</param>
        /// <param name="deviceToken">The device token.</param>
        /// <param name="authToken">The authentication token.</param>
        /// <returns></returns>
        public async Task<string> RequestUserOptionSoundUpdateAsync(bool state, int personId, string deviceToken, string authToken)
        {
            this.Resource = "api/UserDevice/UpdateWhastnewUserSoundOption";

            // StartNew runs the blocking ExecuteRequest off the caller's thread; awaiting it
            // yields the string chosen inside the task.
            return await Task<string>.Factory.StartNew(() =>
            {
                InitializeProxy(Method.GET);

                this.Request.AddHeader("Authorization", string.Format("bearer {0}", authToken));
                // Because the method is GET, RestSharp puts these parameters in the query string.
                this.Request.AddParameter("state", state);
                this.Request.AddParameter("personId", personId);
                this.Request.AddParameter("deviceToken", deviceToken);

                this.ExecuteRequest();

                // A failed call returns the literal "Error" instead of throwing, so callers must
                // check for that text.
                if (!IsSuccess)
                {
                    return "Error";
                }

                // On success, Object is returned as it was deserialized, with no further check.
                return this.TransferObject.Object;
            });
        }

        public async Task<string> RequestUserOptionBadgeUpdateAsync(bool state, int personId, string deviceToken, string authToken)
        {
            // Follows the same flow as the sound update; only the resource path differs.
            this.Resource = "api/UserDevice/UpdateWhastnewUserBadgeOption";

            return await Task<string>.Factory.StartNew(() =>
            {
                InitializeProxy(Method.GET);

                this.Request.AddHeader("Authorization", string.Format("bearer {0}", authToken));
                this.Request.AddParameter("state", state);
                this.Request.AddParameter("personId", personId);
                this.Request.AddParameter("deviceToken", deviceToken);

                this.ExecuteRequest();

                if (!IsSuccess)
                {
                    return "Error";
                }

                return this.TransferObject.Object;
            });
        }

        public async Task<string> GetUserSchoolLogo(int personId, string authToken)
        {
            this.Resource = "api/UserDevice/GetUserSchoolLogo";

            return await Task<string>.Factory.StartNew(() =>
            {
                InitializeProxy(Method.GET);

                this.Request.AddHeader("Authorization", string.Format("bearer {0}", authToken));
                // Only personId is sent; the logo comes back as the string in Object.
                this.Request.AddParameter("personId", personId);

                this.ExecuteRequest();

                if (!IsSuccess)
                {
                    return "Error";
                }

                return this.TransferObject.Object;
            });
        }
    }
}
