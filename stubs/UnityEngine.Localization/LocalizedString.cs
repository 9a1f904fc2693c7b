// Stand-in for Unity Localization's LocalizedString (package not available here): table lookup plus {name} smart-format arguments.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization
{
    public class LocalizedString
    {
        static readonly Regex placeholder = new Regex(@"\{([^{}]+)\}");

        public TableReference TableReference { get; set; }
        public TableEntryReference TableEntryReference { get; set; }
        public IList<object> Arguments { get; set; }

        public LocalizedString() { }
        public LocalizedString(TableReference tableReference, TableEntryReference entryReference)
        {
            TableReference = tableReference;
            TableEntryReference = entryReference;
        }

        public string GetLocalizedString()
        {
            string table = TableReference.TableCollectionName, entry = TableEntryReference.Key;
            string text = LocalizationSettings.GetEntry(table, entry);
            if (text == null) return "No translation found for '" + entry + "' in " + table;
            // Every entry is formatted here, and only plain {name} or {0} placeholders are filled.
            // Unity formats Smart Strings only on entries marked smart, and its formatters, such
            // as plurals and conditionals, are kept here as literal text.
            return placeholder.Replace(text, m => Lookup(m.Groups[1].Value) ?? m.Value);
        }

        // A placeholder is filled from the first argument that knows the name; {0} takes a positional argument.
        string Lookup(string name)
        {
            if (Arguments == null) return null;
            if (int.TryParse(name, out int index))
                return index >= 0 && index < Arguments.Count ? Arguments[index]?.ToString() : null;
            foreach (var arg in Arguments)
            {
                if (arg == null) continue;
                if (arg is IDictionary dict)
                {
                    if (dict.Contains(name)) return dict[name]?.ToString();
                    continue;
                }
                if (arg is IDictionary<string, object> gen)
                {
                    if (gen.TryGetValue(name, out var v)) return v?.ToString();
                    continue;
                }
                var type = arg.GetType();
                var field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
                if (field != null) return field.GetValue(arg)?.ToString();
                var prop = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                if (prop != null && prop.GetIndexParameters().Length == 0) return prop.GetValue(arg)?.ToString();
            }
            return null;
        }
    }
}
