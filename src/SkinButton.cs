/*
 * Drives one button in the skin menu. InitButton and Reinit set sprite, colour, price badge and
 * interactability from the referenced skin and the buy and unlocked flags. OnClick either buys a
 * random car for 20 coins or selects the skin. Change copies state in from another button or from
 * explicit values without refreshing the visuals.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinButton : MonoBehaviour
{

    /// <summary>
    /// Compared with SkinsController.instance.settedSkin and passed to SetSkin.
    /// </summary>
    public GameObject reference;
    public GameObject buyGo;
    public bool buyButton;
    public bool unlocked;

    public Color grey;

    public Color normal;




    /// <summary>
    /// Neither overload touches interactable or colour; Reinit applies them afterwards.
    /// </summary>
    public void Change(SkinButton skinScript) {
        reference = skinScript.reference;
        buyGo = skinScript.buyGo;
        buyButton = skinScript.buyButton;
        unlocked = skinScript.unlocked;
    }

    public void Change(GameObject _reference, GameObject _buyGo, bool _buyButton, bool _unlocked, Sprite icon) {
        reference = _reference;
        buyGo = _buyGo;
        buyButton = _buyButton;
        unlocked = _unlocked;
        GetComponent<Image>().sprite = icon;

    }

    public void InitButton(GameObject refer, bool buy, bool unlock, Sprite sprite) { //inicializacia vnutroneho scriptu
        reference = refer;
        buyButton = buy;
        unlocked = unlock;

        // This first pass picks sprite and colour; the later checks override interactable.
        if (unlocked || buyButton) { 

            GetComponent<Button>().interactable = true;
            GetComponent<Image>().sprite = sprite;
            GetComponent<Image>().color = grey;

        } else if (!unlocked && !buyButton) {
            GetComponent<Button>().interactable = false; 
            GetComponent<Image>().sprite = SkinsController.instance.lockedSprite;
            GetComponent<Image>().color = grey;
        }


        if (buyButton) { // ak jetento skin tak zobrazi na ňom cenu
            buyGo.SetActive(true);
            GetComponent<Image>().color = normal;
        } else {
            buyGo.SetActive(false);
        }



        // && binds before ||, so buy buttons are always enabled here and unlocked skins only when
        // they are not the current one. The current skin and locked skins end up disabled in the
        // normal colour.
        if ((reference != SkinsController.instance.settedSkin) && unlocked || buyButton) { // ak je unlocknuty alebo na kupenie a nie je setnuty tak nastav ze je na jeho button mozné kliknuť
            GetComponent<Button>().interactable = true;
        } else {
            GetComponent<Button>().interactable = false;
            GetComponent<Image>().color = normal;
        }

        // Once every car is owned, the buy button is greyed and disabled regardless of the steps
        // above.
        if (buyButton && SkinsController.instance.HaveAllCars()) { // ak to je buybutton
            GetComponent<Image>().color = grey;
            GetComponent<Button>().interactable = false;
        }
    }


    /// <summary>
    /// Unlike InitButton, an unlocked button keeps its current sprite; only locked ones are set to
    /// lockedSprite.
    /// </summary>
    public void Reinit() { // znova nastavi button podla informacii uloženych v tomto scripte
        if (unlocked || buyButton) {
            GetComponent<Button>().interactable = true;
            GetComponent<Image>().color = grey;
        } else if (!unlocked && !buyButton) {
            GetComponent<Image>().color = normal;
            GetComponent<Button>().interactable = false;
            GetComponent<Image>().sprite = SkinsController.instance.lockedSprite;
        }

        if (buyButton) {
            buyGo.SetActive(true);
            GetComponent<Image>().color = normal;
        } else {
            buyGo.SetActive(false);
        }



        if ((reference != SkinsController.instance.settedSkin) && unlocked || buyButton) {
            GetComponent<Button>().interactable = true;
        } else {
            GetComponent<Button>().interactable = false;
            GetComponent<Image>().color = normal;
        }

        if (buyButton && SkinsController.instance.HaveAllCars()) {
            GetComponent<Image>().color = grey;
            GetComponent<Button>().interactable = false;
        }
    }

    public void OnClick() { // ak je button stlačený chováme sa inak podla toho ci je unlocknuty, zamknuty alebo ci je na zakupenie

        if (buyButton) {
            // With 25 coins the purchase runs and leaves 5; with 19, LowMoney is shown instead.
            if (MoneyLevelController.instance.money >= 20) {
                SoundController.instance.PlayBuySound();
                SkinsController.instance.BuyRandomCar();

                MoneyLevelController.instance.SubstractMoney(20);

            } else {
                UIController.instance.LowMoney();
            }
        } else {
            // Locked buttons that are not buy buttons do nothing when clicked.
            if(unlocked) {
                SkinsController.instance.SetSkin(reference);
            }
        }
    }
}
