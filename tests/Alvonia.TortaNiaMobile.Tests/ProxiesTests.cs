using System;
using System.Linq;
using System.Threading.Tasks;
using Alvonia.TortaNiaMobile.Proxies;
using Xunit;

namespace Alvonia.TortaNiaMobile.Tests
{
    /// <summary>
    /// The proxies' calls answered by the backend stand-in: one test per proxy class.
    /// </summary>
    public class ProxiesTests
    {
        /// <summary>
        /// Message ids in the order the backend returned them.
        /// </summary>
        private static int[] Ids(Models.JALRONO.UserMessages page) => page.Messages.Select(m => m.Id).ToArray();

        [Fact]
        public async Task UserProxy()
        {
            using var backend = new TestBackend();
            var ana = await TestBackend.Login("ana", "ana123");
            Assert.False(string.IsNullOrEmpty(ana.access_token));
            // Person 101 is a parent at school 1 and is not a new user; the luis account, below,
            // is.
            Assert.Equal((101, "parent", "CYVIREL", 1, false), (ana.PersonId, ana.RoleName, ana.SchoolName, ana.SchoolId, ana.IsNewUser));
            Assert.Equal("db512c61-266e-4838-9739-7719538def30", ana.RequestIdentificationKey);
            Assert.True(ana.Sound && ana.Badge);
            Assert.Equal(backend.BaseUrl + "/files/cyvirel_logo.png", ana.SchoolLogoPath);
            Assert.True((await TestBackend.Login("luis", "luis123")).IsNewUser);

            // ThrowsAnyAsync accepts any exception type; the HTTP 400 shows only in the wrapped
            // inner exception's message.
            var error = await Assert.ThrowsAnyAsync<Exception>(() => TestBackend.Login("ana", "wrong"));
            Assert.Contains("400", error.InnerException.Message);
        }

        [Fact]
        public async Task MessageProxy()
        {
            using var backend = new TestBackend();
            var token = (await TestBackend.Login("ana", "ana123")).access_token;
            var proxy = new MessageProxy();

            var first = await proxy.RequestMessagesAsync(101, token);
            Assert.Equal(Enumerable.Range(14, 10).Reverse(), Ids(first));
            // With 23 messages and 10 per page there are 3 pages, because 23/10 rounds up.
            Assert.Equal((1, 10, 23, 3), (first.PageNumber, first.ItemsPerPage, first.TotalCount, first.NumberOfPages));
            Assert.Equal(Enumerable.Range(4, 10).Reverse(), Ids(await proxy.RequestMessagesAsync(101, token, 2)));
            // The last page holds the 3 that remain.
            Assert.Equal(new[] { 3, 2, 1 }, Ids(await proxy.RequestMessagesAsync(101, token, 3)));
            // With the fourth argument 2 the window shifts, and it returns ids 15 down to 6.
            Assert.Equal(Enumerable.Range(6, 10).Reverse(), Ids(await proxy.RequestMessagesAsync(101, token, 2, 2)));

            // This returns the messages older than id 14, and TotalCount counts only those: the 13
            // ids from 1 to 13.
            var older = await proxy.RequestMessagesNextAsync(101, 14, token);
            Assert.Equal(Enumerable.Range(4, 10).Reverse(), Ids(older));
            Assert.Equal(13, older.TotalCount);

            // This returns the messages newer than id 20, newest first; message 21's attachment
            // comes back as an absolute URL on the backend.
            var newer = await proxy.RequestLastMessagesAsync(101, token, 20);
            Assert.Equal(new[] { 23, 22, 21 }, Ids(newer));
            Assert.Equal(backend.BaseUrl + "/files/circular.pdf", newer.Messages.Last().File1);
        }

        [Fact]
        public async Task MessageDeleteProxy()
        {
            using var backend = new TestBackend();
            var token = (await TestBackend.Login("ana", "ana123")).access_token;

            Assert.Equal("Mensaje borrado", await new MessageDeleteProxy().RequestMessageDeleteAsync(23, 101, token));
            var first = await new MessageProxy().RequestMessagesAsync(101, token);
            // After the delete, the newest is 22 and the total drops to 22.
            Assert.Equal((22, 22), (first.Messages.First().Id, first.TotalCount));
        }

        [Fact]
        public async Task DeviceLoginProxy()
        {
            using var backend = new TestBackend();
            var token = (await TestBackend.Login("ana", "ana123")).access_token;
            var proxy = new DeviceLoginProxy();

            var login = await proxy.RequestDeviceLoginByUserAsync("ana", "device-1", token);
            Assert.Equal((101, "ana", "CYVIREL"), (login.PersonId, login.UserName, login.SchoolName));
            // Role and school lookups take no token.
            Assert.Equal("student", (await proxy.GetRoleName(102)).RoleName);
            var school = await proxy.GetUserSchoolLogoAndSchoolId(102);
            Assert.Equal((2, "allarel_logo.png", backend.BaseUrl + "/files/allarel_logo.png"), (school.SchoolId, school.SchoolLogo, school.SchoolLogoPath));
        }

        [Fact]
        public async Task ConfigurationProxy()
        {
            using var backend = new TestBackend();
            var token = (await TestBackend.Login("ana", "ana123")).access_token;
            var proxy = new ConfigurationProxy();

            // Each update answers with the stored value as text, and the fresh login below reads
            // both as off.
            Assert.Equal("False", await proxy.RequestUserOptionSoundUpdateAsync(false, 101, "device-1", token));
            Assert.Equal("False", await proxy.RequestUserOptionBadgeUpdateAsync(false, 101, "device-1", token));
            var ana = await TestBackend.Login("ana", "ana123");
            Assert.False(ana.Sound || ana.Badge);
            Assert.Equal(backend.BaseUrl + "/files/cyvirel_logo.png", await proxy.GetUserSchoolLogo(101, token));
        }

        [Fact]
        public async Task UserBadgeProxy()
        {
            using var backend = new TestBackend();
            var token = (await TestBackend.Login("ana", "ana123")).access_token;

            Assert.Equal("3", await new UserBadgeProxy().GetUserBadgeNumber(101, token));
        }

        [Fact]
        public async Task DeviceLoginDeleteProxy()
        {
            using var backend = new TestBackend();
            var token = (await TestBackend.Login("ana", "ana123")).access_token;
            var proxy = new DeviceLoginDeleteProxy();

            // Object holds the count removed as text, so a second call on the same pair gives "0".
            var removed = await proxy.RemoveDeviceLoginByPersonIdAndDeviceToken(101, "device-1", token);
            Assert.True(removed.Status);
            Assert.Equal("1", removed.Object);
            Assert.Equal("0", (await proxy.RemoveDeviceLoginByPersonIdAndDeviceToken(101, "device-1", token)).Object);
        }

        [Fact]
        public async Task DeviceFirebaseUpdateProxy()
        {
            using var backend = new TestBackend();
            var token = (await TestBackend.Login("ana", "ana123")).access_token;
            var proxy = new DeviceFirebaseUpdateProxy();

            Assert.Equal("firebase-2", await proxy.RequestDeviceLoginByUserAsync(101, "device-1", "firebase-2", token));
            Assert.Equal("firebase-3", await proxy.RequestDeviceLoginByUserAsyncPost(101, "device-1", "firebase-3", token));
            // The update-all calls answer with how many users the device has: 1 with ana alone, 2
            // after marta logs in from device-1.
            Assert.Equal("1", await proxy.UpdateAllUserFromDeviceLoginFirebaseToken("device-1", "firebase-4"));
            await TestBackend.Login("marta", "marta123");
            Assert.Equal("2", await proxy.UpdateAllUserFromDeviceLoginFirebaseTokenPost("device-1", "firebase-5"));
        }

        [Fact]
        public async Task TipoTestProxy()
        {
            using var backend = new TestBackend();

            var tipos = (await new TipoTestProxy().RequestTypes()).ToList();
            Assert.Equal(new[] { "1 Aviso", "2 Evento" }, tipos.Select(t => t.Type + " " + t.Name));
        }
    }
}
