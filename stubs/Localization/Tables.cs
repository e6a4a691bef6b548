// Stand-in for UnityEngine.Localization.Tables (TableReference, TableEntryReference, StringTable,
// StringTableEntry): only what the game calls. Tables are filled by LocalizedStringDatabase.
using System.Collections.Generic;

namespace UnityEngine.Localization.Tables
{
    /// <summary>Names a string table; a string converts to it.</summary>
    public struct TableReference
    {
        internal string Name;

        /// <summary>
        /// Always a name here; Unity's reference also reads a "GUID:"-prefixed string as a table
        /// GUID.
        /// </summary>
        public static implicit operator TableReference(string name) { return new TableReference { Name = name }; }
    }

    /// <summary>Names an entry of a table by its key; a string converts to it.</summary>
    public struct TableEntryReference
    {
        internal string Key;

        public static implicit operator TableEntryReference(string key) { return new TableEntryReference { Key = key }; }
    }

    /// <summary>One keyed text of a string table.</summary>
    public class StringTableEntry
    {
        public string LocalizedValue { get; internal set; }
    }

    /// <summary>The texts of one table in one locale, by key.</summary>
    public class StringTable : ScriptableObject
    {
        [System.NonSerialized] private readonly Dictionary<string, StringTableEntry> entries = new Dictionary<string, StringTableEntry>();

        /// <summary>The entry with this key, or null when the table has none.</summary>
        public StringTableEntry GetEntry(string key)
        {
            return key != null && entries.TryGetValue(key, out StringTableEntry entry) ? entry : null;
        }

        /// <summary>Adds the entry, or gives an existing one with this key the new text.</summary>
        public StringTableEntry AddEntry(string key, string localized)
        {
            StringTableEntry entry = GetEntry(key) ?? (entries[key] = new StringTableEntry());
            entry.LocalizedValue = localized;
            return entry;
        }
    }
}
