/*
 * With even odds, spawns one rollable obstacle for the current season at pointForSpawn, retrying
 * names up to ObjectPooler.spawnTries times. It then gives it a random yaw from 245 to 299 degrees
 * and picks a random skin.
 */
using UnityEngine;

public class MovableObstacle : MonoBehaviour
{
    public Transform pointForSpawn;

    public void SpawnMovable()
    {
        if (Random.value > 0.5f)
        {
            GameObject obj = null;
            for (int tries = 0; obj == null && tries < ObjectPooler.spawnTries; tries++)
            {
                string nameToSpawn = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.Rollable);
                obj = ObjectPooler.instance.SpawnFromPool(nameToSpawn, pointForSpawn.position, Quaternion.identity);
            }
            if (obj)
            {
                obj.transform.rotation = Quaternion.Euler(0, Random.Range(245, 300), 0);

                if (obj.GetComponent<SetRandomVisual>())
                {
                    obj.GetComponent<SetRandomVisual>().SetVisual();
                }
            }
        }
    }
}
