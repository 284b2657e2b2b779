/*
 * Drives the menu, skin shop and settings through Host clicks, key and focus commands, then checks
 * controller state, saved prefs and UI. StartWith wipes prefs and seeds coins, level 1 and
 * unlocked skins before a Start with fresh: false, so each test opens with a known wallet and
 * unlock set. Host.Click returns the host's output, which is empty when the click goes through and
 * reads button disabled when the button cannot be pressed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Reads the SkinButton at a child index of the carousel content.
    /// </summary>
    static SkinButton Button(int index) => Game.UI.parentForSpawnsSkins.transform.GetChild(index).GetComponent<SkinButton>();

    static void StartWith(int coins, params int[] unlockedSkins)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Coins", coins);
        PlayerPrefs.SetInt("Level", 1);
        foreach (int skin in unlockedSkins) PlayerPrefs.SetInt("Skin" + skin, 1);
        Game.Start(fresh: false);
    }

    [Fact]
    public void BuyingTakesTwentyCoinsUnlocksARandomSkinScrollsToItAndWearsIt()
    {
        // 25 coins and skin 0 unlocked; a buy costs 20, leaving 5, plays the buy sound on the
        // engine source and unlocks exactly one other skin.
        StartWith(25, 0);
        Host.Click("skins");
        Assert.Equal(BackController.State.Skins, BackController.instance.actualState);
        Assert.Contains("Show", Game.Triggers(Game.UI.SkinsUI));
        Assert.Equal("", Host.Click("buy"));
        var skins = SkinsController.instance;
        Assert.Equal(5, MoneyLevelController.instance.money);
        Assert.Equal("5", Game.UI.CoinsText.text);
        Assert.Equal(SoundController.instance.buySound, SoundController.instance.engineSound.lastOneShot);
        var bought = skins.skinsList.Skip(1).Single(s => s.unlocked);
        Assert.Equal(bought.reference, skins.settedSkin);
        // Exactly one of the five buttons holds the bought skin and the scroll targets it; after 2
        // s the car wears it and its index is saved as MySkin.
        var button = Enumerable.Range(0, 5).Select(Button).Single(b => b.reference == bought.reference);
        Assert.Equal(button.transform, skins.scrollRect.targetForScroll);
        Host.Run(2);
        Assert.Equal(bought.reference, Game.Car.carBody);
        Assert.True(bought.reference.activeSelf);
        Assert.Equal(skins.skinsList.IndexOf(bought), PlayerPrefs.GetInt("MySkin"));

        // With 5 coins left the buy changes nothing but flashes the coin counter red.
        Host.Click("buy");
        Assert.Equal(5, MoneyLevelController.instance.money);
        Assert.Contains("Red", Game.Triggers(Game.UI.CoinUI));

        // The carousel wraps round, so each later buy scrolls to its skin's button and stops there.
        MoneyLevelController.instance.AddMoney(40);
        // Adding 40 makes 45, enough for two more buys; after each, the content stays put for the
        // next half second and the target button lies within 45 units of the scroll's local origin
        // in x.
        for (int buy = 0; buy < 2; buy++)
        {
            Host.Click("buy");
            Host.Run(2);
            var content = Game.UI.parentForSpawnsSkins.transform;
            float stopped = content.localPosition.x;
            Host.Run(0.5f);
            Assert.Equal(stopped, content.localPosition.x);
            Assert.InRange(content.parent.parent.InverseTransformPoint(skins.scrollRect.targetForScroll.position).x, -45, 45);
        }
        Host.Click("close-skins");
        Assert.Equal(BackController.State.Menu, BackController.instance.actualState);
    }

    [Fact]
    public void ChoosingAnUnlockedSkinSlidesTheCarOutAndBackWithItAndLockedOnesAreDisabled()
    {
        // 100 coins and skins 0, 1 and 3 unlocked; clicking "skin 3" is expected to put list skin
        // 1 on the car, and "skin 4" hits a disabled button.
        StartWith(100, 0, 1, 3);
        Host.Run(1);
        Assert.Equal("button disabled\n", Host.Click("skin 4"));
        Assert.Equal("", Host.Click("skin 3"));
        Host.Run(0.2f);
        // The car body slides out past z = 5 within 0.2 s and is back at 0 two seconds later, with
        // only the chosen skin's object active.
        Assert.True(Game.Car.AllCar.transform.localPosition.z > 5);
        Host.Run(2);
        var skins = SkinsController.instance.skinsList;
        Assert.Equal(skins[1].reference, Game.Car.carBody);
        Assert.Equal(new[] { false, true, false, false }, skins.Select(s => s.reference.activeSelf));
        Assert.Equal(0, Game.Car.AllCar.transform.localPosition.z, 1);
        Assert.Equal(1, PlayerPrefs.GetInt("MySkin"));
        // Of the four skins only skin 2 is still locked, so the buy must unlock it, and with all
        // unlocked the buy button is disabled.
        Host.Click("buy");
        Assert.True(skins[2].unlocked);
        Assert.Equal("button disabled\n", Host.Click("buy"));
    }

    [Fact]
    public void SkinButtonsFollowTheirUnlockCurrentAndBuyRules()
    {
        // No coins, skins 0 and 1 unlocked. An unlocked skin that is not worn gives a pressable
        // grey button, a locked one a disabled button with the locked sprite, and the worn one a
        // disabled button in normal colour.
        StartWith(0, 0, 1);
        var skins = SkinsController.instance;
        var button = Button(1);
        button.InitButton(skins.skinsList[1].reference, false, true, skins.skinsList[1].skinIcon);
        Assert.True(button.GetComponent<Button>().interactable);
        Assert.Equal(button.grey, button.GetComponent<Image>().color);
        Assert.Equal(skins.skinsList[1].skinIcon, button.GetComponent<Image>().sprite);
        button.InitButton(skins.skinsList[2].reference, false, false, skins.skinsList[2].skinIcon);
        Assert.False(button.GetComponent<Button>().interactable);
        Assert.Equal(skins.lockedSprite, button.GetComponent<Image>().sprite);
        skins.settedSkin = skins.skinsList[1].reference;
        button.InitButton(skins.skinsList[1].reference, false, true, skins.skinsList[1].skinIcon);
        Assert.False(button.GetComponent<Button>().interactable);
        Assert.Equal(button.normal, button.GetComponent<Image>().color);
        // The buy button stays pressable and normal even with zero coins.
        var buy = Button(2);
        Assert.True(buy.buyButton && buy.buyGo.activeSelf && buy.GetComponent<Button>().interactable);
        Assert.Equal(buy.normal, buy.GetComponent<Image>().color);
    }

    [Fact]
    public void MoneyNeverGoesBelowZero()
    {
        // Taking 20 from 10 is refused outright, not clamped, while taking exactly 10 reaches 0.
        StartWith(10);
        MoneyLevelController.instance.SubstractMoney(20);
        Assert.Equal(10, MoneyLevelController.instance.money);
        MoneyLevelController.instance.SubstractMoney(10);
        Assert.Equal(0, MoneyLevelController.instance.money);
        Assert.Equal("0", Game.UI.CoinsText.text);
    }

    [Fact]
    public void EscapeDoesEachScreensBackAction()
    {
        Game.Start();
        var back = BackController.instance;
        void Escape(BackController.State expected)
        {
            Host.Execute("key escape");
            Assert.Equal(expected, back.actualState);
        }
        // Screens opened from settings go back to settings, settings and skins go back to the
        // menu, and achievements use their own close button.
        Host.Click("settings");
        Host.Click("info");
        Assert.Contains("Show", Game.Triggers(Game.UI.InfoUI));
        Escape(BackController.State.Settings);
        Host.Click("about");
        Escape(BackController.State.Settings);
        Escape(BackController.State.Menu);
        Assert.Contains("Show", Game.Triggers(Game.UI.MainMenuUI));
        Host.Click("skins");
        Escape(BackController.State.Menu);
        Host.Click("achievements");
        Assert.True(Game.UI.AchievementsUI.activeSelf);
        Host.Click("close-achievements");
        Assert.False(Game.UI.AchievementsUI.activeSelf);
        // In play, Escape pauses into settings with time stopped and the return button shown; a
        // second Escape resumes at normal time.
        Host.Tap();
        Escape(BackController.State.SettingsPaused);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.UI.returnButton.activeSelf);
        Escape(BackController.State.Game);
        Assert.Equal(1, Time.timeScale);
        // back-settings shows the end splash, and Escape in the menu asks the host to quit.
        Host.Click("back-settings");
        Assert.Contains("Show", Game.Triggers(Game.UI.EndSplashUI));
        back.actualState = BackController.State.Menu;
        Assert.False(Host.quit);
        Host.Execute("key escape");
        Assert.True(Host.quit);
    }

    [Fact]
    public void LosingFocusDuringPlayPausesBehindSettings()
    {
        Game.Start();
        // Losing focus in the menu changes nothing; in play it pauses, so the car holds still
        // until settings close and then covers more than 5 units in a second.
        Host.Execute("focus off");
        Assert.Equal(BackController.State.Menu, BackController.instance.actualState);
        Host.Tap();
        Host.Execute("focus off");
        Assert.Equal(BackController.State.SettingsPaused, BackController.instance.actualState);
        float z = Game.Player.transform.position.z;
        Host.Run(1);
        Assert.Equal(z, Game.Player.transform.position.z);
        Host.Click("close-settings");
        Host.Run(1);
        Assert.True(Game.Player.transform.position.z > z + 5);
    }

    [Fact]
    public void SoundAndMusicTogglesDimTheirButtonsAndAreKeptAcrossRuns()
    {
        Game.Start();
        // Both toggles off stop the music and dim each button to alpha 120/255, about 0.47; a
        // restart keeping prefs keeps all of this, and a crash sound is then dropped.
        Host.Click("music");
        Host.Click("sound");
        Assert.False(Game.Music.isPlaying);
        Assert.Equal(120 / 255f, Game.UI.musicButton.GetComponent<Image>().color.a, 3);
        Assert.Equal(120 / 255f, Game.UI.soundButton.GetComponent<Image>().color.a, 3);
        Game.Start(fresh: false);
        Assert.False(SoundController.instance.musicEnabled);
        Assert.False(SoundController.instance.soundEnabled);
        Assert.False(Game.Music.isPlaying);
        Assert.Equal(120 / 255f, Game.UI.musicButton.GetComponent<Image>().color.a, 3);
        SoundController.instance.PlayCrashSound();
        Assert.Null(SoundController.instance.engineSound.lastOneShot);
        Host.Click("music");
        Assert.True(Game.Music.isPlaying);
        Assert.Equal(1, Game.UI.musicButton.GetComponent<Image>().color.a, 3);
    }

    [Fact]
    public void EffectsAreDroppedForOneSecondOfGameTimeAfterALevelStarts()
    {
        Game.Start();
        Host.Tap();
        // Settings pause the game, so two seconds of host time add no game time and the crash
        // sound is still dropped; after closing, 1.1 s of game time passes the one-second window
        // and it plays.
        Host.Click("settings");
        Host.Run(2);
        SoundController.instance.PlayCrashSound();
        Assert.Null(SoundController.instance.engineSound.lastOneShot);
        Host.Click("close-settings");
        Host.Run(1.1f);
        SoundController.instance.PlayCrashSound();
        Assert.Equal(SoundController.instance.crashSound, SoundController.instance.engineSound.lastOneShot);
    }

    [Fact]
    public void RestartReloadsTheGameSceneAtNormalTime()
    {
        Game.Start();
        var old = CarsController.instance;
        Host.Tap();
        Host.Click("settings");
        // Restart from paused settings reloads scene 1 at time scale 1; the old controller
        // compares equal to null as a destroyed object, and the new scene opens in the menu out of
        // play.
        Host.Click("restart");
        Host.Run(0.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, SceneManager.activeSceneIndex);
        Assert.True(old == null);
        Assert.True(CarsController.instance);
        Assert.Equal(BackController.State.Menu, BackController.instance.actualState);
        Assert.False(TouchController.instance.isGame);
    }

    [Fact]
    public void FpsAndVersionLabelsShow()
    {
        Game.Start();
        // One GUI label shaped like 16.7 ms (60 fps), and a version text ending in the app version
        // with other text before it.
        Assert.Matches(@"^\d+\.\d ms \(\d+ fps\)$", GUI.labels.Single());
        Assert.EndsWith(" v" + Application.version, Scenes.versionText.text);
        Assert.NotEqual(" v" + Application.version, Scenes.versionText.text);
        Assert.Matches(@"^\d+\.\d+\.\d+$", Application.version);
    }

    [Fact]
    public void TheShapeRunnerStartsOnATouchResizesOnAVerticalDragAndIsKnockedBack()
    {
        Game.Start();
        var runner = Scenes.shapeRunner;
        Host.Tap();
        Assert.True(runner.move);
        Assert.Contains("HideSkin", Game.Triggers(runner.gameObject));
        // A drag up by 12% of the screen height turns the 3 by 3 scale into 2.8 wide and 3.2 high,
        // copied by the cast quad; a drag of twice the height stops at 1 by 7.
        Host.Drag(0, dy: UnityEngine.Screen.height * 0.12f);
        Assert.Equal(2.8f, runner.transform.localScale.x, 3);
        Assert.Equal(3.2f, runner.transform.localScale.y, 3);
        Assert.Equal(runner.transform.localScale, runner.CastQuad.transform.localScale);
        Host.Drag(0, dy: UnityEngine.Screen.height * 2);
        Assert.Equal(new Vector3(1, 7, 1), runner.transform.localScale);
        // A collision stops the runner, resets the multiplier to 1 and adds a knock-back force of
        // (0, 150, -500); it moves again within a second.
        runner.speedMultiplier = 1.05f;
        runner.OnCollisionPlayer();
        Assert.False(runner.move);
        Assert.Equal(1, runner.speedMultiplier);
        Assert.Equal(new Vector3(0, 150, -500), runner.rb.GetAccumulatedForce());
        Host.Run(1);
        Assert.True(runner.move);
        // CountinueGame is expected to turn a multiplier of 2 into 1.4, and ResetGame stops the
        // runner, restores the 3 by 3 scale and shows the skin.
        runner.speedMultiplier = 2;
        runner.CountinueGame();
        Assert.Equal(1.4f, runner.speedMultiplier);
        runner.ResetGame();
        Assert.False(runner.move);
        Assert.Equal(new Vector3(3, 3, 1), runner.transform.localScale);
        Assert.Contains("ShowSkin", Game.Triggers(runner.gameObject));
    }

    [Fact]
    public void PathDrawsItsTrailAsGizmosInTheEditor()
    {
        Game.Start();
        Host.Tap();
        Host.Run(2);
        // Old lines are cleared, then one green line is drawn per point, from the origin to the
        // first point and on from each point to the next.
        Gizmos.lines.Clear();
        Path.instance.gameObject.SendMessage("OnDrawGizmosSelected", null);
        var points = Path.instance.points;
        Assert.Equal(points.Count, Gizmos.lines.Count);
        Assert.Equal((Vector3.zero, points[0], Color.green), Gizmos.lines[0]);
        Assert.Equal((points[0], points[1], Color.green), Gizmos.lines[1]);
    }

    [Fact]
    public void TheSkinAssetTypeCanBeCreated()
    {
        // A new Skin asset has neither the buy flag nor default unlock set.
        var skin = ScriptableObject.CreateInstance<Skin>();
        Assert.IsType<Skin>(skin);
        Assert.False(skin.buyButton || skin.defaultUnlocked);
    }
}
