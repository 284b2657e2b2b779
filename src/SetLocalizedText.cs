/*
 * Once in Start, fills this object's UI Text (or TextMeshProUGUI for TMPRO) with the
 * LocalizationManager string for StringID. It turns literal backslash-n sequences into line breaks
 * and applies caseType.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Threading;
using System.Globalization;
using System;

public class SetLocalizedText : MonoBehaviour
{
    public string StringID;
    public CASE_TYPE caseType = CASE_TYPE.UPPER_FIRST;
    void Start()
    {
        LocalizeText();
    }
    private void OnEnable()
    {
    }
    void LocalizeText()
    {
        if (caseType == CASE_TYPE.UPPER_FIRST)
        {
            // Lowering first is needed because ToTitleCase leaves all-caps words as they are; with
            // the current thread's culture, "HELLO world" becomes "Hello World".
            GetComponent<Text>().text = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(LocalizationManager.i.GetText(StringID).Replace("\\n", "\n").ToLower());
            return;
        }
        if (caseType == CASE_TYPE.UPPER)
        {
            GetComponent<Text>().text = LocalizationManager.i.GetText(StringID).Replace("\\n", "\n").ToUpper();
            return;
        }
        if (caseType == CASE_TYPE.LOWER)
        {
            GetComponent<Text>().text = LocalizationManager.i.GetText(StringID).Replace("\\n", "\n").ToLower();
            return;
        }
        if (caseType == CASE_TYPE.DVOJBODKA)
        {
            // Same as UPPER_FIRST, with a colon appended.
            GetComponent<Text>().text = Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(LocalizationManager.i.GetText(StringID).Replace("\\n", "\n").ToLower()) + ":";
            return;
        }
        if (caseType == CASE_TYPE.TMPRO)
        {
            GetComponent<TextMeshProUGUI>().text = LocalizationManager.i.GetText(StringID).Replace("\\n", "\n");
            return;
        }
        // Other case values set the text unchanged, and an unknown ID gives an empty label because
        // GetText returns "".
        GetComponent<Text>().text = LocalizationManager.i.GetText(StringID).Replace("\\n", "\n");
    }
}
