// Stands in for Mono.Android's content provider access as the calendar service uses it
// (Android.Content.ContentResolver, ContentValues, ContentUris; Android.Database.ICursor;
// Android.Provider.CalendarContract): the phone's providers are one store of rows per content URI.
// The calendar's events live here. As on a phone, the store outlives a start of the app: it is kept
// in providers.json in the app's folder (Stubs.AppFolder.Path), read on the first use in a start and
// written on every change; a row id is never given twice.
namespace Android.Content
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text.Json;
    using Android.Database;
    using Uri = Android.Net.Uri;

    public partial class ContentResolver : Java.Lang.Object
    {
        private static Store _store;
        private static string _storePath;

        /// <summary>Adds a row to the table at uri; returns the row's uri (uri/id).</summary>
        public Uri Insert(Uri url, ContentValues values)
        {
            var id = ++Rows().LastId;
            Table(url.ToString()).Add(id, values.Values);
            Save();
            return ContentUris.WithAppendedId(url, id);
        }

        /// <summary>Removes the row at a row uri (table/id); returns the count removed.</summary>
        public int Delete(Uri url, string where, string[] selectionArgs)
        {
            long id;
            var deleted = Row(url, out id) != null && Table(Parent(url)).Remove(id) ? 1 : 0;
            Save();
            return deleted;
        }

        /// <summary>The row at a row uri (table/id), or none.</summary>
        public ICursor Query(Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            long id;
            var row = Row(uri, out id);
            return new Cursor(row == null ? 0 : 1);
        }

        /// <summary>The store of the app's folder, read from its file on the first use there.</summary>
        private static Store Rows()
        {
            var path = Path.Combine(Stubs.AppFolder.Path, "providers.json");
            if (_storePath != path)
            {
                _store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                _storePath = path;
            }
            return _store;
        }

        private static void Save()
        {
            File.WriteAllText(_storePath, JsonSerializer.Serialize(_store));
        }

        private static SortedDictionary<long, Dictionary<string, object>> Table(string url)
        {
            SortedDictionary<long, Dictionary<string, object>> table;
            if (!Rows().Tables.TryGetValue(url, out table))
            {
                Rows().Tables[url] = table = new SortedDictionary<long, Dictionary<string, object>>();
            }
            return table;
        }

        private static string Parent(Uri url)
        {
            var text = url.ToString();
            return text.Substring(0, text.LastIndexOf('/'));
        }

        private static Dictionary<string, object> Row(Uri url, out long id)
        {
            Dictionary<string, object> row = null;
            if (long.TryParse(url.LastPathSegment, out id))
            {
                Table(Parent(url)).TryGetValue(id, out row);
            }
            return row;
        }

        private sealed class Store
        {
            public long LastId { get; set; }

            public Dictionary<string, SortedDictionary<long, Dictionary<string, object>>> Tables { get; set; } = new Dictionary<string, SortedDictionary<long, Dictionary<string, object>>>();
        }

        private sealed class Cursor : Java.Lang.Object, ICursor
        {
            public Cursor(int count)
            {
                Count = count;
            }

            public int Count { get; }

            public void Close()
            {
            }
        }
    }

    public sealed partial class ContentValues : Java.Lang.Object
    {
        internal Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

        public void Put(string key, string value)
        {
            Values[key] = value;
        }

        public void Put(string key, int value)
        {
            Values[key] = value;
        }

        public void Put(string key, long value)
        {
            Values[key] = value;
        }
    }

    public partial class ContentUris : Java.Lang.Object
    {
        public static Uri WithAppendedId(Uri contentUri, long id)
        {
            return Uri.Parse(contentUri + "/" + id);
        }
    }
}

namespace Android.Database
{
    public partial interface ICursor : Android.Runtime.IJavaObject
    {
        int Count { get; }

        void Close();
    }
}

namespace Android.Provider
{
    public sealed partial class CalendarContract : Java.Lang.Object
    {
        public sealed partial class Events : Java.Lang.Object
        {
            public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse("content://com.android.calendar/events");

            public static class InterfaceConsts
            {
                public const string Id = "_id";
                public const string CalendarId = "calendar_id";
                public const string Title = "title";
                public const string EventLocation = "eventLocation";
                public const string Dtstart = "dtstart";
                public const string Dtend = "dtend";
                public const string EventTimezone = "eventTimezone";
            }
        }
    }
}

namespace Android.Net
{
    /// <summary>Android.Net.Uri: a parsed URI reference.</summary>
    public partial class Uri : Java.Lang.Object
    {
        private readonly string _uriString;

        private Uri(string uriString)
        {
            _uriString = uriString;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public string LastPathSegment
        {
            get { return _uriString.Substring(_uriString.LastIndexOf('/') + 1); }
        }

        public override string ToString()
        {
            return _uriString;
        }
    }
}
