/*
 * Realm-stored record, keyed by an integer id, holding the previous and current Firebase token,
 * when the current one was set, and a changed flag.
 */
using Realms;
using System;

namespace Alvonia.TortaNiaMobile.Models.Device
{
    public class FirebaseToken : RealmObject
    {
        [PrimaryKey]
		[Preserve]
        public int Id { get; set; }
		[Preserve]
        public string PrevToken { get; set; }
		[Preserve]
        public string CurToken { get; set; }
		[Preserve]
        public DateTimeOffset CurDate { get; set; }
		[Preserve]
		public bool TokenChanged { get; set; }
    }
}
