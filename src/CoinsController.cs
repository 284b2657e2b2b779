/*
 * Moves pooled coin objects from a world point to a fixed target and pays one unit of money per
 * arriving coin. SetCoinPos activates the first inactive coin in coins at the screen position of a
 * world object. Each FixedUpdate, UpdatePos pulls every active coin toward targetPos. When a coin
 * comes within 10 units it is credited through MoneyLevelController and deactivated, which returns
 * it to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static CarsController;

public class CoinsController : MonoBehaviour
{
    public static CoinsController instance;

    public List<GameObject> coins;
    public Transform targetPos;

    /// <summary>
    /// If an instance already exists, this copy only logs and returns, so the first one stays as
    /// instance.
    /// </summary>
    private void Awake()
    {
        if (instance != null)
        {
            Debug.Log("instance MoneyLevelController used");
            return;
        }
        instance = this;
    }
    private void FixedUpdate()
    {
        UpdatePos();
    }

    public void SetCoinPos(GameObject startGo)
    {
        for (int i = 0; i < coins.Count; i++)
        {
            if (!coins[i].activeSelf)
            {
                // WorldToScreenPoint gives pixel coordinates, so the coin is placed in screen
                // space, the same space targetPos is compared in.
                Vector3 pos = Camera.main.WorldToScreenPoint(startGo.transform.position);
                coins[i].transform.position = pos;
                coins[i].SetActive(true);
                // Only one coin is launched per call; if every coin is already active, the call
                // does nothing.
                return;
            }
        }
    }

    public void UpdatePos()
    {
        for (int i = 0; i < coins.Count; i++)
        {
            if (coins[i].activeSelf)
            {
                // The Lerp below never lands exactly on the target, so arrival is tested against
                // this 10-unit tolerance.
                if (Vector3.Distance(coins[i].transform.position, targetPos.position) < 10f)
                {
                    MoneyLevelController.instance.AddMoney(1);
                    coins[i].SetActive(false);
                }
                // With deltaTime 0.02 the factor is 0.07, so each step covers 7% of the remaining
                // distance.
                coins[i].transform.position = Vector3.Lerp(coins[i].transform.position, targetPos.position, 3.5f * Time.deltaTime);
            }
        }
    }
}
