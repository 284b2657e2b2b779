/*
 * Checks the language picked from the device culture that Game.Start sets, and how
 * LocalizationManager answers. Label finds the label with the given StringID among the scene's
 * labels and reads its uGUI Text, giving null when that label has no Text.
 */
using System.Linq;
using Xunit;

public class LocalizationTests
{
    static string Label(string id) => Scenes.labels.First(l => l.StringID == id).GetComponent<UnityEngine.UI.Text>()?.text;

    [Fact]
    public void AGermanDeviceShowsGermanTexts()
    {
        Game.Start(culture: "de-DE");
        Assert.Equal("STUFE 1", Game.UI.LevelText.text);
        Assert.Equal("TIPPEN ZUM SPIELEN", Label(LString.TAPPLAY));
    }

    [Fact]
    public void UnknownLanguagesGiveEnglishAndAMissingTextIsEmpty()
    {
        Game.Start(culture: "ja-JP");
        Assert.Equal("LEVEL 1", Game.UI.LevelText.text);
        // Clicking an unknown language falls back to English, and an ID with no text gives an
        // empty string.
        Host.Click("language Klingon");
        Assert.Equal("Level", LocalizationManager.i.GetText(LString.LEVEL_X));
        Assert.Equal("", LocalizationManager.i.GetText("NoSuchText"));
        Host.Click("language French");
        Assert.Equal("Niveau", LocalizationManager.i.GetText(LString.LEVEL_X));
    }

    [Fact]
    public void TestModeUsesTheInspectorLanguage()
    {
        Game.Start();
        Scenes.localization.test = true;
        Scenes.localization.language = LangType.Russian;
        // Awake is sent again so the manager rebuilds with test on and takes the language set in
        // the inspector.
        Scenes.localization.gameObject.SendMessage("Awake", null);
        Assert.Equal("ru", LocalizationManager.i.GetText(LString.LANG_ID));
    }

    [Fact]
    public void EachCaseTypeFormatsItsLabel()
    {
        Game.Start();
        Assert.Equal("TAP TO PLAY", Label(LString.TAPPLAY));
        Assert.Equal("Info", Label(LString.INFO));
        Assert.Equal("about", Label(LString.ABOUT));
        Assert.Equal("Buy A Random Car:", Label(LString.BUYCAR));
        Assert.Equal("About The Game", Label(LString.ABOUTTITLE));
        // The crashed label uses TextMeshPro rather than Text, so it is read from that component.
        Assert.Equal("Crashed!", Scenes.labels.First(l => l.StringID == LString.CRASHED).GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Contains("plough.\nClear", Label(LString.INSTRUCTIONS));
    }
}
