// Stand-in for UnityEngine.Localization (LocalizedString, LocalizedStringTable, Locale): only what the
// game calls. Both references resolve through LocalizationSettings.StringDatabase in the selected locale.
using System;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization
{
    /// <summary>A reference to one text: a table and an entry key.</summary>
    [Serializable]
    public class LocalizedString
    {
        [SerializeField] private string table = "";
        [SerializeField] private string key = "";

        public LocalizedString() { }

        public LocalizedString(string table, string key)
        {
            this.table = table;
            this.key = key;
        }

        /// <summary>True when the table or the entry is not set.</summary>
        public bool IsEmpty { get { return string.IsNullOrEmpty(table) || string.IsNullOrEmpty(key); } }

        /// <summary>The text in the selected locale; "" when nothing is referenced.</summary>
        public string GetLocalizedString()
        {
            return IsEmpty ? "" : LocalizationSettings.StringDatabase.GetLocalizedString(table, key);
        }

        public override string ToString() { return table + "/" + key; }
    }

    /// <summary>A reference to a whole string table.</summary>
    [Serializable]
    public class LocalizedStringTable
    {
        [SerializeField] private string table = "";

        public LocalizedStringTable() { }

        public LocalizedStringTable(string table) { this.table = table; }

        /// <summary>The table in the selected locale (empty if the data has none yet); null when no table is referenced.</summary>
        public StringTable GetTable()
        {
            return string.IsNullOrEmpty(table) ? null : LocalizationSettings.StringDatabase.GetTable(table, LocalizationSettings.SelectedLocale);
        }
    }

    /// <summary>A language the game's texts can be shown in, by its code ("en").</summary>
    public class Locale : ScriptableObject
    {
        internal string Code;

        /// <summary>
        /// Keeps only the code; Unity's Locale holds a LocaleIdentifier and metadata instead.
        /// </summary>
        public static Locale CreateLocale(string code) { return new Locale { Code = code, name = code }; }
    }
}
