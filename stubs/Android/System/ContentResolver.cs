// Stands in for Mono.Android's content provider access as the calendar service uses it
// (Android.Content.ContentResolver, ContentValues, ContentUris; Android.Database.ICursor;
// Android.Provider.CalendarContract): the phone's providers are one store of rows per content URI,
// kept for the process. The calendar's events live here.
namespace Android.Content
{
    using System.Collections.Generic;
    using Android.Database;
    using Uri = Android.Net.Uri;

    public partial class ContentResolver : Java.Lang.Object
    {
        private static readonly Dictionary<string, SortedDictionary<long, ContentValues>> Tables = new Dictionary<string, SortedDictionary<long, ContentValues>>();
        private static long _lastId;

        /// <summary>Adds a row to the table at uri; returns the row's uri (uri/id).</summary>
        public Uri Insert(Uri url, ContentValues values)
        {
            Table(url.ToString()).Add(++_lastId, values);
            return ContentUris.WithAppendedId(url, _lastId);
        }

        /// <summary>Removes the row at a row uri (table/id); returns the count removed.</summary>
        public int Delete(Uri url, string where, string[] selectionArgs)
        {
            long id;
            return Row(url, out id) != null && Table(Parent(url)).Remove(id) ? 1 : 0;
        }

        /// <summary>The row at a row uri (table/id), or none.</summary>
        public ICursor Query(Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            long id;
            var row = Row(uri, out id);
            return new Cursor(row == null ? new List<ContentValues>() : new List<ContentValues> { row });
        }

        private static SortedDictionary<long, ContentValues> Table(string url)
        {
            SortedDictionary<long, ContentValues> table;
            if (!Tables.TryGetValue(url, out table))
            {
                Tables[url] = table = new SortedDictionary<long, ContentValues>();
            }
            return table;
        }

        private static string Parent(Uri url)
        {
            var text = url.ToString();
            return text.Substring(0, text.LastIndexOf('/'));
        }

        private static ContentValues Row(Uri url, out long id)
        {
            ContentValues row = null;
            if (long.TryParse(url.LastPathSegment, out id))
            {
                Table(Parent(url)).TryGetValue(id, out row);
            }
            return row;
        }

        private sealed class Cursor : Java.Lang.Object, ICursor
        {
            private readonly List<ContentValues> _rows;

            public Cursor(List<ContentValues> rows)
            {
                _rows = rows;
            }

            public int Count
            {
                get { return _rows.Count; }
            }

            public void Close()
            {
            }
        }
    }

    public sealed partial class ContentValues : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void Put(string key, string value)
        {
            _values[key] = value;
        }

        public void Put(string key, int value)
        {
            _values[key] = value;
        }

        public void Put(string key, long value)
        {
            _values[key] = value;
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
