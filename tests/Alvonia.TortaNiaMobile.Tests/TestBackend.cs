using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Alvonia.TortaNiaMobile.Models.Device;
using Alvonia.TortaNiaMobile.Proxies;
using Microsoft.AspNetCore.Builder;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Alvonia.TortaNiaMobile.Tests
{
    /// <summary>
    /// The backend stand-in started in-process on a free port with a fresh copy of the seed data; WNC_BASE_URL points at it.
    /// </summary>
    public sealed class TestBackend : IDisposable
    {
        public TestBackend()
        {
            DataFile = Path.Combine(Path.GetTempPath(), "wnc-" + Guid.NewGuid().ToString("N") + ".json");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "data.json"), DataFile);
            App = WncBackend.Program.Start(DataFile, 0);
            BaseUrl = WncBackend.Program.BaseUrl(App);
            Environment.SetEnvironmentVariable("WNC_BASE_URL", BaseUrl);
        }

        public WebApplication App { get; }

        public string BaseUrl { get; }

        public string DataFile { get; }

        /// <summary>
        /// The repository's root folder (where TortaNiaMobile.sln is).
        /// </summary>
        public static string RepositoryRoot
        {
            get
            {
                var folder = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(folder.FullName, "TortaNiaMobile.sln")))
                {
                    folder = folder.Parent;
                }
                return folder.FullName;
            }
        }

        /// <summary>
        /// The password encrypted as the app sends it (RSA PKCS#1 v1.5 with Assets/public2048.xml, base64).
        /// </summary>
        public static string Encrypt(string password)
        {
            using var rsa = RSA.Create();
            rsa.FromXmlString(File.ReadAllText(Path.Combine(RepositoryRoot, "001_AlvoniaTortaNiaMobile", "Assets", "public2048.xml")));
            return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(password), RSAEncryptionPadding.Pkcs1));
        }

        /// <summary>
        /// Logs in through the UserProxy from the device "device-1" with the firebase token "firebase-1".
        /// </summary>
        public static Task<DeviceResponseAuthenticationModel> Login(string user, string password)
        {
            return new UserProxy().Login(new AuthenticationModel { username = user, password = Encrypt(password) }, "firebase-1", "device-1");
        }

        public void Dispose()
        {
            App.StopAsync().GetAwaiter().GetResult();
            File.Delete(DataFile);
        }
    }
}
