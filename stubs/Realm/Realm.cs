// Stand-in for Realm (not served by NuGet here): an object store per file, kept live in memory and written as JSON on commit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Realms
{
    public class RealmObject
    {
    }

    public class PrimaryKeyAttribute : Attribute { }

    public class PreserveAttribute : Attribute { }

    public class IgnoredAttribute : Attribute { }

    public class WovenPropertyAttribute : Attribute { }

    public class RealmConfiguration
    {
        public RealmConfiguration(string path)
        {
            DatabasePath = path;
        }

        public string DatabasePath { get; }

        public static RealmConfiguration DefaultConfiguration { get; set; } = new RealmConfiguration("default.realm");
    }

    public class Transaction : IDisposable
    {
        private readonly Realm realm;

        internal Transaction(Realm realm)
        {
            this.realm = realm;
        }

        public void Commit()
        {
            // Commit writes every type's objects to the file, but the adds and removes were
            // already made in memory, and Dispose undoes nothing, unlike Realm, which rolls back
            // an uncommitted transaction on Dispose.
            realm.Write();
        }

        public void Dispose()
        {
        }
    }

    public class Realm : IDisposable
    {
        /// <summary>
        /// The objects of each open file, by type, in insertion order: every instance on one file shares them.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<Type, List<RealmObject>>> Files = new Dictionary<string, Dictionary<Type, List<RealmObject>>>();

        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { ContractResolver = new StoredPropertiesResolver() };

        private readonly string path;
        private readonly Dictionary<Type, List<RealmObject>> store;

        private Realm(string path, Dictionary<Type, List<RealmObject>> store)
        {
            this.path = path;
            this.store = store;
        }

        public static Realm GetInstance()
        {
            var path = Path.GetFullPath(RealmConfiguration.DefaultConfiguration.DatabasePath);
            lock (Files)
            {
                if (!Files.TryGetValue(path, out var store))
                {
                    store = new Dictionary<Type, List<RealmObject>>();
                    if (File.Exists(path))
                    {
                        foreach (var entry in JObject.Parse(File.ReadAllText(path)))
                        {
                            var type = Type.GetType(entry.Key, true);
                            store[type] = entry.Value.Select(o => (RealmObject)o.ToObject(type, JsonSerializer.Create(Settings))).ToList();
                        }
                    }
                    Files[path] = store;
                }
                return new Realm(path, store);
            }
        }

        public IQueryable<T> All<T>() where T : RealmObject
        {
            lock (store)
            {
                // Returns a copy taken at the time of the call, so later adds and removes do not
                // show in it, unlike Realm's All, whose results stay live.
                return Objects(typeof(T)).Cast<T>().ToList().AsQueryable();
            }
        }

        public void Add(RealmObject obj, bool update)
        {
            lock (store)
            {
                var objects = Objects(obj.GetType());
                if (objects.Contains(obj))
                {
                    return;
                }
                var key = obj.GetType().GetProperties().FirstOrDefault(p => p.IsDefined(typeof(PrimaryKeyAttribute)));
                // Without update, or with no [PrimaryKey], an object whose key is already stored
                // is appended as a second copy, whereas Realm throws on a duplicate key; nothing
                // here requires a write transaction either.
                var index = update && key != null ? objects.FindIndex(o => Equals(key.GetValue(o), key.GetValue(obj))) : -1;
                if (index >= 0)
                {
                    objects[index] = obj;
                }
                else
                {
                    objects.Add(obj);
                }
            }
        }

        public void Remove(RealmObject obj)
        {
            lock (store)
            {
                Objects(obj.GetType()).Remove(obj);
            }
        }

        public void RemoveAll<T>() where T : RealmObject
        {
            lock (store)
            {
                Objects(typeof(T)).Clear();
            }
        }

        public Transaction BeginWrite()
        {
            return new Transaction(this);
        }

        internal void Write()
        {
            lock (store)
            {
                var file = new JObject();
                foreach (var entry in store)
                {
                    file[entry.Key.FullName + ", " + entry.Key.Assembly.GetName().Name] = JArray.FromObject(entry.Value, JsonSerializer.Create(Settings));
                }
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, file.ToString());
            }
        }

        public void Dispose()
        {
        }

        private List<RealmObject> Objects(Type type)
        {
            if (!store.TryGetValue(type, out var objects))
            {
                store[type] = objects = new List<RealmObject>();
            }
            return objects;
        }

        /// <summary>
        /// Leaves out the [Ignored] and the read-only properties.
        /// </summary>
        private class StoredPropertiesResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Ignored |= member.IsDefined(typeof(IgnoredAttribute)) || !property.Writable;
                return property;
            }
        }
    }
}

namespace Realms.Schema
{
    public static class RealmSchema
    {
        /// <summary>
        /// The types are found by name when a file is read, so nothing needs registering.
        /// </summary>
        public static void AddDefaultTypes(Type[] types)
        {
        }
    }
}
