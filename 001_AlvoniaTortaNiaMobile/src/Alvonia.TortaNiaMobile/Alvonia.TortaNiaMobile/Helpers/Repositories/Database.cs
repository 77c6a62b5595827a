/*
 * Wraps one Realm instance, opened when the object is built, for queries and removals. Disposing
 * it closes that instance.
 */
using System;
using System.Linq;
using Realms;

namespace Alvonia.TortaNiaMobile.Helpers.Repositories
{
    /// <summary>
    ///     The device's Realm, opened for one unit of work.
    /// </summary>
    public class Database : IDisposable
    {
        public Realm Realm { get; } = Realm.GetInstance();

        public IQueryable<T> GetAll<T>() where T : RealmObject
        {
            // The query is live and bound to this Realm, so read it before Dispose.
            return Realm.All<T>();
        }

        public void Delete(RealmObject item)
        {
            // Realm only allows Remove inside a write transaction on this same Realm, which the
            // caller must open.
            Realm.Remove(item);
        }

        public void Dispose()
        {
            Realm.Dispose();
        }
    }
}
