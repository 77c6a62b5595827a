/*
 * Realm-stored device settings: an integer primary key and a font size key string.
 */
using Realms;

namespace Alvonia.TortaNiaMobile.Models.Device
{
    public class DeviceLocalConfiguration : RealmObject
    {
        [PrimaryKey]
        [Preserve]
        public int Id { get; set; }
        [Preserve]
        public string FontSizeKey { get; set; }
    }
}
