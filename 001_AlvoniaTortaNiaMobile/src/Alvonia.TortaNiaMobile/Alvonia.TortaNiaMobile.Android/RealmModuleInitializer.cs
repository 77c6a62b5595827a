/*
 * Registers the four device model classes listed below as Realm default schema types, so a Realm
 * opened with the default schema includes these classes.
 */
using System;

internal class RealmModuleInitializer
{
    public static void Initialize()
    {
        Realms.Schema.RealmSchema.AddDefaultTypes(new System.Type[] {
            typeof(global::Alvonia.TortaNiaMobile.Models.Device.DeviceLogin),
            typeof(global::Alvonia.TortaNiaMobile.Models.Device.DeviceLocalConfiguration),
            typeof(global::Alvonia.TortaNiaMobile.Models.Device.FirebaseToken),
            typeof(global::Alvonia.TortaNiaMobile.Models.Device.ResponseAuthenticationModel),
        });
    }
}
