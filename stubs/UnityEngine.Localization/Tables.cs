// Stand-in for Unity Localization's table references (UnityEngine.Localization.Tables; package not available here).
namespace UnityEngine.Localization.Tables
{
    public struct TableReference
    {
        public string TableCollectionName;
        public static implicit operator TableReference(string name) { return new TableReference { TableCollectionName = name }; }
        public override string ToString() { return TableCollectionName; }
    }

    public struct TableEntryReference
    {
        public string Key;
        /// <summary>
        /// Only string keys here; Unity's version also converts from a numeric key ID.
        /// </summary>
        public static implicit operator TableEntryReference(string key) { return new TableEntryReference { Key = key }; }
        public override string ToString() { return Key; }
    }
}
