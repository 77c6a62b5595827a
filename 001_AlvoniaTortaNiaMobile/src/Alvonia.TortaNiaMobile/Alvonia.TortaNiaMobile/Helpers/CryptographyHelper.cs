/*
 * Encrypts UTF-8 text with an RSA key of 512 or 2048 bits, in XML form, taken from the IKeyManager
 * dependency service, and returns base64. Each call builds and disposes its own RSA object.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Alvonia.TortaNiaMobile.DependencyServices;
using Xamarin.Forms;

namespace Alvonia.TortaNiaMobile.Helpers
{
    /// <summary>
    ///     Encrypts texts with the app's public RSA keys (PKCS#1 v1.5, base64).
    /// </summary>
    public static class CryptographyHelper
    {
        public static string Encrypt512(string text)
        {
            return Encrypt(text, DependencyService.Get<IKeyManager>().Get512Key());
        }

        public static string Encrypt2048(string text)
        {
            return Encrypt(text, DependencyService.Get<IKeyManager>().Get2048Key());
        }

        private static string Encrypt(string text, string key)
        {
            using (var rsa = RSA.Create())
            {
                rsa.FromXmlString(key);
                // PKCS#1 v1.5 padding takes 11 bytes, so at most 53 UTF-8 bytes fit a 512-bit key
                // and 245 fit a 2048-bit key. Longer text throws. The padding is random, so the
                // same text encrypts differently on each call.
                return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(text), RSAEncryptionPadding.Pkcs1));
            }
        }
    }
}
