// Stand-in for Unity Localization's LocalizationSettings: locales and string tables read from the JSON data shipped beside the game.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine.Localization.Settings
{
    public class LocalesProvider
    {
        public List<Locale> Locales = new List<Locale>();
    }

    public class LocalizationSettings
    {
        static LocalizationSettings instance;
        static LocalesProvider locales;
        static Locale selected;
        static readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

        public static LocalizationSettings Instance { get { return instance ?? (instance = new LocalizationSettings()); } }

        // <AppContext.BaseDirectory>/Localization/<localeCode>/<TableName>.json
        internal static string DataFolder { get { return Path.Combine(AppContext.BaseDirectory, "Localization"); } }

        public static LocalesProvider AvailableLocales
        {
            get
            {
                if (locales != null) return locales;
                locales = new LocalesProvider();
                var codes = new List<string>();
                if (Directory.Exists(DataFolder))
                    foreach (var dir in Directory.GetDirectories(DataFolder)) codes.Add(Path.GetFileName(dir));
                codes.Sort(StringComparer.Ordinal);
                codes.Remove("en");
                // The locale list comes from folder names, with en always first even when its
                // folder is missing; Unity Localization takes its locales from the project's
                // settings.
                codes.Insert(0, "en"); // English first, the default
                foreach (var code in codes) locales.Locales.Add(new Locale(code));
                return locales;
            }
        }

        public LocalesProvider GetAvailableLocales() { return AvailableLocales; }

        public static Locale SelectedLocale
        {
            get { return selected ?? (selected = AvailableLocales.Locales[0]); }
            // Only stores the locale; Unity Localization also raises SelectedLocaleChanged when
            // the selection changes.
            set { selected = value; }
        }

        // Entry text of the selected locale's table, or null when the table or entry is missing.
        internal static string GetEntry(string table, string entry)
        {
            if (string.IsNullOrEmpty(table) || entry == null) return null;
            string code = SelectedLocale.Identifier.Code;
            string key = code + "/" + table;
            if (!tables.TryGetValue(key, out var entries))
            {
                entries = new Dictionary<string, string>();
                string file = Path.Combine(DataFolder, code, table + ".json");
                try
                {
                    if (File.Exists(file))
                        entries = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) ?? entries;
                }
                catch (Exception e) { Debug.LogError("Localization table " + file + " unreadable: " + e.Message); }
                tables[key] = entries;
            }
            return entries.TryGetValue(entry, out var text) ? text : null;
        }
    }
}
