/*
 * When the player enters this trigger, the parent jumps forward along z by moveAmmout, e.g. from
 * 100 to 220 with the default.
 */
using UnityEngine;

public class ColliderMove : MonoBehaviour
{
    public float moveAmmout = 120;
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            transform.parent.position = new Vector3(transform.parent.position.x, transform.parent.position.y, transform.parent.position.z + moveAmmout);
        
    }
    }

}
