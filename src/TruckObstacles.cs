/*
 * Fills a road segment with pooled truck obstacles and small props. On a plain SideRoad, a bottom
 * and an upper truck each appear with even odds at one of the first two points of their row. On a
 * SideRoadWithCar, the bottom truck is always attempted on the side set by its right flag, while
 * the upper one keeps even odds. Every spawned truck goes to PoolerHarvest with a random yaw, and
 * small props are then scattered whatever the road type.
 */
using UnityEngine;

public class TruckObstacles : MonoBehaviour
{
    public Transform[] bottomTruckPos;
    public Transform[] upperTruckPos;
    public Transform[] middleSmallPos;

    public void SetTruckObstacles(GameObject road)
    {
        if (road.GetComponent<SideRoad>())
        {
            GameObject obj = null;
            GameObject obj2 = null;

            if (Random.Range(0, 2) == 0)
            {
                for (int tries = 0; obj == null && tries < ObjectPooler.spawnTries; tries++)
                {
                    string nameToSpawn = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.Trucks);
                    // Random.Range(0, 2) picks index 0 or 1, so each position array needs at least
                    // two entries.
                    obj = ObjectPooler.instance.SpawnFromPool(nameToSpawn, bottomTruckPos[Random.Range(0, 2)].position, Quaternion.identity);
                }
            }

            if (Random.Range(0, 2) == 0)
            {
                for (int tries = 0; obj2 == null && tries < ObjectPooler.spawnTries; tries++)
                {
                    string nameToSpawn = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.Trucks);
                    obj2 = ObjectPooler.instance.SpawnFromPool(nameToSpawn, upperTruckPos[Random.Range(0, 2)].position, Quaternion.identity);
                }
            }

            if (obj)
            {
                PoolerHarvest.instance.AddToHarvest(obj);
                // Integer Random.Range excludes 300, so the yaw falls between 240 and 299 degrees.
                obj.transform.rotation = Quaternion.Euler(0f, Random.Range(240, 300), 0f);
            }

            if (obj2)
            {
                PoolerHarvest.instance.AddToHarvest(obj2);
                obj2.transform.rotation = Quaternion.Euler(0f, Random.Range(240, 300), 0f);
            }
        }
        else if(road.GetComponent<SideRoadWithCar>())
        {
            SideRoadWithCar sideRoad = road.GetComponent<SideRoadWithCar>();

            int side = 0;
            // The bottom truck's lane follows the road's right flag, index 1 when set and 0
            // otherwise; unlike the plain road, it is always attempted.
            if(sideRoad.right == true)
            {
                side = 1;
            }

            GameObject obj = null;
            GameObject obj2 = null;

            // Retries with a fresh random name until the pool yields an object or
            // ObjectPooler.spawnTries runs out; a failure leaves obj null and skips the setup
            // below.
            for (int tries = 0; obj == null && tries < ObjectPooler.spawnTries; tries++)
            {
                string nameToSpawn = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.Trucks);
                obj = ObjectPooler.instance.SpawnFromPool(nameToSpawn, bottomTruckPos[side].position, Quaternion.identity);
            }

            if (Random.Range(0, 2) == 0)
            {
                for (int tries = 0; obj2 == null && tries < ObjectPooler.spawnTries; tries++)
                {
                    string nameToSpawn = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.Trucks);
                    obj2 = ObjectPooler.instance.SpawnFromPool(nameToSpawn, upperTruckPos[Random.Range(0, 2)].position, Quaternion.identity);
                }
            }

            if (obj)
            {
                PoolerHarvest.instance.AddToHarvest(obj);
                obj.transform.rotation = Quaternion.Euler(0f, Random.Range(240, 300), 0f);
            }

            if (obj2)
            {
                PoolerHarvest.instance.AddToHarvest(obj2);
                obj2.transform.rotation = Quaternion.Euler(0f, Random.Range(240, 300), 0f);
            }

        }

        // Runs even when the road has neither component.
        SetSmallObs();
    }

    private void SetSmallObs()
    {
        for (int i = 0; i < middleSmallPos.Length; i++)
        {
            // Each middle point gets a prop with 40 percent chance; of those, 35 percent are Small
            // and the rest Destroyable.
            if(Random.value > 0.6f)
            {
                GameObject obj = null;

                for (int tries = 0; obj == null && tries < ObjectPooler.spawnTries; tries++)
                {
                    string nameToSpawn = "";
                    if (Random.value > 0.65f)
                    {
                        nameToSpawn = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.Small);
                    }
                    else
                    {
                        nameToSpawn = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.Destroyable);
                    }
                    obj = ObjectPooler.instance.SpawnFromPool(nameToSpawn, middleSmallPos[i].position, Quaternion.identity);

                }

                if(obj)
                {
                    PoolerHarvest.instance.AddToHarvest(obj);
                    // A yaw of 335 to 384 degrees means from 25 degrees below to 24 degrees above
                    // zero.
                    obj.transform.rotation = Quaternion.Euler(0f, Random.Range(335, 385), 0f);
                }

                
            }
        }
    }
}
