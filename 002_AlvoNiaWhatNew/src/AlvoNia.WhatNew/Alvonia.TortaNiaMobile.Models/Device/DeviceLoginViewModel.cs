/*
 * Form values for an OAuth2 password-grant token request: fixed client id, secret and grant type,
 * plus the caller's username and password.
 */
namespace Alvonia.TortaNiaMobile.Models.Device
{
    public class AuthenticationModel
    {
        public string client_id => "YOUR_CLIENT_ID";
        public string client_secret => "YOUR_CLIENT_SECRET";
        public string password { get; set; }
        public string username { get; set; }
        public string grant_type => "password";
                     
    }
   
}
