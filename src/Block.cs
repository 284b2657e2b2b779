/*
 * When an Obstacle- or CarObst-tagged collider enters this trigger, it acts only if the first
 * child is active and the player is within 100 units. It then hands the first child's own first
 * child to the coin controller, plays a sound and a snow particle there, frees the car on the
 * SideRoadWithCar two parents up, and counts it.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Obstacle" || other.gameObject.tag == "CarObst")
        {
            if (transform.GetChild(0).gameObject.activeSelf)
            {
                if (Vector3.Distance(transform.position, CarsController.instance.player.transform.position) > 100)
                {
                    Debug.Log("auto je daleko");
                    return;
                }

                CoinsController.instance.SetCoinPos(transform.GetChild(0).GetChild(0).gameObject);
                SoundController.instance.PlayFreeCarSound();
                GameObject particleObject = ObjectPooler.instance.SpawnFromPool("ParticleSnow", transform.GetChild(0).GetChild(0).transform.position, Quaternion.identity);
                if (particleObject)
                {
                    particleObject.GetComponent<ParticleSystem>().Clear();
                    particleObject.GetComponent<ParticleSystem>().Play();
                }
                
                transform.parent.parent.GetComponent<SideRoadWithCar>().FreeCar();
                CarsController.instance.tookCars++;
                // Hiding the first child makes the check above fail, so later hits do nothing.
                transform.GetChild(0).gameObject.SetActive(false);
            }

        }
    }
}
