/*
 * Every frame, deactivates each active direct child whose z lies more than distance behind the
 * player's z.
 */
using UnityEngine;

public class SnowMaskController : MonoBehaviour
{
    public float distance;

    void Update()
    {
        foreach (Transform trans in transform)
        {
            if (trans.gameObject.activeSelf && CarsController.instance.player.transform.position.z - trans.position.z > distance)
                trans.gameObject.SetActive(false);
        }
    }
}
