using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: starts the game in scene 0, runs frames at 60 a second and turns input lines into touches,
/// keys, focus messages and the calls that the scene's buttons make.
/// </summary>
public static class Host
{
    public static bool quit;

    public static void Start()
    {
        Scenes.Register();
        Application.quitting += () => quit = true;
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    public static string Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "run": return Run(float.Parse(arg, CultureInfo.InvariantCulture));
            case "tap": Tap(); return "";
            case "drag": Drag(float.Parse(arg, CultureInfo.InvariantCulture)); return "";
            case "click": return Click(arg);
            case "key" when arg == "escape":
                Input.FeedKeyUp(KeyCode.Escape);
                Engine.Frame();
                return "";
            case "focus" when arg == "off":
                foreach (GameObject root in Scenes.roots) root.SendMessage("OnApplicationFocus", false);
                return "";
            case "status": return Status();
            default: return "unknown command: " + line;
        }
    }

    public static string Run(float seconds)
    {
        var output = new StringBuilder();
        string progress = null;
        for (int i = 0; i < Math.Round(seconds * 60) && !quit; i++)
        {
            Engine.Frame();
            if (SceneManager.activeSceneIndex == 0 && Scenes.progressText.text != null && Scenes.progressText.text != progress)
                output.AppendLine("loading: " + (progress = Scenes.progressText.text));
        }
        return output.ToString();
    }

    static void Touch(TouchPhase phase, float x, float dy = 0)
    {
        Input.FeedTouch(new Touch { fingerId = 0, phase = phase, position = new Vector2(x, UnityEngine.Screen.height / 3f + dy) });
        Engine.Frame();
    }

    public static void Tap(bool onUI = false)
    {
        EventSystem.current.pointerOverUI = onUI;
        Touch(TouchPhase.Began, UnityEngine.Screen.width / 2f);
        Touch(TouchPhase.Ended, UnityEngine.Screen.width / 2f);
        EventSystem.current.pointerOverUI = false;
    }

    /// <summary>A touch that moves dx pixels sideways (and dy up) over six frames.</summary>
    public static void Drag(float dx, bool onUI = false, float dy = 0)
    {
        float x = UnityEngine.Screen.width / 2f;
        EventSystem.current.pointerOverUI = onUI;
        Touch(TouchPhase.Began, x);
        for (int i = 1; i <= 6; i++) Touch(TouchPhase.Moved, x + dx * i / 6, dy * i / 6);
        Touch(TouchPhase.Ended, x + dx, dy);
        EventSystem.current.pointerOverUI = false;
    }

    static List<SkinButton> SkinButtons() =>
        Scenes.ui.parentForSpawnsSkins.transform.Cast<Transform>().Select(t => t.GetComponent<SkinButton>()).ToList();

    public static string Click(string name)
    {
        UIController ui = UIController.instance;
        string[] words = name.Split(' ', 2);
        switch (words[0])
        {
            case "settings": ui.ShowSettingsUI(); break;
            case "close-settings": ui.HideSettingsUI(); break;
            case "info": ui.ShowInfoUI(); break;
            case "close-info": ui.HideInfoUI(); break;
            case "about": ui.ShowAboutUI(); break;
            case "close-about": ui.HideAboutUI(); break;
            case "achievements": ui.ShowAchievements(); break;
            case "close-achievements": ui.HideAchievements(); break;
            case "skins": ui.ShowSkins(); break;
            case "close-skins": ui.HideSkins(); break;
            case "buy": return Press(SkinButtons().First(b => b.buyButton));
            case "skin": return Press(SkinButtons()[int.Parse(words[1])]);
            case "sound": ui.ClickSoundButton(); break;
            case "music": ui.ClickMusicButton(); break;
            case "back-settings": ui.BackSettingsButton(); break;
            case "restart": Scenes.restart.restartScene(); break;
            case "language": Scenes.localization.SetLanguage(words[1]); break;
            default: return "unknown button: " + name;
        }
        return "";
    }

    static string Press(SkinButton button)
    {
        if (!button.GetComponent<Button>().interactable) return "button disabled\n";
        button.OnClick();
        return "";
    }

    static string Shown(GameObject screen, bool initially)
    {
        var triggers = screen.GetComponent<Animator>().triggers;
        return triggers.Contains("Show") || (initially && !triggers.Contains("Hide")) ? screen.name : null;
    }

    public static string Status()
    {
        if (SceneManager.activeSceneIndex == 0) return "scene 0: loading " + Scenes.progressText.text + "\n";
        UIController ui = UIController.instance;
        var player = CarsController.instance.player;
        var car = player.GetComponent<CarMove>();
        var skins = SkinsController.instance;
        var sound = SoundController.instance;
        var screens = new[]
        {
            Shown(ui.MainMenuUI, true), Shown(ui.Splash, true), Shown(ui.SettingsUI, false), Shown(ui.InfoUI, false),
            Shown(ui.AboutUI, false), Shown(ui.SkinsUI, false), ui.AchievementsUI.activeSelf ? "AchievementsUI" : null,
            Shown(ui.FingerUI, false), Shown(ui.CrashedUI, false), Shown(ui.EndSplashUI, false),
        }.Where(s => s != null);
        var s = new StringBuilder();
        s.AppendLine($"screen: {BackController.instance.actualState}; shown: {string.Join(", ", screens)}; time scale {Time.timeScale}; return button {(ui.returnButton.activeSelf ? "shown" : "hidden")}");
        s.AppendLine($"level {MoneyLevelController.instance.level}, coins {MoneyLevelController.instance.money}, freed {CarsController.instance.tookCars}, arrived {CarsController.instance.carsArrived}, season {ObjectsAndObsatcles.instance.actualSeason}, playing {TouchController.instance.isGame}");
        s.AppendLine(FormattableString.Invariant($"player z {player.transform.position.z:F1}, x {player.transform.position.x:F2}, moving {car.carMove}, steering {TouchController.instance.carSliderValue:F1}, crashed {car.crashed}"));
        s.AppendLine($"skins unlocked {string.Join(",", skins.skinsList.Select((k, i) => k.unlocked ? i.ToString() : null).Where(i => i != null))}, chosen {skins.actualSkin}");
        s.AppendLine($"texts: level \"{ui.LevelText.text}\", coins \"{ui.CoinsText.text}\"");
        s.AppendLine($"sound {(sound.soundEnabled ? "on" : "off")}, music {(sound.musicEnabled ? "on" : "off")} ({sound.GetComponent<AudioSource>().clip?.name}{(sound.GetComponent<AudioSource>().isPlaying ? " playing" : " stopped")}), engine {(sound.engineSound.isPlaying ? "playing" : "stopped")}");
        s.AppendLine($"labels: {string.Join(" | ", GUI.labels)} | {Scenes.versionText.text}");
        return s.ToString();
    }
}
