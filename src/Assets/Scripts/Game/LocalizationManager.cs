using System.Collections;
using UnityEngine;
using UnityEngine.Localization.Settings;

public class LocalizationManager : MonoBehaviour
{
    private bool canSelectNewLanguage = true;
    
    private static LocalizationManager instance;
    [HideInInspector]
    public static LocalizationManager Instance => instance;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    /// <summary>
    /// This will set which langauge is currently use
    /// </summary>
    public void SetUp()
    {
    }

    /// <summary>
    /// Function to select a new lanuage
    /// </summary>
    /// <param name="localeIndex"></param>
    public void SelectLanguage(int localeIndex)
    {
        if (!canSelectNewLanguage) { return; }
        StartCoroutine(SetLocale(localeIndex));
    }
    
    //Select the new local
    private IEnumerator SetLocale(int localeIndex)
    {
        //No more selecting a new language after this
        canSelectNewLanguage = false;
        
        //Change the game data langauge
        GameData.LanguageIndex = localeIndex;
		
        //wait for the local set up
        yield return LocalizationSettings.InitializationOperation;
		
        //Set the seleceted locale
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[localeIndex];
        Debug.Log("New Local selected: " + LocalizationSettings.SelectedLocale);
        
        //You are allow to select a new language after this. 
        canSelectNewLanguage = true; 
    }
}
