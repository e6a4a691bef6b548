// Stand-in for UnityEngine.Localization (LocalizedString, LocalizedStringTable, Locale): only what the
// game calls. Both references resolve through LocalizationSettings.StringDatabase in the selected locale.
using System;
using System.Globalization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization
{
    /// <summary>A reference to one text: a table and an entry key.</summary>
    [Serializable]
    public class LocalizedString
    {
        [SerializeField] private TableReference m_TableReference;
        [SerializeField] private TableEntryReference m_TableEntryReference;

        public LocalizedString() { }

        public LocalizedString(string table, string key)
        {
            m_TableReference = table;
            m_TableEntryReference = key;
        }

        public TableReference TableReference
        {
            get { return m_TableReference; }
            set { m_TableReference = value; }
        }

        public TableEntryReference TableEntryReference
        {
            get { return m_TableEntryReference; }
            set { m_TableEntryReference = value; }
        }

        /// <summary>True when the table or the entry is not set.</summary>
        public bool IsEmpty { get { return m_TableReference.IsEmpty || m_TableEntryReference.IsEmpty; } }

        /// <summary>The text in the selected locale; "" when nothing is referenced.</summary>
        public string GetLocalizedString()
        {
            if (IsEmpty) return "";
            return LocalizationSettings.StringDatabase.GetLocalizedString(m_TableReference, m_TableEntryReference);
        }

        public override string ToString() { return $"{m_TableReference}/{m_TableEntryReference}"; }
    }

    /// <summary>A reference to a whole string table.</summary>
    [Serializable]
    public class LocalizedStringTable
    {
        [SerializeField] private TableReference m_TableReference;

        public LocalizedStringTable() { }

        public LocalizedStringTable(string table) { m_TableReference = table; }

        public TableReference TableReference
        {
            get { return m_TableReference; }
            set { m_TableReference = value; }
        }

        /// <summary>The table in the selected locale (empty if the data has none yet); null when no table is referenced.</summary>
        public StringTable GetTable()
        {
            if (m_TableReference.IsEmpty) return null;
            return LocalizationSettings.StringDatabase.GetTable(m_TableReference, LocalizationSettings.SelectedLocale);
        }
    }

    /// <summary>A locale's code, such as "en".</summary>
    public struct LocaleIdentifier
    {
        public LocaleIdentifier(string code) { Code = code; }

        public string Code { get; }

        public override string ToString() { return Code; }
    }

    /// <summary>A language the game's texts can be shown in.</summary>
    public class Locale : ScriptableObject
    {
        public LocaleIdentifier Identifier { get; private set; }

        public string LocaleName
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>A locale for the code, named like "English (en)".</summary>
        public static Locale CreateLocale(string code)
        {
            string language = code;
            try
            {
                language = CultureInfo.GetCultureInfo(code).EnglishName;
            }
            catch (CultureNotFoundException)
            {
            }
            return new Locale { Identifier = new LocaleIdentifier(code), LocaleName = $"{language} ({code})" };
        }
    }
}
