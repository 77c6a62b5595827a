/*
 * Fetches DeviceLogin data from the UserDevice API. One call looks it up by user name and device
 * token with a bearer header; two look it up by person id and add no Authorization header. Each
 * sets Resource, runs a GET through the BaseProxy cycle on a thread-pool task, and returns the
 * Object of the parsed ResponseModel. It returns an empty DeviceLogin when the status is not 200.
 */
namespace Alvonia.TortaNiaMobile.Proxies
{
    using Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies;
    using Alvonia.TortaNiaMobile.Models;
    using Alvonia.TortaNiaMobile.Models.Device;
    using Alvonia.TortaNiaMobile.Models.ViewModel;
    using RestSharp.Portable;
    using System;
    using System.Net;
    using System.Threading.Tasks;

    public class DeviceLoginProxy : BaseProxy<ResponseModel<DeviceLogin>>, IDeviceLoginProxy
    {
        /// <summary>
        /// Requests the device login by user asynchronous.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="deviceToken">The device token.</param>
        /// <param name="authToken">The authentication token.</param>
        /// <returns></returns>
        public async Task<DeviceLogin> RequestDeviceLoginByUserAsync(string user, string deviceToken, string authToken)
        {
            this.Resource = "api/UserDevice/GetDeviceLoginMobileModel";

            return await Task<DeviceLogin>.Factory.StartNew(() =>
            {
                InitializeProxy(Method.GET);

                this.Request.AddHeader("Authorization", string.Format("bearer {0}", authToken));
                // Both values go in the query string, since the method is GET.
                this.Request.AddParameter("user", user);
                this.Request.AddParameter("deviceToken", deviceToken);

                this.ExecuteRequest();

                if (!IsSuccess)
                {
                    // Failure gives a new DeviceLogin with default field values rather than null
                    // or an exception.
                    return new DeviceLogin();
                }

                // On 200, the Object inside the parsed ResponseModel is returned without further
                // checks.
                return this.TransferObject.Object;
            });
        }

        /// <summary>
        /// Gets the name of the role.
        /// </summary>
        /// <param name="personId">The person identifier.</param>
        /// <returns></returns>
        public async Task<DeviceLogin> GetRoleName(int personId)
        {
            this.Resource = "api/UserDevice/GetRoleName";

            return await Task<DeviceLogin>.Factory.StartNew(() =>
            {
                InitializeProxy(Method.GET);

                // Unlike RequestDeviceLoginByUserAsync, this call adds no Authorization header.
                this.Request.AddParameter("personId", personId);

                this.ExecuteRequest();

                if (!IsSuccess)
                {
                    return new DeviceLogin();
                }

                return this.TransferObject.Object;
            });
        }

        /// <summary>
        /// Gets the school logo and the school identifier of the user.
        /// </summary>
        /// <param name="personId">The person identifier.</param>
        /// <returns></returns>
        public async Task<DeviceLogin> GetUserSchoolLogoAndSchoolId(int personId)
        {
            // Same shape as GetRoleName and sends only personId; only the resource path differs.
            this.Resource = "api/UserDevice/GetUserSchoolLogoAndSchoolId";

            return await Task<DeviceLogin>.Factory.StartNew(() =>
            {
                InitializeProxy(Method.GET);

                this.Request.AddParameter("personId", personId);

                this.ExecuteRequest();

                if (!IsSuccess)
                {
                    // As above, a non-200 status returns an empty DeviceLogin.
                    return new DeviceLogin();
                }

                return this.TransferObject.Object;
            });
        }
    }
}
