/*
 * Places pairs of obstacles high above a side road and drops them as the player approaches.
 * Spawning puts objects at height 100 into floatingObjects, with a warning marker on the ground
 * below each. Every fixed step, CheckForDrop moves each object the player is within 40 units of
 * into droppingObjects. DropObjects then lowers those by 3 units per step until they are below -3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DroppingObstacles : MonoBehaviour
{
    /// <summary>
    /// Centres of the left and right columns; their z and x are offset by forwardBackwardValue and
    /// rightLeftValue to form three rows and three lanes per side.
    /// </summary>
    public Vector3 basicDoubleLeftPoint;
    public Vector3 basicDoubleRightPoint;
    public float rightLeftValue;
    public float forwardBackwardValue;

    public List<GameObject> floatingObjects;
    public List<GameObject> droppingObjects;

    private void FixedUpdate()
    {
        DropObjects();
        CheckForDrop();
    }

    private void DropObjects()
    {

        // Iterates backwards so removing an entry does not skip the next one; from y 100 an object
        // reaches -5 after 35 steps and leaves the list on the next.
        for (int i = droppingObjects.Count - 1; i >= 0; i--)
        {
            if (droppingObjects[i].transform.position.y > -3)
            {
                droppingObjects[i].transform.position = new Vector3(droppingObjects[i].transform.position.x, droppingObjects[i].transform.position.y - 3, droppingObjects[i].transform.position.z);
            }
            else
            {
                droppingObjects.Remove(droppingObjects[i]);
            }
        }
    }

    private void CheckForDrop()
    {
        for (int i = floatingObjects.Count - 1; i >= 0; i--)
        {
            // Fires once the player's z plus 40 passes the object's z, e.g. a player at 60 drops
            // objects placed below z 100.
            if (CarsController.instance.player.transform.position.z + 40 > floatingObjects[i].transform.position.z)
            {
                droppingObjects.Add(floatingObjects[i]);
                // The drop sound plays half a second after each object starts falling.
                StartCoroutine(Oneskorenie());
                floatingObjects.Remove(floatingObjects[i]);
            }
        }
    }

    IEnumerator Oneskorenie()
    {
        yield return new WaitForSeconds(0.5f);
        SoundController.instance.PlayDroppingSound();
    }

    public void SetDroppingObstacles(GameObject road)
    {
        if (Random.value > 0)
        {
            SetDoubleDroppingObstacles(road);
        }
    }

    private void SetDoubleDroppingObstacles(GameObject road)
    {
        // Row z values are relative to the road; the road's z is added when spawning.
        float[] listZPos = { basicDoubleLeftPoint.z - forwardBackwardValue, basicDoubleLeftPoint.z, basicDoubleLeftPoint.z + forwardBackwardValue };
        float[] listLeftXPos = { basicDoubleLeftPoint.x - rightLeftValue, basicDoubleLeftPoint.x, basicDoubleLeftPoint.x + rightLeftValue };
        float[] listRightXPos = { basicDoubleRightPoint.x - rightLeftValue, basicDoubleRightPoint.x, basicDoubleRightPoint.x + rightLeftValue };

        if (road.GetComponent<SideRoad>())
        {
            // One lane index serves both sides, so each row's left and right objects use the same
            // x offset within their columns.
            int i = Random.Range(0, 3);

   
            for (int j = 0; j < 3; j++)
            {
                GameObject obj = null;
                // Retries with a freshly picked name until the pool returns an object or
                // ObjectPooler.spawnTries attempts are spent; on failure this side of the row is
                // skipped.
                for (int tries = 0; obj == null && tries < ObjectPooler.spawnTries; tries++)
                {
                    string nameToSpawn = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.Dropping);
                    Vector3 posToSpawn = new Vector3(listLeftXPos[i], 100, listZPos[j] + road.transform.position.z);
                    obj = ObjectPooler.instance.SpawnFromPool(nameToSpawn, posToSpawn, Quaternion.identity);
                }

                if (obj)
                {
                    floatingObjects.Add(obj);
                    PoolerHarvest.instance.AddToHarvest(obj);
                    // Integer Random.Range excludes the max, giving a tilt of about 10 degrees
                    // either way around x and z and any yaw.
                    obj.transform.rotation = Quaternion.Euler(Random.Range(350, 370), Random.Range(0, 360), Random.Range(350, 370));

                    Vector3 posToSpawnWarning = new Vector3(listLeftXPos[i], 0.1f, listZPos[j] + road.transform.position.z);
                    // The warning reuses obj after the falling object was added to
                    // floatingObjects, so warnings are never dropped.
                    obj = ObjectPooler.instance.SpawnFromPool("dropWarning", posToSpawnWarning, Quaternion.identity);
                    if (obj)
                        PoolerHarvest.instance.AddToHarvest(obj);
                }

                obj = null;
                for (int tries = 0; obj == null && tries < ObjectPooler.spawnTries; tries++)
                {
                    string nameToSpawn = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.Dropping);
                    Vector3 posToSpawn = new Vector3(listRightXPos[i], 100, listZPos[j] + road.transform.position.z);
                    obj = ObjectPooler.instance.SpawnFromPool(nameToSpawn, posToSpawn, Quaternion.identity);
                }
                if (obj)
                {
                    floatingObjects.Add(obj);
                    PoolerHarvest.instance.AddToHarvest(obj);
                    obj.transform.rotation = Quaternion.Euler(Random.Range(350, 370), Random.Range(0, 360), Random.Range(350, 370));

                    Vector3 posToSpawnWarning = new Vector3(listRightXPos[i], 0.1f, listZPos[j] + road.transform.position.z);
                    obj = ObjectPooler.instance.SpawnFromPool("dropWarning", posToSpawnWarning, Quaternion.identity);
                    if (obj)
                        PoolerHarvest.instance.AddToHarvest(obj);
                }


                // Random walk of the lane for the next row: up or down by one, staying put at an
                // edge, e.g. lane 2 told to rise stays 2.
                if (Random.Range(0, 2) == 0)
                {
                    if (i < 2)
                        i++;
                }
                else
                {
                    if (i > 0)
                        i--;
                }
            }
        }
        else
        {
            Debug.Log("Zla cesta");
        }
    }
}
