/*
 * Small helpers: a dictionary lookup that tolerates missing keys, an add that skips nulls, a
 * one-line address format, and a name/value pair whose Url mirrors Value.
 */
using System.Collections.Generic;
using AlroNia.Core.Data;
using Xamarin.Forms.Maps;

namespace AlroNia.Core.Helpers
{
    public static class Extensions
    {
        public static string TryGet(this Dictionary<string, string> dictionary, string key)
        {
            string result = string.Empty;
            // TryGetValue overwrites result with null on a missing key, so a missing key returns
            // null.
            dictionary.TryGetValue(key, out result);
            return result;
        }

        public static void AddIfNotNull<T>(this List<T> list, T value)
        {
            // Null references are skipped; value types are never null, so they are always added.
            if (value != null)
            {
                list.Add(value);
            }
        }

        public static string FullAddressString(this Address address)
        {
            return string.Format("{0}, {1}, {2}", address.AddressLine1, address.PostalCode, address.City);
        }
    }

    public class NameValuePair
    {
        public NameValuePair() { }

        public string Name { get; set; }
        public string Value { get; set; }

        // Alias
        public string Url
        {
            get { return Value; }
            set { Value = value; }
        }
    }
}
