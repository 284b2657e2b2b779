/*
 * Keeps freed AI cars as a follow chain behind the player and counts their arrivals. Once all have
 * arrived, or two seconds pass with no new arrival, it runs the end-of-level sequence. That
 * sequence resets the counters, zooms the camera, shows the menu, advances the level, resumes the
 * player car, removes the bridge, changes the season and saves. GameObjectUtils provides the
 * distance sort used to rebuild the chain.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GameObjectUtils
{
    /// <summary>
    /// Returns a new list ordered nearest first and leaves the input list unchanged.
    /// </summary>
    public static List<GameObject> SortByDistance(this List<GameObject> objects, Vector3 mesureFrom)
    {          
         return objects.OrderBy(x=>Vector3.Distance(x.transform.position,mesureFrom)).ToList();
    }
 }
public class CarsController : MonoBehaviour {
    public static CarsController instance;
    public List<GameObject> AiCars = new List<GameObject>();
    public GameObject player;
    public GameObject playerFollow;


    public GameObject previousCar;

    public int tookCars;
    public int carsArrived;

    /// <summary>
    /// The new car follows the player, and the previous newest car is relinked to follow it. So the
    /// newest car sits right behind the player, and each older car trails the one added after it.
    /// </summary>
    public void AddCar(GameObject car) {
        car.GetComponent<NewCarAI>().carToFollow = player;
        if (previousCar) {
            previousCar.GetComponent<NewCarAI>().carToFollow = car;
        }
       
        AiCars.Add(car);
        previousCar = car;
    }

    public void CarArrived() {
        carsArrived ++;
        SoundController.instance.PlayResultCarSound();
        // Each arrival starts a two-second timer stamped with the count at that moment.
        StartCoroutine(CakajAuto(carsArrived));
        // Reaching tookCars ends the level at once. Clearing isGame here keeps the pending timers
        // from starting the sequence again.
        if(carsArrived == tookCars) {
            Debug.Log("Prišli všetky auta");
            TouchController.instance.canTouch = false;
            TouchController.instance.isGame = false;
            StartCoroutine(Oneskorenie());
        }
    }

    public void CheckCars() {
        // With no freed cars the level ends straight away.
        if(tookCars == 0) {
            Debug.Log("Prišli všetky auta");
            TouchController.instance.canTouch = false;
            TouchController.instance.isGame = false;
            StartCoroutine(Oneskorenie());
        }
    }

    public void CarExploded() {
        for(int i = 0; i < AiCars.Count; i++) {
            AiCars[i].GetComponent<NewCarAI>().ShowCrashEmoji();
        }
    }

    IEnumerator CakajAuto(int actualCars) {
        yield return new WaitForSeconds(2);
        // Ends the level only if no car arrived during the wait and play is still on. For example,
        // if 3 of 5 cars have arrived and nothing more comes in two seconds, the level ends.
        if (actualCars == carsArrived && TouchController.instance.isGame) {
            Debug.Log("Prišli všetky auta");
            TouchController.instance.canTouch = false;
            TouchController.instance.isGame = false;
            StartCoroutine(Oneskorenie());
        }
    }

    IEnumerator Oneskorenie() {
        SoundController.instance.PlayMenuMusic();
        UIController.instance.PauseButton.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        // The counters reset before CarContinue, so the next level starts from zero.
        ResetCarsArrived();
        CameraController.instance.Zoom();
        UIController.instance.ShowMainMenu();
        UIController.instance.ShowSplash();
        MoneyLevelController.instance.AddLevel();
        
        yield return new WaitForSeconds(0.2f);
        CarContinue();
        RoadSpawner.instance.DespawnBridge();
        ObjectsAndObsatcles.instance.ChangeSeason();      
        SaveController.instance.Save();
    }

    /// <summary>
    /// Shows the end splash after a crash, then lets the player car move and accepts touch input
    /// again.
    /// </summary>
    public void CarContinue() {
        if (player.GetComponent<CarMove>().crashed) {
            UIController.instance.ShowEndSplash();
        }
        player.GetComponent<CarMove>().carMove = true;
        TouchController.instance.canTouch = true;
    }

    public void ResetCarsArrived() {
        tookCars = 0;
        carsArrived = 0;
        AiCars.Clear();
    }

    /// <summary>
    /// Sorts by distance from the world origin and links each car to follow the next one in that
    /// order; the farthest car follows the player. This needs at least one car, since the last
    /// index is read unconditionally.
    /// </summary>
    public void SetAllCarsParent() {
        AiCars = AiCars.SortByDistance(Vector3.zero);
        for(int i = 0; i < AiCars.Count - 1; i++) {
            AiCars[i].GetComponent<NewCarAI>().carToFollow = AiCars[i + 1];
        }
        AiCars[AiCars.Count - 1].GetComponent<NewCarAI>().carToFollow = player;
    }

    private void Awake() {
        if (instance != null) {
            Debug.Log("instance CarsController used");
            return;
        }
        instance = this;
    }
}
