/*
 * Builds the skin-selection buttons and handles unlocking and applying car skins. skinsList holds
 * each skin's icon, scene object and unlocked flag. InitSkins runs in Start, spawns one SkinButton
 * per skin plus a buy button, and then initializes the infinite scroll. Selection happens in two
 * steps. SetSkin(GameObject) records an unlocked skin in settedSkin and raises StartChangeSkin on
 * the player's CarMove. The parameterless SetSkin then switches the visible body and saves.
 * BuyRandomCar unlocks a random locked skin, scrolls to its button, refreshes that button and
 * selects the skin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static CarsController;

public class SkinsController : MonoBehaviour
{
    private List<GameObject> instancesList;
    public static SkinsController instance;

    [SerializeField]
    public List<SkinType> skinsList;

    public Sprite BuySkin;
    public Sprite lockedSprite;

    public GameObject ButtonPrefab;
    public int actualSkin;

    public ScrollRectEnsureVisible scrollRect;
    public GameObject settedSkin;

    /// <summary>
    /// If an instance already exists, this copy only logs and returns, so the first one stays as
    /// instance.
    /// </summary>
    private void Awake()
    {
        if (instance != null)
        {
            Debug.Log("instance RoadSpawner used");
            return;
        }

        instance = this;
    }

    void Start()
    {
        InitSkins();
    }

    /// <summary>
    /// skinsList must be non-empty, because its last entry is read first. With skins A, B, C the
    /// order is C, A, buy button, B. With a single skin, only that skin's button is made and no buy
    /// button is added.
    /// </summary>
    private void InitSkins()
    {
        instancesList = new List<GameObject>();

        var go = Instantiate(ButtonPrefab, UIController.instance.parentForSpawnsSkins.transform);
        instancesList.Add(go);
        go.GetComponent<SkinButton>().InitButton(skinsList[skinsList.Count - 1].reference, false, skinsList[skinsList.Count - 1].unlocked, skinsList[skinsList.Count - 1].skinIcon);

        for (int i = 0; i < skinsList.Count - 1; i++)
        {
            if(i == 1)
            {
                go = Instantiate(ButtonPrefab, UIController.instance.parentForSpawnsSkins.transform);
                instancesList.Add(go);
                go.GetComponent<SkinButton>().InitButton(null, true, false, BuySkin);
            }

            go = Instantiate(ButtonPrefab, UIController.instance.parentForSpawnsSkins.transform);
            instancesList.Add(go);
            go.GetComponent<SkinButton>().InitButton(skinsList[i].reference, false, skinsList[i].unlocked, skinsList[i].skinIcon);
        }

        UIController.instance.parentForSpawnsSkins.transform.parent.parent.GetComponent<UI_InfiniteScroll>().Init();
    }

    /// <summary>
    /// Snaps the scroll view to the first button whose reference matches. The buy button has a null
    /// reference, so it never matches a real skin.
    /// </summary>
    private void ChangeSkinUI(GameObject _reference)
    {
        for (int i = 0; i < instancesList.Count; i++)
        {
            if (_reference == instancesList[i].GetComponent<SkinButton>().reference)
            {
                scrollRect.SnapTo(instancesList[i].GetComponent<RectTransform>());
                return;
            }
        }
    }

    /// <summary>
    /// Returns quietly if InitSkins has not built the buttons yet.
    /// </summary>
    public void ReinitSkins()
    {
        if (instancesList == null)
            return;

        for (int i = 0; i < instancesList.Count; i++)
        {
            instancesList[i].GetComponent<SkinButton>().Reinit();
        }
    }

    [Serializable]
    public class SkinType
    {
        public Sprite skinIcon;
        public GameObject reference;
        public bool unlocked;
    }

    public void SetSkin(int skinNum)
    {
        SetSkin(skinsList[skinNum].reference);
    }

    /// <summary>
    /// Every entry is scanned. A match on a locked skin only logs and leaves setGo null. Because
    /// settedSkin is cleared first, a failed call also cancels any pending skin. actualSkin changes
    /// only on success.
    /// </summary>
    public void SetSkin(GameObject reference)
    {
        GameObject setGo = null;
        settedSkin = null;
        for (int i = 0; i < skinsList.Count; i++)
        {
            if (reference == skinsList[i].reference)
            {
                if (skinsList[i].unlocked)
                {
                    setGo = reference;
                    actualSkin = i;
                }
                else Debug.Log("Nie je odomknute?");
            }
        }

        if (setGo == null)
        {
            Debug.Log("?");
            return;
        }
        settedSkin = reference;
        // This only flags the change; the swap itself happens in the parameterless SetSkin, which
        // applies settedSkin.
        CarsController.instance.player.GetComponent<CarMove>().StartChangeSkin = true;
        ReinitSkins();
    }

    /// <summary>
    /// Does nothing if no skin is pending. It hides every skin object before showing the chosen
    /// one, so exactly that one stays active, then it persists the choice.
    /// </summary>
    public void SetSkin()
    {
        if (settedSkin == null)
            return;

        for (int i = 0; i < skinsList.Count; i++)
        {
            skinsList[i].reference.SetActive(false);
            if (skinsList[i].reference == settedSkin)
                actualSkin = i;
        }

        CarsController.instance.player.GetComponent<CarMove>().carBody = settedSkin;
        settedSkin.SetActive(true);
        SaveController.instance.Save();
    }

    /// <summary>
    /// An empty skinsList counts as having all cars, since 0 equals 0.
    /// </summary>
    public bool HaveAllCars()
    {
        int numcar = 0;
        for (int i = 0; i < skinsList.Count; i++)
        {
            if (skinsList[i].unlocked)
                numcar++;
        }

        if (numcar == skinsList.Count)
            return true;
        else return false;
    }

    public void BuyRandomCar()
    {
        // This guard keeps the loop below from spinning forever, because at least one locked skin
        // must exist when the loop runs.
        if (HaveAllCars())
            return;

        int rand;
        do
        {
            // The integer Range excludes its upper bound, so every index from 0 to Count-1 can be
            // picked.
            rand = UnityEngine.Random.Range(0, skinsList.Count);
        }
        while (skinsList[rand].unlocked);

        skinsList[rand].unlocked = true;

        Debug.Log("odomykam");

        // The skin is marked unlocked before SetSkin runs, so the unlocked check inside SetSkin
        // passes.
        ChangeSkinUI(skinsList[rand].reference);

        UnlockButton(skinsList[rand]);

        SetSkin(skinsList[rand].reference);
    }

    /// <summary>
    /// Re-initializes every button showing this skin with its new unlocked state, then refreshes
    /// all buttons.
    /// </summary>
    private void UnlockButton(SkinType skin)
    {
        for (int i = 0; i < instancesList.Count; i++)
        {
            if (skin.reference == instancesList[i].GetComponent<SkinButton>().reference)
            {
                instancesList[i].GetComponent<SkinButton>().InitButton(skin.reference, false, skin.unlocked, skin.skinIcon);
            }
        }

        ReinitSkins();
    }
}
