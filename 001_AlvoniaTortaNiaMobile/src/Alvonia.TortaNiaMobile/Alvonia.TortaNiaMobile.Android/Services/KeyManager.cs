/*
 * Implements the Commons IKeyManager by reading the bundled public2048.xml asset as text through
 * Singleton.Context; no key size can be chosen here.
 */
using System.IO;
using Alvonia.TortaNiaMobile.Commons.Interfaces;
using Alvonia.TortaNiaMobile.Droid;
using Alvonia.TortaNiaMobile.Helpers;

namespace Alvonia.TortaNiaMobile.Droid.Helpers
{
    class KeyManager : IKeyManager
    {
        public string GetKey()
        {
            string keyValue = string.Empty;
            using (var reader = new StreamReader(Singleton.Context.Assets.Open("public2048.xml")))
            {
                keyValue = reader.ReadToEnd();
            }
            return keyValue;
        }
    }
}
