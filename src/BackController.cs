/*
 * Maps the Escape key, which Unity also reports for the Android back button, to the action for the
 * current screen state. It also reopens the settings screen when the app loses focus during play.
 * actualState is a public field that this class only reads, and every action goes through
 * UIController.instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackController : MonoBehaviour {

    public static BackController instance;

    

    /// <summary>
    /// Menu quits the application, and Game opens settings as a pause. Each other listed state
    /// closes its own screen, and any other value does nothing.
    /// </summary>
    public void SetBackKey() {
        switch (actualState) {
            case State.Menu:
                Application.Quit();
                break;
            case State.Settings:
                UIController.instance.HideSettingsUI();
                break;
            case State.About:
                UIController.instance.HideAboutUI();
                break;
            case State.Info:
                UIController.instance.HideInfoUI();
                break;
            case State.Game:
                UIController.instance.ShowSettingsUI();
                break;
            case State.SettingsPaused:
                UIController.instance.HideSettingsUI();
                break;
            case State.Skins:
                UIController.instance.HideSkins();
                break;

            default:
                break;
        }
    }

    
    /// <summary>
    /// The first instance becomes the shared one. A later one only logs and leaves instance
    /// pointing at the first.
    /// </summary>
    private void Awake() {
        if (instance != null) {
            Debug.Log("One more BackController is used!");
            return;
        }
        instance = this;
    }

    private void Update() {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            SetBackKey();
        }
    }


    /// <summary>
    /// Unity passes false when focus is lost, so switching away mid-game opens the settings screen.
    /// </summary>
    private void OnApplicationFocus(bool pauseStatus) {
        if(actualState == State.Game && !pauseStatus) {
            UIController.instance.ShowSettingsUI();
        }
    }

    public enum State { Menu, Settings, SettingsPaused, About, Info, Game, Skins }
    public State actualState;
}
