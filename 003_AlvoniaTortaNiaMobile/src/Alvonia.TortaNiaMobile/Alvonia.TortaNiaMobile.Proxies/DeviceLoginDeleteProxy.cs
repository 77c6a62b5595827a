/*
 * Removes the device login that matches a person id and a device token with one authorized POST.
 * Returns the whole ResponseModel so callers can read Status as well as Object.
 */
namespace Alvonia.TortaNiaMobile.Proxies
{
    using Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies;
    using Alvonia.TortaNiaMobile.Models;
    using RestSharp.Portable;
    using System;
    using System.Threading.Tasks;

    public class DeviceLoginDeleteProxy : BaseProxy<ResponseModel<string>>, IDeviceLoginDeleteProxy
    {
        /// <summary>
        /// Removes the device login by person identifier and device token.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="deviceToken">The device token.</param>
        /// <param name="authToken">The authentication token.</param>
        /// <returns></returns>
        public async Task<ResponseModel<string>> RemoveDeviceLoginByPersonIdAndDeviceToken(int id, string deviceToken, string authToken)
        {
            this.Resource = "api/UserDevice/RemoveDeviceLoginByPersonIdAndDeviceToken";

            return await Task<ResponseModel<string>>.Factory.StartNew(() =>
            {
                // With POST, RestSharp sends the added parameters as a form body, not in the query
                // string.
                InitializeProxy(Method.POST);
                //Run all Requeriments
                this.Request.AddHeader("Authorization", string.Format("bearer {0}", authToken));
                this.Request.AddParameter("personId", id);
                this.Request.AddParameter("deviceToken", deviceToken);

                this.ExecuteRequest();

                if (!IsSuccess)
                {
                    // Any status other than 200 yields a new model with Status false in place of
                    // the parsed body.
                    return new ResponseModel<string>() { Status = false };
                }

                // On 200 the parsed model is returned as it is; its own Status is not checked
                // here.
                return this.TransferObject;
            });
        }
    }
}
