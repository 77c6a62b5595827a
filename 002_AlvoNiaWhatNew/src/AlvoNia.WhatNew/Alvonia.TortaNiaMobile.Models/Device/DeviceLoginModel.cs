/*
 * Realm stores each signed-in account on the device as a DeviceLogin, holding its notification
 * flags, school and role details, person id and request key. Members marked Ignored are not
 * persisted by Realm, so they live only on the in-memory instance and are lost on reload.
 * GetCleanDeviceLogin builds a standalone copy of only the persisted values.
 * DeviceResponseAuthenticationModel carries the token fields of an authentication reply, plus
 * school and person fields named like DeviceLogin's own.
 */
using Realms;
using System;

namespace Alvonia.TortaNiaMobile.Models.Device
{
    public class DeviceLogin : RealmObject
    {
        [Preserve]
        public bool Sound { get; set; }
        [Preserve]
        public bool Badge { get; set; }
        [Preserve]
        public string SchoolName { get; set; }
        [Preserve]
        public string RequestIdentificationKey { get; set; }
        [Preserve]
        public int PersonId { get; set; }
        [Preserve]
        public string SchoolLogoPath { get; set; }
        [Preserve]
        public string UserName { get; set; }
        [Preserve]
        public DateTimeOffset CreatedAt { get; set; }
        [Preserve]
        public string RoleName { get; set; }
        [Preserve]
        public int SchoolId { get; set; }
        [Ignored]
        public int FontSize { get; set; }
        [Preserve]
        public string SchoolLogo { get; set; }
        [Ignored]
        public bool Current { get; set; }
        [Ignored]
        public string IconColor { get; set; }
        [Ignored]
        public string CurrentColor => Current ? "LightGray" : "Transparent";

        /// <summary>
        /// A newly constructed RealmObject is unmanaged until it is added to a realm, so the result
        /// can be used or changed apart from the source. FontSize, Current and IconColor are not
        /// copied and start at their defaults.
        /// </summary>
        public static DeviceLogin GetCleanDeviceLogin(DeviceLogin login)
        {
            return new DeviceLogin
            {
                Sound = login.Sound,
                Badge = login.Badge,
                SchoolName = login.SchoolName,
                RequestIdentificationKey = login.RequestIdentificationKey,
                PersonId = login.PersonId,
                SchoolLogoPath = login.SchoolLogoPath,
                UserName = login.UserName,
                CreatedAt = login.CreatedAt,
                RoleName = login.RoleName,
                SchoolId = login.SchoolId,
                SchoolLogo = login.SchoolLogo
            };
        }
    }


    public class DeviceResponseAuthenticationModel
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public string expires_in { get; set; }
        public string refresh_token { get; set; }
        public bool Sound { get; set; }
        public bool Badge { get; set; }
        public string SchoolName { get; set; }
        public string SchoolLogoPath { get; set; }
        public string RequestIdentificationKey { get; set; }
        public int PersonId { get; set; }
        public bool IsNewUser { get; set; }
        public string RoleName { get; set; }
        public int SchoolId { get; set; }
        public string SchoolLogo { get; set; }
    }
}
