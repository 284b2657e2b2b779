/*
 * Fills a road piece with random props. Each point in positions gets a 20% roll, and SetObst then
 * asks the ObjectPooler for a small obstacle, a destroyable one or a car, using tags from
 * ObjectsAndObsatcles.GetRandomStringAcctualSeason. A spawned object is registered with
 * PoolerHarvest and given a random yaw.
 */
using UnityEngine;

public class CarsAndSmallObstacles : MonoBehaviour
{
	public GameObject[] positions;
	public float randomX;
	public float randomZ;
	public void SetCarsAndSmallObstacles(GameObject road)
	{
		for (int i = 0; i < positions.Length; i++)
		{
			// The skipped indices depend on the side: 9 and 14 when right is false, and 5 and 10
			// when right is true. Roads without SideRoadWithCar use every index.
			if (road.GetComponent<SideRoadWithCar>())
			{
				if (!road.GetComponent<SideRoadWithCar>().right)
				{
					if (i == 9 || i == 14)
					{
						continue;
					}
				}
				if (road.GetComponent<SideRoadWithCar>().right)
				{
					if (i == 5 || i == 10)
					{
						continue;
					}
				}
			}
			if (Random.value < 0.2f)
			{
				SetObst(positions[i].transform.position);
			}
		}
	}
	void SetObst(Vector3 pos)
	{
		// Each branch draws a fresh Random.value, so the shares are 25% small, 0.75 × 0.5 = 37.5%
		// destroyable, 0.375 × 0.75 ≈ 28.1% car and about 9.4% nothing.
		if (Random.value < 0.25f)
		{
			GameObject obst = null;
			// Retries until the pool returns an object, and gives up after spawnTries misses.
			for (int tries = 0; obst == null && tries < ObjectPooler.spawnTries; tries++)
			{
				string tag = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.Small);
				obst = ObjectPooler.instance.SpawnFromPool(tag, pos, Quaternion.identity);
			}
			if (obst)
			{
				PoolerHarvest.instance.AddToHarvest(obst);
				// Integer Random.Range excludes 385, so the yaw is 335..384, which is -25 to +24
				// degrees around 0.
				obst.transform.rotation = Quaternion.Euler(0, Random.Range(335, 385), 0);
			}
		}
		else
		{
			if (Random.value < 0.5f)
			{
				GameObject obst = null;
				for (int tries = 0; obst == null && tries < ObjectPooler.spawnTries; tries++)
				{
					string tag = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.Destroyable);
					obst = ObjectPooler.instance.SpawnFromPool(tag, pos, Quaternion.identity);
				}
				if (obst)
				{
					PoolerHarvest.instance.AddToHarvest(obst);
					obst.transform.rotation = Quaternion.Euler(0, Random.Range(335, 385), 0);
				}
			}
			else
			{
				if (Random.value < 0.75f)
				{
					GameObject car = null;
					for (int tries = 0; car == null && tries < ObjectPooler.spawnTries; tries++)
					{
						string tag = ObjectsAndObsatcles.instance.GetRandomStringAcctualSeason(ObjectsAndObsatcles.ObjectType.Cars);
						car = ObjectPooler.instance.SpawnFromPool(tag, pos, Quaternion.identity);
					}
					if (car)
					{
						PoolerHarvest.instance.AddToHarvest(car);
						car.transform.rotation = Quaternion.Euler(0, Random.Range(350, 370), 0);
						if (car.GetComponent<SetRandomVisual>())
						{
							car.GetComponent<SetRandomVisual>().SetVisual();
						}
					}
				}
			}
		}
	}
}
