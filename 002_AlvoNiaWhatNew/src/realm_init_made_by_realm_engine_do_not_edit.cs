/*
 * Registers the four device model types, including the token response, as Realm's default schema
 * types, so realms opened without an explicit schema include them.
 */
using System;
using Realms;

internal class RealmModuleInitializer
{
    public static void Initialize()
    {
        Realms.Schema.RealmSchema.AddDefaultTypes(new Type[] { typeof(Alvonia.TortaNiaMobile.Models.Device.DeviceLogin), typeof(Alvonia.TortaNiaMobile.Models.Device.DeviceLocalConfiguration), typeof(Alvonia.TortaNiaMobile.Models.Device.FirebaseToken), typeof(Alvonia.TortaNiaMobile.Models.Device.ResponseAuthenticationModel) });
    }
}
