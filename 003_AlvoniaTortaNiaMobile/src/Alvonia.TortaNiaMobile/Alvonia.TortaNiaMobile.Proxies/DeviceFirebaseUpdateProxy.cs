namespace Alvonia.TortaNiaMobile.Proxies
{
    using Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies;
    using Alvonia.TortaNiaMobile.Models.ViewModel;
    using RestSharp.Portable;
    using System;
    using System.Threading.Tasks;

    public class DeviceFirebaseUpdateProxy : BaseProxy<Models.ResponseModel<string>>, IDeviceFirebaseUpdateProxy
    {
        /// <summary>
        /// Updates the firebase token of the device login of the user asynchronous.
        /// </summary>
        /// <param name="personId">The person identifier.</param>
        /// <param name="deviceToken">The device token.</param>
        /// <param name="firebaseToken">The firebase token.</param>
        /// <param name="authToken">The authentication token.</param>
        /// <returns></returns>
        public async Task<string> RequestDeviceLoginByUserAsync(int personId, string deviceToken, string firebaseToken, string authToken)
        {
            this.Resource = "api/UserDevice/UpdateDeviceLoginFirebaseToken";

            return await Task<string>.Factory.StartNew(() =>
            {
                InitializeProxy(Method.GET);

                this.Request.AddHeader("Authorization", string.Format("bearer {0}", authToken));
                this.Request.AddParameter("personId", personId);
                this.Request.AddParameter("deviceToken", deviceToken);
                this.Request.AddParameter("firebaseToken", firebaseToken);

                this.ExecuteRequest();

                if (!IsSuccess)
                {
                    return "";
                }

                return this.TransferObject.Object;
            });
        }

        /// <summary>
        /// Updates all user from device login firebase token.
        /// </summary>
        /// <param name="deviceToken">The device token.</param>
        /// <param name="firebaseToken">The firebase token.</param>
        /// <returns></returns>
        public async Task<string> UpdateAllUserFromDeviceLoginFirebaseToken(string deviceToken, string firebaseToken)
        {
            this.Resource = "api/UserDevice/UpdateAllUserFromDeviceLoginFirebaseToken";

            return await Task<string>.Factory.StartNew(() =>
            {
                InitializeProxy(Method.GET);

                this.Request.AddParameter("deviceToken", deviceToken);
                this.Request.AddParameter("firebaseToken", firebaseToken);

                this.ExecuteRequest();

                if (!IsSuccess)
                {
                    return "";
                }

                return this.TransferObject.Object;
            });
        }

        /// <summary>
        /// Updates the firebase token of the device login of the user asynchronous, by post.
        /// </summary>
        /// <param name="personId">The person identifier.</param>
        /// <param name="deviceToken">The device token.</param>
        /// <param name="firebaseToken">The firebase token.</param>
        /// <param name="authToken">The authentication token.</param>
        /// <returns></returns>
        public async Task<string> RequestDeviceLoginByUserAsyncPost(int personId, string deviceToken, string firebaseToken, string authToken)
        {
            this.Resource = "api/UserDevice/UpdateDeviceLoginFirebaseTokenPost";

            return await Task<string>.Factory.StartNew(() =>
            {
                InitializeProxy(Method.POST);

                this.Request.AddHeader("Authorization", string.Format("bearer {0}", authToken));
                this.Request.AddJsonBody(new WhatsnewDeviceLoginConfiguration()
                {
                    PersonId = personId,
                    DeviceToken = deviceToken,
                    FirebaseToken = firebaseToken
                });

                this.ExecuteRequest();

                if (!IsSuccess)
                {
                    return "";
                }

                return this.TransferObject.Object;
            });
        }

        /// <summary>
        /// Updates all user from device login firebase token.
        /// </summary>
        /// <param name="deviceToken">The device token.</param>
        /// <param name="firebaseToken">The firebase token.</param>
        /// <returns></returns>
        public async Task<string> UpdateAllUserFromDeviceLoginFirebaseTokenPost(string deviceToken, string firebaseToken)
        {
            this.Resource = "api/UserDevice/UpdateAllUserFromDeviceLoginFirebaseTokenPost";

            return await Task<string>.Factory.StartNew(() =>
            {
                InitializeProxy(Method.POST);

                this.Request.AddJsonBody(new WhatsnewDeviceLoginConfiguration()
                {
                    DeviceToken = deviceToken,
                    FirebaseToken = firebaseToken
                });

                this.ExecuteRequest();

                if (!IsSuccess)
                {
                    return "";
                }

                return this.TransferObject.Object;
            });
        }
    }
}
