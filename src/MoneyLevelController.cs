/*
 * Keeps the player's coin and level counts as a first-wins singleton and refreshes UIController
 * after every change.
 */
using UnityEngine;

public class MoneyLevelController : MonoBehaviour
{
    public static MoneyLevelController instance;
    public int money;
    public int level;
    void Awake()
    {
        // A later instance logs and returns but stays alive, and instance keeps pointing at the
        // first one.
        if (instance != null)
        {
            Debug.Log("instance MoneyLevelController used");
            return;
        }
        instance = this;
    }
    void Start()
    {
        SetStartUI();
    }
    void SetStartUI()
    {
        UIController.instance.CoinAddAnim();
        UIController.instance.UpdateLevelText(level);
    }
    public void AddLevel()
    {
        level++;
        UIController.instance.UpdateLevelText(level);
    }
    public void AddMoney(int ammount)
    {
        money += ammount;
        UIController.instance.CoinAddAnim();
    }
    public void SubstractMoney(int ammount)
    {
        // Too small a balance leaves money unchanged, and the coin display is refreshed either
        // way.
        if (money >= ammount)
        {
            money -= ammount;
        }
        else
        {
            Debug.Log("?");
        }
        UIController.instance.CoinAddAnim();
    }
}
