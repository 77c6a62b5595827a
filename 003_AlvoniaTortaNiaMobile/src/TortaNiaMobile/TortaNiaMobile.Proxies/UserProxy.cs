/*
 * Logs a user in by POSTing credentials plus device and Firebase tokens as form fields to the
 * token resource. Returns the reply parsed directly into DeviceResponseAuthenticationModel.
 */
namespace Alvonia.TortaNiaMobile.Proxies
{
    using System;
    using System.Threading.Tasks;
    using Alvonia.TortaNiaMobile.Commons.Interfaces.Proxies;
    using RestSharp.Portable;
    
    using Alvonia.TortaNiaMobile.Models.Device;

    
    /// <summary>
    /// T is the model itself rather than a ResponseModel wrapper, so TransferObject is returned
    /// whole.
    /// </summary>
    public class UserProxy : BaseProxy<DeviceResponseAuthenticationModel>, IUserProxy
    {
        /// <summary>
        /// Login this instance.
        /// </summary>
        /// <returns></returns>
        public async Task<DeviceResponseAuthenticationModel> Login(AuthenticationModel auth, string firebaseToken, string deviceToken)
        {
            return await Task<DeviceResponseAuthenticationModel>.Factory.StartNew(() =>
            {
                // Set inside the task before InitializeProxy, which puts it into the new request.
                this.Resource = "token";

                //post with form data
                this.InitializeProxy(RestSharp.Portable.Method.POST);

                this.Request.Parameters.Clear();

                // With POST, RestSharp sends the AddParameter values as a form body, which matches
                // this content type.
                this.Request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                this.Request.AddHeader("Accept", "application/x-www-form-urlencoded");
                this.Request.AddParameter("client_secret", auth.client_secret);
                this.Request.AddParameter("client_id", auth.client_id);
                this.Request.AddParameter("password", auth.password);
                this.Request.AddParameter("username", auth.username);
                this.Request.AddParameter("grant_type", auth.grant_type);
                this.Request.AddParameter("device_token", deviceToken);
                this.Request.AddParameter("firebase_token", firebaseToken);


                this.ExecuteRequest();

                // A non-200 reply yields an empty model with default fields rather than the parsed
                // error body.
                if (!IsSuccess)
                    return new DeviceResponseAuthenticationModel();

                return this.TransferObject;
            });
        }
    }
}
