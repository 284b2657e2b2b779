/*
 * Collects spawned obstacles as its children and randomizes their skin on entry. Each frame it
 * hides any active child more than HarvestDistance behind the player in z, e.g. a player at 100
 * hides a child at 91.
 */
using UnityEngine;

public class PoolerHarvest : MonoBehaviour
{
    public static PoolerHarvest instance;
    public GameObject player;

    public float HarvestDistance = 8;

    void Awake()
    {
        // A second instance logs and leaves the first as the shared one.
        if (instance != null)
        {
            Debug.Log("instance PoolerHarvest used");
            return;
        }

        instance = this;
    }


    private void Update()
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                if (CarsController.instance.player.transform.position.z - child.position.z > HarvestDistance)
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
    }

    public void AddToHarvest(GameObject child)
    {
        child.transform.parent = this.transform;
        if (child.GetComponent<SetRandomVisual>())
        {
            child.GetComponent<SetRandomVisual>().SetVisual();
        }
    }
}
