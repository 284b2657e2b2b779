using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using UnityEngine;

/// <summary>
/// Lazily created singleton holding every language's strings from the XML resource, keyed by
/// two-letter code.
/// </summary>
public class LocalizationManager
{
    public static LocalizationManager instance;

    private string[] languages = new string[] { "en", "de", "fr", "es", "pt", "it", "ru" };
    private Dictionary<string, string> unityLanguages = new Dictionary<string, string>();


    private Dictionary<string, Dictionary<string, string>> localizedContent;

    private string _currentLanguage = "en";

    public static LocalizationManager i
    {
        get
        {
            if (instance == null)
            {
                instance = new LocalizationManager();
            }
            return instance;
        }
    }

    public LocalizationManager()
    {
        unityLanguages.Add("English", "en");
        unityLanguages.Add("German", "de");
        unityLanguages.Add("French", "fr");
        unityLanguages.Add("Spanish", "es");
        unityLanguages.Add("Portuguese", "pt");
        unityLanguages.Add("Italian", "it");
        unityLanguages.Add("Russian", "ru");
        // Slovak maps to English, although the XML has an sk field.
        unityLanguages.Add("Slovak", "en");
    }

    //Read the values from the xml files
    public void initStrings()
    {
        // Each init reparses the XML; localizedContent must already be reset by init, or Add
        // throws on a duplicate language.
        XmlSerializer seralizer = new XmlSerializer(typeof(XMLLocalizedStringContainer));

        //Open the file for reading - flagged as readonly to release on close
        Stream stream = new MemoryStream((Resources.Load("localized_texts/LStrings") as TextAsset).bytes, false);

        XMLLocalizedStringContainer data = seralizer.Deserialize(stream) as XMLLocalizedStringContainer;
        stream.Close();

        //Loop through the languages
        for (int x = 0; x < languages.Length; x++)
        {
            //Create a dictionary for that language to hold the localized strings
            Dictionary<string, string> tempDict = new Dictionary<string, string>();

            //Find out which language we are reading
            string languageToRetrieve = languages[x];

            //Loop through all the strings loaded in from the XML
            for (int i = 0; i < data.xmlLocalizedStringNodes.Count; i++)
            {
                //Use reflection to call the appropriate field to grab the language value we want.
                string text = (string)data.xmlLocalizedStringNodes[i].GetType().
                                                    GetField(languageToRetrieve).
                                                    GetValue(data.xmlLocalizedStringNodes[i]);

                //Store that current string by it's ID into our temporary dictionary for that language
                tempDict.Add(data.xmlLocalizedStringNodes[i].id, text);
            }

            //Store the temp dictionary into the master dictionary
            localizedContent.Add(languages[x], tempDict);
        }
    }

    static public SystemLanguage GetApplicationSystemLanguage()
    {
        string fullname = "English";

        try
        {
            // Reads the Android default locale's name in English; off Android the JNI call throws
            // and Unity's systemLanguage is used.
            AndroidJavaClass cls_Locale = new AndroidJavaClass("java/util/Locale");
            AndroidJavaObject obj_Locale = cls_Locale.CallStatic<AndroidJavaObject>("getDefault");
            AndroidJavaObject obj_Locale_US = cls_Locale.GetStatic<AndroidJavaObject>("US");
            fullname = obj_Locale.Call<string>("getDisplayLanguage", obj_Locale_US);
        }
        catch
        {
            return Application.systemLanguage;
        }
        SystemLanguage result;
        try
        {
            // Display names that are not SystemLanguage members, e.g. "Norwegian Bokmål", become
            // Unknown and later fall back to English.
            result = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), fullname);
        }
        catch
        {
            result = SystemLanguage.Unknown;
        }
        return result;
    }

    /// <summary>
    /// Must run before GetText; otherwise localizedContent is null and GetText throws
    /// NullReferenceException, which is not caught.
    /// </summary>
    public void init(string currentLanguage)
    {
        localizedContent = new Dictionary<string, Dictionary<string, string>>();

        //Store the game strings locally
        initStrings();

        string tempLanguage = "";

        if (unityLanguages.TryGetValue(currentLanguage, out tempLanguage))
        {
            //Store the default language
            _currentLanguage = tempLanguage;
            return;
        }

        //Store the default language
        _currentLanguage = "en";
    }

    public string GetText(string ID)
    {
        try
        {
            // A missing ID yields an empty string rather than an exception.
            return localizedContent[_currentLanguage][ID];
        }
        catch (KeyNotFoundException)
        {
            return "";
        }
    }
}
