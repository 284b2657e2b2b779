/*
 * Stores money, level, unlocked skins and the chosen skin in PlayerPrefs, and restores them on
 * Start before refreshing the UI, the skin buttons and the season. Load reads other controllers'
 * static instances, so those must be set by the time Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveController : MonoBehaviour
{
    public static SaveController instance;

    private void Awake() {
        if (instance != null) {
            Debug.Log("instance CarsController used");
            return;
        }
        instance = this;
    }
    // Start is called before the first frame update
    public void Start()
    {
        Load();
    }

    public void Save() { // funkcia na ulozenie ziskanych informacii z hry
        PlayerPrefs.SetInt("Coins", MoneyLevelController.instance.money);
        PlayerPrefs.SetInt("Level", MoneyLevelController.instance.level);

        // There is one key per skin index, so the order of skinsList decides which saved flag
        // belongs to which skin.
        for (int i = 0; i < SkinsController.instance.skinsList.Count; i++) {
            PlayerPrefs.SetInt("Skin" + i, SkinsController.instance.skinsList[i].unlocked ? 1 : 0);
        }
        PlayerPrefs.SetInt("MySkin", SkinsController.instance.actualSkin);

    }

    public void Load() {
        // Only the Coins key is checked; any other key that is missing reads as GetInt's default
        // of 0.
        if (!PlayerPrefs.HasKey("Coins")) { // ak nejake ulozene data nemaju tak nasledujuci kod ignoruj
            return;
        }
        MoneyLevelController.instance.money = PlayerPrefs.GetInt("Coins");
        MoneyLevelController.instance.level = PlayerPrefs.GetInt("Level");

        for (int i = 0; i < SkinsController.instance.skinsList.Count; i++) {
            // A missing skin key reads as 0, so that skin loads locked.
            SkinsController.instance.skinsList[i].unlocked = PlayerPrefs.GetInt("Skin" + i, 0) > 0 ? true : false;
        }
        SkinsController.instance.actualSkin = PlayerPrefs.GetInt("MySkin");
        SkinsController.instance.SetSkin(SkinsController.instance.actualSkin);

        LoadUI();


    }

    public void LoadUI() { // metoda na nastavenie uz ulozenych informacii do hry
        UIController.instance.CoinAddAnim();
        UIController.instance.UpdateLevelText(PlayerPrefs.GetInt("Level"));

        SkinsController.instance.ReinitSkins();
        ObjectsAndObsatcles.instance.ChangeSeason();
    }


}
