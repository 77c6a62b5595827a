/*
 * Builds single sign-on links to the portal's whatsnew controller, carrying an encrypted token in
 * the auth query parameter. GetSSOUrlString gets its token from GETSSOQueryString, which joins the
 * user identification key, the next day's date and the current hour before encrypting.
 * GetSSOUrlSimpleString encrypts only the user key. Both read the public static fields on every
 * call, so reassigning them changes later URLs.
 */
using System;
using Alvonia.TortaNiaMobile.Commons;
using Alvonia.TortaNiaMobile.Services;

namespace Alvonia.TortaNiaMobile.Helpers
{
    public static class SSOQueryHelper
    {
        public static string JALRONO_URL_PATH = "https://www.portal.example";
        public static string JALRONO_WHATSNEW_CONTROLLER_PATH = "whatsnew";
        public static string JALRONO_WHATSNEW_SSO_ACTION_PATH = "sso_dated";
        public static string JALRONO_WHATSNEW_SIMPLE_SSO_ACTION_PATH = "sso_dated";
        public static string JALRONO_WHATSNEW_SSO_ACTION_QUERYSTRING_PARAMETER_NAME = "auth";

        public static string GetSSOUrlString()
        {
            //parámetros necesarios: llave, fecha generación token (formato: yyyyMMdd), hora generación token
            var queryStringParameters = 
            $"{JALRONO_URL_PATH}//{JALRONO_WHATSNEW_CONTROLLER_PATH}//{JALRONO_WHATSNEW_SSO_ACTION_PATH}?{JALRONO_WHATSNEW_SSO_ACTION_QUERYSTRING_PARAMETER_NAME}={GETSSOQueryString()}";
            return queryStringParameters;
        }

        public static string GetSSOUrlSimpleString()
        {
            // The token encrypts only the user key, with no date or hour.
            var queryStringParameters =
            $"{JALRONO_URL_PATH}//{JALRONO_WHATSNEW_CONTROLLER_PATH}//{JALRONO_WHATSNEW_SIMPLE_SSO_ACTION_PATH}?{JALRONO_WHATSNEW_SSO_ACTION_QUERYSTRING_PARAMETER_NAME}={CryptographyHelper.Encrypt512(UserDataHelper.GetUserRequestIdentificationKey())}";

            return queryStringParameters;
        }

        private static string GETSSOQueryString()
        {
            string stringForEncryption = "{0}{1}{2}";

            string userIdentifierKey = UserDataHelper.GetUserRequestIdentificationKey();
            // Adds one day before formatting. The hour on the next line is not zero-padded, so at
            // 09:15 the clear text ends in the next day's yyyyMMdd followed by "9".
            string date = DateTime.Now.AddDays(1).ToString("yyyyMMdd");
            int hour = DateTime.Now.Hour;

            var clearString = string.Format(stringForEncryption,userIdentifierKey , date, hour);

            // Only '+' is escaped, so a literal plus is not read as a space when the query string
            // is decoded.
            var encryptedClientString = CryptographyHelper.Encrypt512(clearString).Replace("+", "%2B");

            return encryptedClientString;
        }
    }
}
