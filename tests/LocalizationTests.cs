/*
 * Checks that choosing a language in the menu switches the localization locale one step later, and
 * that a second choice made before that switch is dropped. A Finnish locale is added for the test
 * and removed again, with the selected locale reset, so later tests see the original settings.
 */
using EbpGame.Example;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using Xunit;

namespace EbpGame.Tests
{
    /// <summary>The language picked in the menu (MainMenuManager.SelectLanguage, LocalizationManager).</summary>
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
                // Clicked in the same frame as the first choice, this request is ignored.
                menu.Languages[0].OnPointerClick(null);
                Assert.False(menu.Panels[1].activeSelf);
                Assert.Equal(1, GameData.LanguageIndex);
                // The index is stored at once, while the locale itself changes only on the next
                // step.
                Assert.Same(english, LocalizationSettings.SelectedLocale);

                EngineHost.Step();
                Assert.Same(finnish, LocalizationSettings.SelectedLocale);
                Assert.Equal(1, GameData.LanguageIndex);

                menu.Languages[0].OnPointerClick(null);
                EngineHost.Step();
                Assert.Same(english, LocalizationSettings.SelectedLocale);
                // Back on the initial locale, UI_Step resolves to "Step".
                Assert.Equal("Step", LocalizationSettings.StringDatabase.GetLocalizedString("UI", "UI_Step"));
            }
            finally
            {
                LocalizationSettings.AvailableLocales.Locales.Remove(finnish);
                LocalizationSettings.SelectedLocale = null;
            }
        }
    }
}
