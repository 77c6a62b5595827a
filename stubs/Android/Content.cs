// Stand-in for Mono.Android (not served by NuGet here): intents, URIs and providers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        GrantPrefixUriPermission = 0x80,
        NewDocument = 0x80000,
        NewTask = 0x10000000
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionInsert = "android.intent.action.INSERT";

        readonly List<string> extras = new List<string>();

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri) : this(action)
        {
            Data = uri;
        }

        public string Action { get; }

        public Android.Net.Uri Data { get; private set; }

        public string Type { get; private set; }

        public Intent PutExtra(string name, string value) => Extra(name, value);

        public Intent PutExtra(string name, long value) => Extra(name, value.ToString());

        Intent Extra(string name, string value)
        {
            extras.Add(name + "=" + value);
            return this;
        }

        /// <summary>
        /// Only Data changes here, so a type set earlier stays on the intent, whereas Android's
        /// SetData clears any type already set.
        /// </summary>
        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        /// <summary>
        /// The flags are dropped and the intent comes back unchanged, whereas Android's SetFlags
        /// stores them on the intent, replacing any flags set before.
        /// </summary>
        public Intent SetFlags(ActivityFlags flags) => this;

        /// <summary>
        ///     ACTION data=URI type=MIME KEY=VALUE ...
        /// </summary>
        public override string ToString() => string.Join(" ", new[] { Action, Data == null ? null : "data=" + Data, Type == null ? null : "type=" + Type }
            .Concat(extras).Where(part => part != null));
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string uri;

        Uri(string uri)
        {
            this.uri = uri;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        public override string ToString() => uri;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>
            ///     AndroidId: the device's id, made once and kept in the device folder.
            /// </summary>
            public static string GetString(Android.Content.ContentResolver resolver, string name) =>
                Android.App.Application.StableValue("android_id", 16);
        }
    }

    public static class CalendarContract
    {
        public static class Events
        {
            public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse("content://com.android.calendar/events");
        }
    }
}
