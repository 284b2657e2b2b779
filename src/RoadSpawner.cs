/*
 * Builds the road along z by pulling pieces from ObjectPooler at a moving cursor, ActualPosition.
 * Update keeps bridge pieces coming ahead of the player and deactivates children left behind.
 * MakeGameField lays out one level: a start piece, fourteen side roads and a finish piece, then
 * obstacles through ObstaclesController, then two bridges. SetColor tints the ground and particle
 * materials per season, so the season has to be chosen first. Bridge pieces are tracked in
 * bridgeList for DespawnBridge.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadSpawner : MonoBehaviour
{

    public static RoadSpawner instance;

    public GameObject player;
    public float distanceBetweenRoads = 4f; // vzdialenost medzi uzavrzkami
    /// <summary>
    /// Cursor in z; SpawnRoad advances it by two offsets per piece.
    /// </summary>
    public float ActualPosition = -4f; // aktualna pozicia kde sa sprawne cesty

    public float roadDespawn = 8f; // vzdialenost o ktorú musí byť cesta za hráčom kvôli jej vymazaniu
    public float roadSpawn = -8f; // vzdialenost v ktorej musí byť hráč pred poslednou cestou

    [Header("Sesons")]
    public Color snowColor;
    public Color greenColor;
    public Color desertColor;

    public Color greenMatColor;
    public Color desertMatColor;

    public Material groundMat;
    public Material groundParticles;

    [Header("Road Types")]
    [SerializeField]
    private RoadType bridge; // prvy model s mostom
    [SerializeField]
    private RoadType roadWithCar; // model kde sa tam nachadza cesta s autom
    [SerializeField]
    private RoadType onlyRoad; // model kde sa tam nachadza iba zakladna cesta
    [SerializeField]
    private RoadType finishRoad; // model kde sa tam nachadza koniec cesty
    [SerializeField]
    private RoadType bridgeStart; // model kde sa tam nachadza zaciatok cesty

    /// <summary>
    /// Pool tag and half the piece length: SpawnRoad centres a piece offset past the cursor and
    /// leaves the cursor offset past that.
    /// </summary>
    [System.Serializable]
    class RoadType {
        public string name;
        public int offset;
    }

    public List<GameObject> bridgeList;

    /// <summary>
    /// Count of plain roads left before the next car road. It starts at 0 on a new component, so
    /// the first generated side road has a car.
    /// </summary>
    private float randomCar;


    private  void Awake() {
        if (instance != null) {
            Debug.Log("instance RoadSpawner used");
            return;
        }
        instance = this;
    }

    void Start() {
        SpawnRoad(bridge);
    }


    void Update() {
        // Children more than roadDespawn behind the player in z are deactivated; those tagged
        // "CleanedRoad" also leave bridgeList.
        foreach (Transform child in transform) {
            if (child.gameObject.activeSelf && (player.transform.position.z - child.position.z) > roadDespawn) {
                if(child.tag == "CleanedRoad") {
                    bridgeList.Remove(child.gameObject);
                }
                child.gameObject.SetActive(false);
            }
        }

        // With roadSpawn -8, a bridge is added once the player is less than 8 units behind the
        // cursor: cursor 20 and player at 13 give -7 > -8. At most one piece is added per frame.
        if (((player.transform.position.z) - ActualPosition) > roadSpawn) {
            SpawnRoad(bridge);
        }

    }

    void SetColor() {
        // Snow uses one colour for both materials, while green and desert use separate particle
        // colours. An unlisted season leaves both materials unchanged.
        switch (ObjectsAndObsatcles.instance.actualSeason) {
            case ObjectsAndObsatcles.Seasons.snow:
                groundMat.color = snowColor;
                groundParticles.color = snowColor;
                break;

            case ObjectsAndObsatcles.Seasons.green:
                groundMat.color = greenColor;
                groundParticles.color = greenMatColor;
                break;

            case ObjectsAndObsatcles.Seasons.desert:
                groundMat.color = desertColor;
                groundParticles.color = desertMatColor;
                break;

            default:
                break;
        }
    }

    public void DespawnBridge() {
        // Acts only when exactly two bridges are tracked. It deactivates the one farther ahead in
        // z and moves the cursor back one full bridge length, two offsets, matching the two
        // advances in SpawnRoad.
        if (bridgeList.Count == 2) {
            if(bridgeList[0].transform.position.z > bridgeList[1].transform.position.z) {
                bridgeList[0].SetActive(false);
                bridgeList.Remove(bridgeList[0]);
            }
            else {
                bridgeList[1].SetActive(false);
                bridgeList.Remove(bridgeList[1]);
            }
            ActualPosition -= bridge.offset;
            ActualPosition -= bridge.offset;
        }
    }

    GameObject SpawnRoad(RoadType road) {
        // The first advance centres the piece: with cursor -4 and offset 4 the piece lands at z 0
        // and the cursor ends at 4.
        ActualPosition += road.offset;
        GameObject spawnedRoad = ObjectPooler.instance.SpawnFromPool(road.name, new Vector3(0, 0, ActualPosition), Quaternion.identity);
        // Returns null when the pool is empty, with ActualPosition back where it was.
        if(spawnedRoad == null) {
            Debug.Log("No pooled road " + road.name);
            ActualPosition -= road.offset;
            return null;
        }
        ActualPosition += road.offset;
        // Parenting makes Update's despawn loop see this piece.
        spawnedRoad.transform.parent = transform;
        if (road == bridge) {
            bridgeList.Add(spawnedRoad);
        }
        return spawnedRoad;
    }

    public void MakeGameField() {

        // The season is chosen before SetColor and before any piece reads it in SetSeasonRoad or
        // SetRoad.
        ObjectsAndObsatcles.instance.SetActualSeason();
        SetColor();

        // Clearing roads makes SetObstacles see only this level's side roads.
        ObstaclesController.instance.roads.Clear();
        CameraController.instance.Unzoom();
        CarsController.instance.player.GetComponent<CarMove>().carMove = true;
        CarsController.instance.player.GetComponent<CarMove>().setStraight = false;


        // The ?. skips Init when the pool has no piece left.
        SpawnRoad(bridgeStart)?.GetComponent<FinishRoad>().Init();

        for (int i = 0; i < 14; i++) {
            SpawnSnowedRoad();
        }

        SpawnRoad(finishRoad)?.GetComponent<FinishRoad>().Init();

        // Runs after the side roads are added, since it reads the last entry of roads.
        ObstaclesController.instance.SetObstacles();
        SpawnRoad(bridge);
        SpawnRoad(bridge);


    }

    void SpawnSnowedRoad() {
        bool spawnSnow = true;
        // After a car road, randomCar becomes 0 or 1, so the next car road comes straight away or
        // after one plain road.
        if (randomCar <= 0) {
            GameObject spawnedRoad = SpawnRoad(roadWithCar);
            // A failed spawn adds nothing to roads, so a level can hold fewer than 14 obstacle
            // pieces.
            if (spawnedRoad == null) return;
            spawnedRoad.GetComponent<SideRoadWithCar>().SetRoad(spawnSnow);
            ObstaclesController.instance.roads.Add(spawnedRoad);
            randomCar = Random.Range(0, 2);
        } else {
            GameObject spawnedRoad = SpawnRoad(onlyRoad);
            if (spawnedRoad == null) return;
            spawnedRoad.GetComponent<SideRoad>().SetRoad(spawnSnow);
            ObstaclesController.instance.roads.Add(spawnedRoad);
            // spawnSnow is always true here, so the countdown runs on every plain road.
            if (spawnSnow) {
                randomCar--;
            }
        }
    }







}
