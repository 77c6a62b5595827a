/*
 * Stores an authentication token response, together with the device login and person id, as a
 * Realm object; the static method builds a copy that is not attached to any realm.
 */
using Realms;

namespace Alvonia.TortaNiaMobile.Models.Device
{
    public class ResponseAuthenticationModel : RealmObject
    {
        [WovenProperty, Preserve]
        public string access_token { get; set; }
        [Preserve, WovenProperty]
        public string token_type { get; set; }
        [WovenProperty, Preserve]
        public string expires_in { get; set; }
        [WovenProperty, Preserve]
        public string refresh_token { get; set; }
        [Preserve, WovenProperty]
        public DeviceLogin device_login { get; set; }
        [WovenProperty, Preserve]
        public int PersonId { get; set; }
        /// <summary>
        /// Copies each property into a new instance; device_login is assigned as the same object
        /// rather than duplicated. A null response throws NullReferenceException on the first
        /// property read.
        /// </summary>
        public static ResponseAuthenticationModel GetCleanResponseAuthenticationModel(ResponseAuthenticationModel response)
        {
            return new ResponseAuthenticationModel(){
                access_token = response.access_token,
                token_type = response.token_type,
                expires_in = response.expires_in,
                refresh_token = response.refresh_token,
                device_login = response.device_login,
                PersonId = response.PersonId
            };
        }
        [Preserve]
        public ResponseAuthenticationModel()
        {
        }
    }
}
