/*
 * Places obstacles on the road pieces that RoadSpawner.MakeGameField collects in roads.
 * SetObstacles walks the list, moves this object onto each piece and hands the piece to one of
 * four spawner scripts, chosen by a weighted random draw. In the editor, OnValidate keeps the
 * three weights summing to 1 and remembers the last values so it can tell which field was edited.
 * The static instance lets the road spawner reach the list and start placement.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstaclesController : MonoBehaviour
{


    public static ObstaclesController instance;

    /// <summary>
    /// Road pieces in spawn order. SetObstacles reads the last entry, so the list must hold at
    /// least one piece before it runs.
    /// </summary>
    public List<GameObject> roads; // lista z cest



    public TruckObstacles truckObsScript; // reference k danemu scriptu
    public DroppingObstacles droppingObsScript; // reference k danemu scriptu
    public CarsAndSmallObstacles carsObsScript; // reference k danemu scriptu
    public MovableObstacle movableObsScript; // reference k danemu scriptu

    public int random = 3;

    [Range(0, 1)]
    public float truckSpawnRate = 0.6f;


    [Range(0, 1)]
    public float droppingSpawnRate = 0.2f;


    [Range(0, 1)]
    public float carsAndSmallSpawnRate = 0.2f;

    /// <summary>
    /// Values from the previous OnValidate run; comparing against them tells which rate the user
    /// just changed.
    /// </summary>
    private float oldTruckSpawnRate, oldDroppingSpawnRate, oldCarsAndSmallSpawnRate;

    private  void Awake() {
        // The first ObstaclesController to wake becomes instance; any later one only logs and
        // leaves it unchanged.
        if (instance != null) {
            Debug.Log("instance ObstaclesController used");
            return;
        }
        instance = this;
    }





    /// <summary>
    /// Editor hook that keeps the three rates summing to 1: the field just edited keeps its value
    /// and the other two share the remainder in their old ratio. Example: truck moved to 0.5 with
    /// dropping 0.2 and cars 0.2 gives remainder 0.5, ratio 1, cars 0.25, dropping 0.25.
    /// </summary>
    void OnValidate() {
        if (truckSpawnRate != oldTruckSpawnRate) {
            float remainder = 1 - truckSpawnRate;
            float ratio = droppingSpawnRate / carsAndSmallSpawnRate;
            carsAndSmallSpawnRate = remainder / (1 + ratio);
            droppingSpawnRate = remainder - carsAndSmallSpawnRate;
        } else if (droppingSpawnRate != oldDroppingSpawnRate) {
            float remainder = 1 - droppingSpawnRate;
            float ratio = truckSpawnRate / carsAndSmallSpawnRate;
            carsAndSmallSpawnRate = remainder / (1 + ratio);
            truckSpawnRate = remainder - carsAndSmallSpawnRate;
        } else if (carsAndSmallSpawnRate != oldCarsAndSmallSpawnRate) {
            float remainder = 1 - carsAndSmallSpawnRate;
            float ratio = droppingSpawnRate / truckSpawnRate;
            truckSpawnRate = remainder / (1 + ratio);
            droppingSpawnRate = remainder - truckSpawnRate;
        }

        // Clamping to [0.0001, 0.9999] keeps every rate nonzero, so the ratio divisions above stay
        // finite on the next edit.
        if (truckSpawnRate < 0.0001f) {
            truckSpawnRate = 0.0001f;
        }

        if (droppingSpawnRate < 0.0001f) {
            droppingSpawnRate = 0.0001f;
        }

        if (carsAndSmallSpawnRate < 0.0001f) {
            carsAndSmallSpawnRate = 0.0001f;
        }

        if (truckSpawnRate > 0.9999f) {
            truckSpawnRate = 0.9999f;
        }

        if (droppingSpawnRate > 0.9999f) {
            droppingSpawnRate = 0.9999f;
        }

        if (carsAndSmallSpawnRate > 0.9999f) {
            carsAndSmallSpawnRate = 0.9999f;
        }

        // Storing the clamped values means the next call sees only the user's new edit as a
        // change.
        oldTruckSpawnRate = truckSpawnRate;
        oldDroppingSpawnRate = droppingSpawnRate;
        oldCarsAndSmallSpawnRate = carsAndSmallSpawnRate;
    }


    public void SetObstacles() {
        // Every piece except the last gets an obstacle here; the last piece is handled after the
        // loop.
        for (int i = 0; i < roads.Count - 1; i++) {
            // 87% of pieces get a weighted obstacle and the remaining 13% get a movable one.
            if (Random.value < 0.87f) {
                transform.position = roads[i].transform.position;
                // Cumulative draw: with truck 0.6 and dropping 0.2, a value of 0.7 picks dropping
                // and 0.85 picks cars and small obstacles.
                float random = Random.value;
                if (random < truckSpawnRate) {
                    truckObsScript.SetTruckObstacles(roads[i]);
                } else if (random < (truckSpawnRate + droppingSpawnRate)) {
                    // Pieces with a side-road car never take dropping obstacles. Stepping i back
                    // redraws for the same piece, so such a piece ends with a truck or cars
                    // obstacle.
                    if (roads[i].GetComponent<SideRoadWithCar>()) {
                        i--;
                        continue;
                    }
                    droppingObsScript.SetDroppingObstacles(roads[i]);
                } else {
                    carsObsScript.SetCarsAndSmallObstacles(roads[i]);
                }
            } else {
                // Movable obstacles are likewise refused on pieces with a side-road car, and the
                // piece is redrawn.
                if (roads[i].GetComponent<SideRoadWithCar>()) {
                    i--;
                    continue;
                }
                // SpawnMovable is passed no road; only this object's position is set to the piece
                // beforehand.
                transform.position = roads[i].transform.position;
                movableObsScript.SpawnMovable();

            }
        }


        // A plain side road at the end gets a gate in desert and a movable obstacle otherwise; any
        // other final piece gets cars and small obstacles.
        if (roads[roads.Count - 1].GetComponent<SideRoad>()) {
            if (ObjectsAndObsatcles.instance.actualSeason == ObjectsAndObsatcles.Seasons.desert) {
                string house = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.Trees);
                // The gate is placed 24 units ahead of the last piece along z and registered with
                // PoolerHarvest before Init; an empty pool only writes a log.
                GameObject gate = ObjectPooler.instance.SpawnFromPool(ObjectsAndObsatcles.instance.GetRandomString(ObjectsAndObsatcles.instance.gate), roads[roads.Count - 1].transform.position + Vector3.forward * 24f, Quaternion.identity);
                if (gate) {
                    PoolerHarvest.instance.AddToHarvest(gate);
                    gate.GetComponent<GateObst>().Init();
                } else {
                    Debug.Log("Došli gate");
                }
                // Returning here skips the movable obstacle, so a desert final side road gets only
                // the gate.
                return;
            }

            transform.position = roads[roads.Count - 1].transform.position;
            movableObsScript.SpawnMovable();
        } else {
            transform.position = roads[roads.Count - 1].transform.position;
            carsObsScript.SetCarsAndSmallObstacles(roads[roads.Count - 1]);
        }



    }
}
