/*
 * Drives an obstacle toward the player once its z-gap ahead of the player falls inside a window,
 * and halts it near the player or on a crash. Each physics step reads
 * CarsController.instance.player, so that must be set before FixedUpdate runs.
 */
using UnityEngine;

public class MoveObst : MonoBehaviour
{
    public float distance;
    public float distanceStop;
    public bool canMove;
    Rigidbody rb;
    /// <summary>
    /// Once the player is more than this far past the obstacle along z, the obstacle is
    /// deactivated.
    /// </summary>
    float distanceDespawn = 100;
    public float speed = 1;

    public bool roll;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        
        //if not past distance stop and not canMove = canMove
        if (transform.position.z - CarsController.instance.player.transform.position.z < distance && transform.position.z - CarsController.instance.player.transform.position.z > distanceStop && !canMove)
        {
            // Example: with distance 50 and distanceStop 10, a gap of 30 starts motion.
            canMove = true;
        }
        //if past distance stop and canMove or player is crashed = do not canMove
        if (transform.position.z - CarsController.instance.player.transform.position.z < distanceStop && canMove || CarsController.instance.player.GetComponent<CarMove>().crashed)
        {
            // Because && binds before ||, a crash stops motion whatever the gap is.
            canMove = false;
        }

        //deactivate if behind far
        if (CarsController.instance.player.transform.position.z - transform.position.z > distanceDespawn)
        {
            if (!roll) { gameObject.SetActive(false); }
            else
            {
                // Clears local x and z so the rolling object is back at its parent's origin before
                // the parent is hidden.
                transform.localPosition = new Vector3(0,transform.localPosition.y,0);
                transform.parent.gameObject.SetActive(false);
            }
        }

        if (canMove)
        {
            if (!roll)
            { Move();
            }
            else
            {
                Roll();
            }
            
        }
    }
  
    void Move()
    {
        transform.Translate(Vector3.back * Time.deltaTime * speed);
    }
    
    void Roll()
    {
        transform.Translate(Vector3.back * Time.deltaTime * speed);
        // The first child spins at five times the speed value while the object slides back.
        transform.GetChild(0).transform.Rotate(Vector3.left * Time.deltaTime * speed * 5);
    }
}
