/*
 * Loads a public key file bundled in the app assets as text, choosing the file by key size; the
 * two fixed-size methods just pass "512" or "2048" to GetKey.
 */
using Android.Runtime;
using Alvonia.TortaNiaMobile.DependencyServices;
using Alvonia.TortaNiaMobile.Helpers;
using Alvonia.TortaNiaMobile.Proxies;
using System.IO;

[assembly: Xamarin.Forms.Dependency(typeof(Alvonia.TortaNiaMobile.Droid.DependencyService.KeyManager))]
namespace Alvonia.TortaNiaMobile.Droid.DependencyService
{
    public class KeyManager : IKeyManager
    {
        public string GetKey(string keySize) 
        {
            var assets = Singleton.Context.Assets;
            string keyValue = string.Empty;
            // The name is built as public{size}.xml, so "512" opens public512.xml; a missing asset
            // makes Open throw.
            using (var reader = new StreamReader(assets.Open(string.Format("public{0}.xml", keySize))))
            {
                keyValue = reader.ReadToEnd();
            }
            return keyValue;
        }

        public string Get512Key()
        {
            return GetKey("512");
        }

        public string Get2048Key()
        {
            return GetKey("2048");
        }
        
    }
}
