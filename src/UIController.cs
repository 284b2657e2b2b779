/*
 * Drives the game's UI panels and keeps BackController.actualState matching what is on screen.
 * Most panels are shown and hidden through Animator "Show" and "Hide" triggers. Opening settings
 * during gameplay pauses time through Time.timeScale, and closing settings either returns to the
 * menu or resumes the game. It also updates the coin and level texts. It runs the crash sequence:
 * explosion sound, then a 3-second wait, then a camera zoom and the end splash. Its sound and
 * music buttons toggle SoundController and dim themselves when off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SkinsController;

public class UIController : MonoBehaviour
{
    public static UIController instance;

    [Header("All UI")]
    public GameObject BasicUI;
    public GameObject PauseButton;
    public GameObject MainMenuUI;
    public GameObject Splash;
    public GameObject AchievementsUI;
    public GameObject SkinsUI;
    public GameObject CrashedUI;
    public GameObject SettingsUI;
    public GameObject FingerUI;
    public GameObject InfoUI;
    public GameObject AboutUI;
    public GameObject EndSplashUI;

    [Header("Basic UI")]
    public GameObject CoinUI;
    public TextMeshProUGUI LevelText;
    public TextMeshProUGUI CoinsText;

    [Header("Skins UI")]
    public GameObject parentForSpawnsSkins;

    [Header("Settings")]
    public GameObject soundButton;
    public GameObject musicButton;
    public GameObject returnButton;

    /// <summary>
    /// If an instance already exists, this copy only logs and returns.
    /// </summary>
    void Awake()
    {
        if(instance != null)
        {
            Debug.Log("instance CarsController used");
            return;
        }

        instance = this;
    }

    /// <summary>
    /// Show is set and Hide is reset, so a Hide trigger that has not been consumed cannot fire
    /// afterward. An object without an Animator only logs.
    /// </summary>
    private void ShowAnimation(GameObject anim)
    {
        if (!anim.GetComponent<Animator>())
        {
            Debug.Log("nema animatora!!!");
            return;
        }

        anim.GetComponent<Animator>().SetTrigger("Show");
        anim.GetComponent<Animator>().ResetTrigger("Hide");
    }

    private void HideAnimation(GameObject anim)
    {
        if (!anim.GetComponent<Animator>())
        {
            Debug.Log("nema animatora!!!");
            return;
        }

        anim.GetComponent<Animator>().ResetTrigger("Show");
        anim.GetComponent<Animator>().SetTrigger("Hide");
    }

    public void HideMainMenu()
    {
        HideAnimation(MainMenuUI);
    }

    /// <summary>
    /// Every return to the main menu passes through here, which resets the back-navigation state to
    /// Menu.
    /// </summary>
    public void ShowMainMenu()
    {
        BackController.instance.actualState = BackController.State.Menu;
        ShowAnimation(MainMenuUI);
    }
    public void HideSplash()
    {
        HideAnimation(Splash);
    }

    public void ShowSplash()
    {
        ShowAnimation(Splash);
    }

    /// <summary>
    /// Achievements are toggled with SetActive rather than through the Animator.
    /// </summary>
    public void HideAchievements()
    {
        AchievementsUI.SetActive(false);
        ShowMainMenu();
        ShowSplash();
    }
    public void ShowAchievements()
    {
        AchievementsUI.SetActive(true);
        HideMainMenu();
        HideSplash();
    }

    public void HideSkins()
    {
        BackController.instance.actualState = BackController.State.Menu;
        HideAnimation(SkinsUI);
        ShowMainMenu();
    }
    public void ShowSkins()
    {
        BackController.instance.actualState = BackController.State.Skins;
        ShowAnimation(SkinsUI);
        HideMainMenu();
    }

    public void UpdateCoinsText(int coins)
    {
        CoinsText.text = "" + coins;
    }
    public void UpdateLevelText(int level)
    {
        // Uses the LEVEL_X string from LocalizationManager, uppercased, followed by a space and
        // the level number.
        LevelText.text = LocalizationManager.i.GetText(LString.LEVEL_X).ToUpper() + " " + level;
    }
    /// <summary>
    /// Reads the current balance from MoneyLevelController instead of taking it as an argument.
    /// </summary>
    public void CoinAddAnim()
    {
        CoinUI.GetComponent<Animator>().SetTrigger("Show");
        CoinsText.text = "" + MoneyLevelController.instance.money;
    }


    public void LowMoney()
    {
        CoinUI.GetComponent<Animator>().SetTrigger("Red");
    }
    /// <summary>
    /// Clears a pending "Red" trigger so the warning does not play later.
    /// </summary>
    public void ResetLowMoney()
    {
        CoinUI.GetComponent<Animator>().ResetTrigger("Red");
    }

    public void ShowCrashed()
    {
        SoundController.instance.PlayExplodeSound();
        CrashedUI.GetComponent<Animator>().SetTrigger("Show");
        StartCoroutine(CrashShowWait());
    }

    /// <summary>
    /// From gameplay, time is frozen and the state becomes SettingsPaused; from anywhere else the
    /// state is Settings.
    /// </summary>
    public void ShowSettingsUI()
    {
        if(BackController.instance.actualState == BackController.State.Game)
        { 
            Time.timeScale = 0;
            BackController.instance.actualState = BackController.State.SettingsPaused;
        }
        else
        {
            BackController.instance.actualState = BackController.State.Settings;
        }
        HideMainMenu();
        ShowAnimation(SettingsUI);
        // The return button appears only when time is not at 1. Opened from gameplay, timeScale
        // has just become 0, so it shows. Opened from the menu at timeScale 1, it stays hidden.
        if (Time.timeScale == 1)
        {
            returnButton.SetActive(false);
        }
        else returnButton.SetActive(true);
    }

    public void HideSettingsUI()
    {
        // Only settings opened from the menu with time running lead back to the menu. Every other
        // case sets the Game state and resumes time.
        if(BackController.instance.actualState == BackController.State.Settings && Time.timeScale == 1)
        {
            BackController.instance.actualState = BackController.State.Menu;
            ShowMainMenu();
        }
        else
        {
            BackController.instance.actualState = BackController.State.Game;
            Time.timeScale = 1;
        }
        HideAnimation(SettingsUI);
    }

    public void ShowFinger()
    {
        FingerUI.GetComponent<Animator>().SetTrigger("Show");
        BackController.instance.actualState = BackController.State.Game;
    }

    public void ShowInfoUI()
    {
        HideAnimation(SettingsUI);
        ShowAnimation(InfoUI);
        BackController.instance.actualState = BackController.State.Info;
    }
    /// <summary>
    /// Sets the state to Settings even if settings were opened during gameplay. timeScale is still
    /// 0 then, so HideSettingsUI's else branch still resumes the game.
    /// </summary>
    public void HideInfoUI()
    {
        ShowAnimation(SettingsUI);
        HideAnimation(InfoUI);
        BackController.instance.actualState = BackController.State.Settings;
    }

    public void ShowAboutUI()
    {
        HideAnimation(SettingsUI);
        ShowAnimation(AboutUI);;
        BackController.instance.actualState = BackController.State.About;
    }
    public void HideAboutUI()
    {
        ShowAnimation(SettingsUI);
        HideAnimation(AboutUI);
        BackController.instance.actualState = BackController.State.Settings;
    }

    /// <summary>
    /// The delay uses scaled time. crashed is checked again after the wait, so the end splash
    /// appears only if the player is still crashed.
    /// </summary>
    IEnumerator CrashShowWait()
    {
        yield return new WaitForSeconds(3f);
        CameraController.instance.Zoom();
        if (CarsController.instance.player.GetComponent<CarMove>().crashed)
            ShowEndSplash();
    }

    public void ShowEndSplash()
    {
        EndSplashUI.GetComponent<Animator>().SetTrigger("Show");
        
    }

    /// <summary>
    /// Full alpha when music is on, and alpha 120 to dim the button when off.
    /// </summary>
    public void SetMusicButton()
    {
        if (SoundController.instance.musicEnabled)
            musicButton.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        else musicButton.GetComponent<Image>().color = new Color32(255, 255, 255, 120);
    }
    public void SetSoundButton()
    {
        if (SoundController.instance.soundEnabled)
            soundButton.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        else soundButton.GetComponent<Image>().color = new Color32(255, 255, 255, 120);
    }

    /// <summary>
    /// The setting is toggled first, so the button is repainted from the new state.
    /// </summary>
    public void ClickMusicButton()
    {
        SoundController.instance.SetMusic();
        SetMusicButton();
    }
    public void ClickSoundButton()
    {
        SoundController.instance.SetSound();
        SetSoundButton();
    }

    public void BackSettingsButton()
    {
        ShowEndSplash();
    }
}
