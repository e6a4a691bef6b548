// Stand-in for UnityEngine.Localization.Tables (TableReference, TableEntryReference, StringTable,
// StringTableEntry): only what the game calls. Tables are filled by LocalizedStringDatabase.
using System.Collections.Generic;

namespace UnityEngine.Localization.Tables
{
    /// <summary>Names a string table (its collection name); a string converts to it.</summary>
    public struct TableReference
    {
        private string m_TableCollectionName;

        public string TableCollectionName { get { return m_TableCollectionName ?? ""; } }

        internal bool IsEmpty { get { return string.IsNullOrEmpty(m_TableCollectionName); } }

        public static implicit operator TableReference(string tableCollectionName)
        {
            return new TableReference { m_TableCollectionName = tableCollectionName };
        }

        public override string ToString() { return TableCollectionName; }
    }

    /// <summary>Names an entry of a table by its key; a string converts to it.</summary>
    public struct TableEntryReference
    {
        private string m_Key;

        public string Key { get { return m_Key ?? ""; } }

        internal bool IsEmpty { get { return string.IsNullOrEmpty(m_Key); } }

        public static implicit operator TableEntryReference(string key)
        {
            return new TableEntryReference { m_Key = key };
        }

        public override string ToString() { return Key; }
    }

    /// <summary>One keyed text of a string table.</summary>
    public class StringTableEntry
    {
        internal StringTableEntry(string key, string value)
        {
            Key = key;
            LocalizedValue = value;
        }

        internal string Key { get; }

        public string LocalizedValue { get; internal set; }
    }

    /// <summary>The texts of one table in one locale, by key.</summary>
    public class StringTable : ScriptableObject
    {
        [System.NonSerialized] private readonly Dictionary<string, StringTableEntry> entries = new Dictionary<string, StringTableEntry>();

        internal string TableCollectionName { get; set; }

        /// <summary>The entry with this key, or null when the table has none.</summary>
        public StringTableEntry GetEntry(string key)
        {
            return key != null && entries.TryGetValue(key, out StringTableEntry entry) ? entry : null;
        }

        /// <summary>Adds the entry, or gives an existing one with this key the new text.</summary>
        public StringTableEntry AddEntry(string key, string localized)
        {
            StringTableEntry entry = GetEntry(key);
            if (entry == null)
            {
                entry = new StringTableEntry(key, localized);
                entries[key] = entry;
            }
            else
            {
                entry.LocalizedValue = localized;
            }
            return entry;
        }
    }
}
