/*
 * Dresses one side road piece. SetSeasonRoad shows the variant for the current season, and SetRoad
 * also toggles snow and scatters houses, trees, a garden and a lamp from ObjectPooler, registering
 * each with PoolerHarvest. The house flags chosen in SetTrees cap how many tree points the
 * opposite side uses. Init only applies the season.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SideRoad : MonoBehaviour
{

    public GameObject RoadDespawnerParent;
    public GameObject snowOnRoad;

    /// <summary>
    /// Set by SetTrees; a house on one side caps tree points on the other side at six.
    /// </summary>
    public bool spawnedHouseLeft;
    public bool spawnedHouseRight;

    public Transform[] pointsForTreesL;
    public Transform[] pointsForTreesR;

    public Transform[] firstEnd;
    public Transform[] secondEnd;

    public GameObject pointForCar;

    [Header("Seasons")]
    public GameObject winterGO;
    public GameObject greenGO;
    public GameObject desertGO;

    public void SetSeasonRoad() {
        // All three are turned off first, so only one variant shows; an unknown season shows none.
        winterGO.SetActive(false);
        greenGO.SetActive(false);
        desertGO.SetActive(false);
        switch (ObjectsAndObsatcles.instance.actualSeason) {
            case ObjectsAndObsatcles.Seasons.snow:
                winterGO.SetActive(true);
                break;

            case ObjectsAndObsatcles.Seasons.green:
                greenGO.SetActive(true);
                break;

            case ObjectsAndObsatcles.Seasons.desert:
                desertGO.SetActive(true);
                break;

            default:
                break;
        }
    }

    public void Init() {
        SetSeasonRoad();
    }

    public void SetRoad(bool SpawnSnow) {

        SetSeasonRoad();

        snowOnRoad.SetActive(SpawnSnow);

        SetTrees();
    }

    public void SetTrees() {



        spawnedHouseLeft = false;
        spawnedHouseRight = false;


        float random = Random.value;
        // Forcing 0 in desert makes the 40% test always pass, so desert pieces always get both
        // houses.
        if (ObjectsAndObsatcles.instance.actualSeason == ObjectsAndObsatcles.Seasons.desert) {
            random = 0f;
        }

        if (random < 0.4f) {
            spawnedHouseLeft = true;
            string house = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.HousesL);
            GameObject houseObject = ObjectPooler.instance.SpawnFromPool(house, transform.position, Quaternion.identity);
            houseObject.transform.rotation = Quaternion.Euler(0, 180, 0);
            PoolerHarvest.instance.AddToHarvest(houseObject);
        }

        random = Random.value;
        if (ObjectsAndObsatcles.instance.actualSeason == ObjectsAndObsatcles.Seasons.desert) {
            random = 0f;
        }

        if (random < 0.4f) {
            spawnedHouseRight = true;
            string house = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.HousesR);
            GameObject houseObject = ObjectPooler.instance.SpawnFromPool(house, transform.position, Quaternion.identity);
            houseObject.transform.rotation = Quaternion.Euler(0, 180, 0);
            PoolerHarvest.instance.AddToHarvest(houseObject);
        }





        for (int i = 0; i < pointsForTreesL.Length; i++) {
            // A right-hand house limits left trees to indices 0 to 5.
            if(spawnedHouseRight && i > 5) {
                break;
            }
            int treeSpawnSettings = 3;
            // The first third of points (integer division) gets a 1 in 7 chance and the rest 3 in
            // 7. With 9 points, indices 0 to 2 use 1/7 and 3 to 8 use 3/7.
            if(pointsForTreesL.Length / 3 > i) {
                treeSpawnSettings = 1;
            }

            if (Random.Range(0, 7) < treeSpawnSettings) {
                string tree = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.Trees);
                GameObject treeObject = ObjectPooler.instance.SpawnFromPool(tree, pointsForTreesL[i].position, Quaternion.identity);
                if (treeObject) {
                    PoolerHarvest.instance.AddToHarvest(treeObject);
                } else {
                    Debug.Log("Došli stromy");
                }

            }
        }


        // In green season, with no left house, 40% of pieces get a garden.
        if(ObjectsAndObsatcles.instance.actualSeason == ObjectsAndObsatcles.Seasons.green && (Random.value > 0.6f)  && !spawnedHouseLeft) {
            GameObject zahradka = ObjectPooler.instance.SpawnFromPool("zahradka", transform.position, Quaternion.identity);
            if (zahradka) {
                PoolerHarvest.instance.AddToHarvest(zahradka);
                zahradka.transform.rotation = Quaternion.Euler(0, 180, 0);
                // Returning after a garden skips the right-hand trees and the lamp; an empty
                // garden pool falls through to them.
                return;
            } else {
                Debug.Log("Došli zahradky");
            }
        }

        // Same rule as the left side, capped by a left-hand house.
        for (int i = 0; i < pointsForTreesR.Length; i++) {
            if (spawnedHouseLeft && i > 5) {
                break;
            }
            int treeSpawnSettings = 3;
            if (pointsForTreesR.Length / 3 > i) {
                treeSpawnSettings = 1;
            }

            if (Random.Range(0, 7) < treeSpawnSettings) {
                string tree = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.Trees);
                GameObject treeObject = ObjectPooler.instance.SpawnFromPool(tree, pointsForTreesR[i].position, Quaternion.identity);
                if (treeObject) {
                    PoolerHarvest.instance.AddToHarvest(treeObject);
                } else {
                    Debug.Log("Došli stromy");
                }

            }
        }

        // 80% of pieces get a lamp at the piece position.
        if(Random.value > 0.2f) {
            GameObject lamp = ObjectPooler.instance.SpawnFromPool("lamp", transform.position, Quaternion.identity);
            if (lamp) {
                PoolerHarvest.instance.AddToHarvest(lamp);
            } else {
                Debug.Log("Došli lampy");
            }
        }
    }


    


}
