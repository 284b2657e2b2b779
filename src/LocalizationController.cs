/*
 * Chooses the language for LocalizationManager on Awake. When test is set it uses the inspector's
 * LangType, otherwise the device language from GetApplicationSystemLanguage.
 */
using System.Xml.Serialization;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LocalizationController : MonoBehaviour
{
    public LangType language;
    public bool test;
    private void Awake()
    {
        if (test)
        {
            SetLang();
            return;
        }
        // The SystemLanguage name, such as "English", is looked up by init, and any name it does
        // not map falls back to "en".
        LocalizationManager.i.init(LocalizationManager.GetApplicationSystemLanguage().ToString());
    }
    /// <summary>
    /// Only the seven listed LangType values call init; any other value makes no call at all.
    /// </summary>
    void SetLang()
    {
        if (language == LangType.English)
        {
            LocalizationManager.i.init("English");
            return;
        }
        if (language == LangType.German)
        {
            LocalizationManager.i.init("German");
            return;
        }
        if (language == LangType.French)
        {
            LocalizationManager.i.init("French");
            return;
        }
        if (language == LangType.Spanish)
        {
            LocalizationManager.i.init("Spanish");
            return;
        }
        if (language == LangType.Portuguese)
        {
            LocalizationManager.i.init("Portuguese");
            return;
        }
        if (language == LangType.Italian)
        {
            LocalizationManager.i.init("Italian");
            return;
        }
        if (language == LangType.Russian)
        {
            LocalizationManager.i.init("Russian");
            return;
        }
    }
    /// <summary>
    /// Each call to init reloads every language from the XML resource, not only the chosen one.
    /// </summary>
    public void SetLanguage(string lang)
    {
        LocalizationManager.i.init(lang);
    }
}
