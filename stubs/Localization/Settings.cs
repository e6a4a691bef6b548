// Stand-in for UnityEngine.Localization.Settings (LocalizationSettings, the string database, the locales
// and the initialization operation): only what the game calls. The locales and their tables come from the
// shipped Localization/StringTables.tsv (Table<TAB>Key, then one text column per locale headed by its code),
// read once on first use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization.Settings
{
    public static class LocalizationSettings
    {
        private static Locale selectedLocale;
        private static LocalizationInitializationOperation initialization;

        static LocalizationSettings()
        {
            // A fresh scene from the host starts localization's initialization over; locales and texts stay.
            EngineHost.AfterUpdate += dt =>
            {
                if (dt < 0f) initialization = null;
            };
        }

        public static LocalizedStringDatabase StringDatabase { get; } = new LocalizedStringDatabase();

        public static LocalesProvider AvailableLocales { get; } = new LocalesProvider();

        /// <summary>The locale texts come from; the first available one until one is chosen.</summary>
        public static Locale SelectedLocale
        {
            get { return selectedLocale ?? (AvailableLocales.Locales.Count > 0 ? AvailableLocales.Locales[0] : null); }
            set { selectedLocale = value; }
        }

        /// <summary>Localization's start-up: begun on first request, done from the next frame on.</summary>
        public static LocalizationInitializationOperation InitializationOperation
        {
            get { return initialization ??= new LocalizationInitializationOperation(); }
        }
    }

    /// <summary>What a coroutine can yield on until localization is ready.</summary>
    public sealed class LocalizationInitializationOperation : CustomYieldInstruction
    {
        private readonly int startFrame = Time.frameCount;

        public bool IsDone { get { return Time.frameCount > startFrame; } }

        public override bool keepWaiting { get { return !IsDone; } }
    }

    /// <summary>The locales the game can switch to: the data's text columns, in order.</summary>
    public class LocalesProvider
    {
        public List<Locale> Locales { get { return LocalizationSettings.StringDatabase.Locales; } }
    }

    /// <summary>Every string table, by locale code and table name.</summary>
    public class LocalizedStringDatabase
    {
        private const string DataFile = "Localization/StringTables.tsv";
        private readonly Dictionary<(string, string), StringTable> tables = new Dictionary<(string, string), StringTable>();
        private readonly List<Locale> locales = new List<Locale>();
        private bool loaded;

        internal List<Locale> Locales
        {
            get
            {
                Load();
                return locales;
            }
        }

        /// <summary>The text of the entry in the selected locale, or a "No translation found" note.</summary>
        public string GetLocalizedString(TableReference tableReference, TableEntryReference tableEntryReference)
        {
            Load();
            Locale locale = LocalizationSettings.SelectedLocale;
            tables.TryGetValue((CodeOf(locale), tableReference.Name), out StringTable table);
            StringTableEntry entry = table?.GetEntry(tableEntryReference.Key);
            return entry?.LocalizedValue ?? $"No translation found for '{tableEntryReference.Key}' in {tableReference.Name}";
        }

        /// <summary>The named table of the locale; a table the data lacks starts empty, so texts can be added.</summary>
        internal StringTable GetTable(TableReference tableReference, Locale locale)
        {
            Load();
            var id = (CodeOf(locale), tableReference.Name);
            if (!tables.TryGetValue(id, out StringTable table))
            {
                table = tables[id] = new StringTable { name = $"{id.Item2}_{id.Item1}" };
            }
            return table;
        }

        private static string CodeOf(Locale locale)
        {
            return locale == null ? "" : locale.Code;
        }

        private void Load()
        {
            if (loaded) return;
            loaded = true;
            string path = Path.Combine(AppContext.BaseDirectory, DataFile);
            if (!File.Exists(path))
            {
                Debug.LogError("Localization data not found: " + path);
                return;
            }
            string[] lines = File.ReadAllLines(path);
            if (lines.Length == 0) return;
            locales.AddRange(lines[0].Split('\t').Skip(2).Select(Locale.CreateLocale));
            foreach (string line in lines.Skip(1))
            {
                string[] parts = line.Split('\t');
                for (int i = 0; i < locales.Count && i + 2 < parts.Length; i++)
                {
                    GetTable(parts[0], locales[i]).AddEntry(parts[1], parts[i + 2]);
                }
            }
        }
    }
}
