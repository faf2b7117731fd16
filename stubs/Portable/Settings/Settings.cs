// Stands in for the Settings plugin (Refractored.Xam.Settings.CrossSettings): the app's key/value
// settings, kept in the file settings.json in the app's folder (Stubs.AppFolder.Path), so they
// survive app starts. The file is read on every access and written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using Refractored.Xam.Settings.Abstractions;

namespace Refractored.Xam.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);

        void AddOrUpdateValue<T>(string key, T value);
    }
}

namespace Refractored.Xam.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    /// <summary>Values are stored as invariant text: DateTime round-trip ("o"), enums by name, null as null.</summary>
    public class FileSettings : ISettings
    {
        private readonly object _lock = new object();

        private static string FilePath
        {
            get { return Path.Combine(Stubs.AppFolder.Path, "settings.json"); }
        }

        public T GetValueOrDefault<T>(string key, T defaultValue)
        {
            string text;
            lock (_lock)
            {
                if (!Read().TryGetValue(key, out text))
                    return defaultValue;
            }
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (text == null)
                return default(T);
            if (type == typeof(DateTime))
                return (T)(object)DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (type.IsEnum)
                return (T)Enum.Parse(type, text);
            return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        public void AddOrUpdateValue<T>(string key, T value)
        {
            object boxed = value;
            string text = boxed == null ? null
                : boxed is DateTime ? ((DateTime)boxed).ToString("o", CultureInfo.InvariantCulture)
                : Convert.ToString(boxed, CultureInfo.InvariantCulture);
            lock (_lock)
            {
                var values = Read();
                values[key] = text;
                File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            }
        }

        private static Dictionary<string, string> Read()
        {
            return File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }
    }
}
