// Stand-in for Unity Localization's Locale and LocaleIdentifier (package not available here).
namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public string Code;
        public LocaleIdentifier(string code) { Code = code; }
        public override string ToString() { return Code; }
    }

    public class Locale
    {
        public LocaleIdentifier Identifier;
        public string LocaleName;
        // Unity names the locale asset after the locale, e.g. "English (en)".
        public string name { get { return LocaleName; } }

        public Locale(string code)
        {
            Identifier = new LocaleIdentifier(code);
            string language = code;
            try { language = new System.Globalization.CultureInfo(code).EnglishName; } catch (System.Exception) { }
            LocaleName = language + " (" + code + ")";
        }

        public override string ToString() { return LocaleName; }
    }
}
