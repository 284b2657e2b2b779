/*
 * Sets up a side road piece with a parked car. SetRoad picks the car's side at random, shows that
 * side's road, pulls the car from ObjectPooler and holds it still. SpawnOthers and SetTrees then
 * add houses, a fence and trees around it. FreeCar later hands the held car to CarsController and
 * releases it. Season variants for both sides are switched together.
 */
using UnityEngine;

public class SideRoadWithCar : MonoBehaviour
{
    [Header("Main")]
    public GameObject MyCar;
    public GameObject snowOnRoad;
    /// <summary>
    /// True when the car stands on the right. SpawnOthers and SetTrees read it, so it must be set
    /// before they run.
    /// </summary>
    public bool right;
    public bool spawnHouse;
    public Transform fenceSpawn;

    [Header("Left")]
    public GameObject leftRoad; // Left road GO

    public Transform carSpawnPosLeft; // GO position to spawn at
    public GameObject BlockLeft;

    public Transform[] pointsForTreesLeft;

    [Header("Right")]
    public GameObject rightRoad; // Right road GO

    public Transform carSpawnPosRight; // GO position to spawn at
    public GameObject BlockRight;

    public Transform[] pointsForTreesRight;

    [Header("Seasons")]
    public GameObject LwinterGO;
    public GameObject LgreenGO;
    public GameObject LdesertGO;
    public GameObject RwinterGO;
    public GameObject RgreenGO;
    public GameObject RdesertGO;

    public void SetSeasonRoad() {
        // All six are turned off first, so only the current season's pair shows; an unknown season
        // shows none.
        LwinterGO.SetActive(false);
        LgreenGO.SetActive(false);
        LdesertGO.SetActive(false);
        RwinterGO.SetActive(false);
        RgreenGO.SetActive(false);
        RdesertGO.SetActive(false);
        switch (ObjectsAndObsatcles.instance.actualSeason) {
            case ObjectsAndObsatcles.Seasons.snow:
                LwinterGO.SetActive(true);
                RwinterGO.SetActive(true);
                break;

            case ObjectsAndObsatcles.Seasons.green:
                LgreenGO.SetActive(true);
                RgreenGO.SetActive(true);
                break;

            case ObjectsAndObsatcles.Seasons.desert:
                LdesertGO.SetActive(true);
                RdesertGO.SetActive(true);
                break;

            default:
                break;
        }
    }

    public void SetRoad(bool SpawnSnow) { // metoda ktorá nastavi cestu s autom

        SetSeasonRoad();

        right = false;
        if (Random.Range(0, 2) == 0) { // nájde na ktorej strane sa má spawnut auto
            right = true;
        }

        BlockLeft.SetActive(true); // zapne bloky
        BlockRight.SetActive(true);


        snowOnRoad.SetActive(SpawnSnow);




        GameObject car;
        if (!right) { // ak je spawn auta na lavej strane
            leftRoad.SetActive(true);
            rightRoad.SetActive(false);
            // The left car faces 110 degrees and the right car 250 degrees around y; both come
            // from the "CarPrefab1" pool.
            car = ObjectPooler.instance.SpawnFromPool("CarPrefab1", carSpawnPosLeft.position, Quaternion.identity);
            car.transform.rotation = Quaternion.Euler(0, 110, 0);
            car.GetComponent<NewCarAI>().Init();


        } else { // ak je spawn auta na pravej strane
            leftRoad.SetActive(false);
            rightRoad.SetActive(true);
            car = ObjectPooler.instance.SpawnFromPool("CarPrefab1", carSpawnPosRight.position, Quaternion.identity);
            car.transform.rotation = Quaternion.Euler(0, 250, 0);
            car.GetComponent<NewCarAI>().Init();
        }

        MyCar = car;
        // Setting stop and turning off gravity keep the car parked until FreeCar releases it.
        MyCar.GetComponent<NewCarAI>().stop = true;
        MyCar.GetComponent<Rigidbody>().useGravity = false;

        // Both steps run after right is set, since each picks sides from it.
        SpawnOthers();

        SetTrees();

    }

    void SpawnOthers() {
        string house;
        // This house goes on the side away from the car: a right car takes a left house.
        if (right) {
            house = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.HousesL);
        } else {
            house = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.HousesR);
        }
        GameObject houseObject = ObjectPooler.instance.SpawnFromPool(house, transform.position, Quaternion.identity);
        houseObject.transform.rotation = Quaternion.Euler(0, 180, 0);
        PoolerHarvest.instance.AddToHarvest(houseObject);

        string fence = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.Fences);
        GameObject fenceObject = ObjectPooler.instance.SpawnFromPool(fence, fenceSpawn.position, Quaternion.identity);
        if (fenceObject) {
            // For a left car the fence is turned 180 degrees and mirrored on z with scale -1. A
            // right car gets identity rotation and scale 1, which also resets a mirrored pooled
            // fence.
            if (!right) {
                fenceObject.transform.rotation = Quaternion.Euler(0, 180, 0);
                fenceObject.transform.localScale = new Vector3(1, 1, -1);
            } else {
                fenceObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                fenceObject.transform.localScale = new Vector3(1, 1, 1);
            }
            PoolerHarvest.instance.AddToHarvest(fenceObject);
        } else {
            Debug.Log("došli ploty");
        }

    }

    public void SetTrees() {



        spawnHouse = false;
        if (Random.value < 0.4f) {
            spawnHouse = true;
        }

        // Desert always gets this house; elsewhere 40% of pieces do.
        if (ObjectsAndObsatcles.instance.actualSeason == ObjectsAndObsatcles.Seasons.desert) {
            spawnHouse = true;
        }

        string house = null;
        // This house takes the car's own side, the opposite of the one from SpawnOthers.
        if (!right && spawnHouse) {
            house = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.HousesL);
        } else if(right && spawnHouse) {
            house = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.HousesR);
        }

        if(house != null) {
            GameObject houseObject = ObjectPooler.instance.SpawnFromPool(house, transform.position, Quaternion.identity);
            houseObject.transform.rotation = Quaternion.Euler(0, 180, 0);
            PoolerHarvest.instance.AddToHarvest(houseObject);
        }



        Transform[] points;
        // Trees go on the side away from the car.
        if (!right) {
            points = pointsForTreesRight;
        } else {
            points = pointsForTreesLeft;
        }


        for (int i = 0; i < points.Length; i++) {
            // When the house spawned, only points 0 to 5 are used.
            if (spawnHouse && i > 5) {
                break;
            }

            // The first third of points gets a 1 in 7 chance and the rest 2 in 7, sparser than on
            // plain side roads.
            int treeSpawnSettings = 2;
            if (points.Length / 3 > i) {
                treeSpawnSettings = 1;
            }

            if (Random.Range(0, 7) < treeSpawnSettings) {
                string tree = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.Trees);
                GameObject treeObject = ObjectPooler.instance.SpawnFromPool(tree, points[i].position, Quaternion.identity);
                if (treeObject) {
                    PoolerHarvest.instance.AddToHarvest(treeObject);
                } else {
                    Debug.Log("Došli stromy");
                }

            }
        }


    }



    public void FreeCar() {
        // Registers the held car with CarsController before unblocking it.
        CarsController.instance.AddCar(MyCar);
        MyCar.GetComponent<NewCarAI>().SetUnblock();
    }
}
