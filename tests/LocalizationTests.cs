using System.Collections.Generic;
using System.Linq;
using EbpGame.Example;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Xunit;

namespace EbpGame.Tests
{
    /// <summary>J02: the language picked in the menu (MainMenuManager.SelectLanguage, LocalizationManager).</summary>
    public class LanguageTests : SceneTest
    {
        [Fact]
        public void ALanguageIsSelectedOnceLocalizationIsReadyAndASecondRequestMeanwhileIsIgnored()
        {
            Menu menu = MenuScene.Build();
            Locale english = LocalizationSettings.SelectedLocale, finnish = Locale.CreateLocale("fi");
            LocalizationSettings.AvailableLocales.Locales.Add(finnish);
            try
            {
                EngineHost.Step();
                menu.LanguagesTab.OnPointerClick(null);
                menu.Languages[1].OnPointerClick(null);
                menu.Languages[0].OnPointerClick(null);
                Assert.False(menu.Panels[1].activeSelf);
                Assert.Equal(1, GameData.LanguageIndex);
                Assert.Same(english, LocalizationSettings.SelectedLocale);

                EngineHost.Step();
                Assert.Same(finnish, LocalizationSettings.SelectedLocale);
                Assert.Equal(1, GameData.LanguageIndex);

                menu.Languages[0].OnPointerClick(null);
                EngineHost.Step();
                Assert.Same(english, LocalizationSettings.SelectedLocale);
                Assert.Equal("Step", LocalizationSettings.StringDatabase.GetLocalizedString("UI", "UI_Step"));
            }
            finally
            {
                LocalizationSettings.AvailableLocales.Locales.Remove(finnish);
                LocalizationSettings.SelectedLocale = null;
            }
        }
    }

    /// <summary>Issue 4: the game's track log reads the shipped English string tables (J12's wrong folder).</summary>
    public class StringTableTests : SceneTest
    {
        [Fact]
        public void AWrongFolderInLevel1LogsThePickedWrongFolderTextWithTheFolderName()
        {
            Managers m = Scene.BuildManagers();
            Level1 level = Level1Scene.Build(m);
            Scene.PlayLevels(m, false, level);
            EngineHost.Run(1f);

            PcUIFolder folder = level.Get<List<PcUIFolder>>("pcFolders").Single(f => f.FolderName == "Holiday photos");
            folder.GetComponent<Button>().OnPointerClick(null);

            LogEntry entry = m.TrackLog.GetEntries().Last();
            Assert.Equal((LogEntryType.Wrong, "Picked the wrong folder:(Holiday photos)"), (entry.EnrtyType, entry.EntryText));
            Assert.Equal("There is nothing of value in this folder.", level.Get<TextMeshProUGUI>("feedbackTextDisplay").text);
        }
    }
}
