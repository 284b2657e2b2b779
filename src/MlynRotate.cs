/*
 * Spins this object about its local z-axis by one degree every physics tick.
 */
using UnityEngine;
public class MlynRotate : MonoBehaviour
{
    float speed = 1;


    void FixedUpdate()
    {
        transform.Rotate(Vector3.forward, speed);
    }
}
