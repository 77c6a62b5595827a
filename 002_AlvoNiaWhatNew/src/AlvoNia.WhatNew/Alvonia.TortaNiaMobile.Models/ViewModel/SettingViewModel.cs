/*
 * Per-device notification settings for a person: device and Firebase tokens, sound and badge
 * switches, and the badge count to show.
 */
namespace Alvonia.TortaNiaMobile.Models.ViewModel
{
    public class WhatsnewDeviceLoginConfiguration : BaseModel
    {
        public int PersonId { get; set; }
        public string DeviceToken { get; set; }
        public string FirebaseToken { get; set; }
        public bool Sound { get; set; }
        public bool Badge { get; set; }
        public long BadgeNumber { get; set; }

        public WhatsnewDeviceLoginConfiguration()
        {

        }
    }
}
