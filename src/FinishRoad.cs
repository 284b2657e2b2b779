/*
 * Init shows the decoration for the current season and, in the desert, places a pooled gate. The
 * trigger then routes AI cars to one of two end pairs and celebrates the player's arrival. It also
 * parks the player at pointForCar when the End collider arrives and clears obstacles that reach
 * the finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinishRoad : MonoBehaviour
{
    public Transform[] firstEnd;
    public Transform[] secondEnd;

    public GameObject pointForCar;
    public GameObject pointForGate;

    private string particleName = "ParticleSnow";

    [Header("Seasons")]
    public GameObject winterGO;
    public GameObject greenGO;
    public GameObject desertGO;

    [Header("Fireworks")]
    public GameObject[] fireworks;

    public void SetSeasonRoad()
    {
        // All three are hidden first so only the matching one shows; a season outside these three
        // leaves none shown.
        winterGO.SetActive(false);
        greenGO.SetActive(false);
        desertGO.SetActive(false);

        switch (ObjectsAndObsatcles.instance.actualSeason)
        {
            case ObjectsAndObsatcles.Seasons.snow:
                winterGO.SetActive(true);
                break;
            case ObjectsAndObsatcles.Seasons.green:
                greenGO.SetActive(true);
                break;
            case ObjectsAndObsatcles.Seasons.desert:
                desertGO.SetActive(true);
                break;
        }
    }

    public void Init()
    {
        SetSeasonRoad();

        // A gate spawns only when a gate point is assigned and the season is desert; GateObst.Init
        // resets the pooled gate's leaves.
        if (pointForGate)
        {
            if (ObjectsAndObsatcles.instance.actualSeason == ObjectsAndObsatcles.Seasons.desert)
            {
                string nameToSpawn = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.Trees);


                GameObject gate = ObjectPooler.instance.SpawnFromPool(ObjectsAndObsatcles.instance.GetRandomString(ObjectsAndObsatcles.instance.gate), pointForGate.transform.position, Quaternion.identity);
                if (gate)
                {
                    PoolerHarvest.instance.AddToHarvest(gate);
                    gate.GetComponent<GateObst>().Init();
                }
                else
                {
                    Debug.Log("Došli gate");
                }
            }
        }
        
    }
    private void OnTriggerEnter(Collider other)
    {
        // Without pointForCar the trigger ignores everything.
        if (pointForCar == null) return;

        if (other.tag == "CarAI")
        {
            // The integer range gives 0 or 1, so firstEnd and secondEnd each need at least two
            // entries, and the same index picks a matched pair.
            int random = Random.Range(0,2);
            other.GetComponent<NewCarAI>().SetFinish(firstEnd[random].position, secondEnd[random].position);
            CarsController.instance.CarArrived();
        }

        if(other.tag == "Player")
        {
            StartCoroutine(StartFireworks());
            CarsController.instance.CheckCars();

            SoundController.instance.PlayWinSound();
        }

        // An End-tagged collider, not the Player tag, disables touch and hands the player's car
        // its stopping point.
        if (other.tag == "End")
        {
            TouchController.instance.canTouch = false;
            CarsController.instance.player.GetComponent<CarMove>().SetCarEnd(pointForCar);
        }

        if(other.tag == "Obstacle" || other.tag == "CarObst")
        {
            if (particleName != null)
            {
                GameObject particleObject = ObjectPooler.instance.SpawnFromPool(particleName, other.transform.position, Quaternion.identity);
                if (particleObject)
                {
                    particleObject.GetComponent<ParticleSystem>().Clear();
                    particleObject.GetComponent<ParticleSystem>().Play();
                }
            }

            // Obstacles reaching the finish are hidden after a particle burst at their spot rather
            // than destroyed.
            other.gameObject.SetActive(false);
        }
    }

    IEnumerator StartFireworks()
    {
        // Fires each firework 0.3 s apart with a crash sound, e.g. four fireworks start at 0, 0.3,
        // 0.6 and 0.9 s.
        for (int i = 0; i < fireworks.Length; i++)
        {
            fireworks[i].GetComponent<ParticleSystem>().Clear();
            fireworks[i].GetComponent<ParticleSystem>().Play();
            SoundController.instance.PlayCrashSound();
            yield return new WaitForSeconds(0.3f);
        }
    }

    IEnumerator StopCar()
    {
        yield return new WaitForSeconds(0.5f);
        CarsController.instance.player.GetComponent<CarMove>().carMove = false;
        TouchController.instance.carSliderValue = 0;
    }
}
