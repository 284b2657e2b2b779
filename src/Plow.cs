/*
 * Reacts to what the plow touches and passes state to the player's CarMove through CarsController.
 * Entering a Block frees its car once, hands the coin position to CoinsController and blocks
 * spawning on that road side until exit. Contact with a HardObstacle sets hardObst, and staying
 * inside for more than two seconds explodes the car. Start and End triggers switch spawning and
 * the snow particles on and off, and the other obstacle tags only play sounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Plow : MonoBehaviour
{
    public float time;
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Block")
        {
            // An active child 0 triggers the reward, and turning it off below makes a second entry
            // skip it. Its own child 0 gives the coin and particle position, and SideRoadWithCar
            // sits on the Block's grandparent.
            if (other.transform.GetChild(0).gameObject.activeSelf)
            {
                SoundController.instance.PlayFreeCarSound();
                CoinsController.instance.SetCoinPos(other.transform.GetChild(0).GetChild(0).gameObject);
                other.transform.GetChild(0).gameObject.SetActive(false);
                GameObject particleObject = ObjectPooler.instance.SpawnFromPool("ParticleSnow", other.transform.GetChild(0).GetChild(0).transform.position, Quaternion.identity);
                // SpawnFromPool returns null when every ParticleSnow object is active, and the
                // effect is then skipped.
                if (particleObject)
                {
                    particleObject.GetComponent<ParticleSystem>().Clear();
                    particleObject.GetComponent<ParticleSystem>().Play();
                }
                other.transform.parent.transform.parent.GetComponent<SideRoadWithCar>().FreeCar();
                CarsController.instance.tookCars++;
            }
            // This runs on every Block entry, freed or not, and OnTriggerExit sets the same side's
            // flag back to true.
            if (other.transform.parent.transform.parent.GetComponent<SideRoadWithCar>().right)
            {
                CarsController.instance.player.GetComponent<CarMove>().spawnRight = false;
            }
            else
            {
                CarsController.instance.player.GetComponent<CarMove>().spawnLeft = false;
            }
        }
        if (other.gameObject.tag == "HardObstacle")
        {
            CarsController.instance.player.GetComponent<CarMove>().hardObst = true;
            SoundController.instance.PlayHardObstSound();
            // The entry time is kept for the two-second check in OnTriggerStay.
            time = Time.time;
        }
        if (other.gameObject.tag == "Obstacle")
        {
            SoundController.instance.PlayCrashSound();
        }
        if (other.gameObject.tag == "CarObst")
        {
            SoundController.instance.PlayCrashCarSound();
        }
        if (other.gameObject.tag == "Start")
        {
            CarsController.instance.player.GetComponent<CarMove>().spawnLeft = true;
            CarsController.instance.player.GetComponent<CarMove>().spawnRight = true;
            CarsController.instance.player.GetComponent<CarMove>().SnowParticle.SetActive(true);
        }
        if (other.gameObject.tag == "End")
        {
            CarsController.instance.player.GetComponent<CarMove>().spawnLeft = false;
            CarsController.instance.player.GetComponent<CarMove>().spawnRight = false;
            CarsController.instance.player.GetComponent<CarMove>().SnowParticle.SetActive(false);
        }
    }
    private void OnTriggerStay(Collider other)
    {
        // Destructible objects are checked on every physics step while they stay inside the
        // trigger; one without the component only logs.
        if (other.gameObject.tag == "Destructible")
        {
            if (other.GetComponent<Destructible>())
            {
                other.GetComponent<Destructible>().CheckPos();
            }
            else
            {
                Debug.Log("Neexistuje destructiblescript?");
            }
        }
        if (other.gameObject.tag == "HardObstacle")
        {
            // Time.time - time is the number of seconds since the last HardObstacle entry, so
            // entering at 10.0 explodes from the first stay after 12.0.
            if (Time.time - time > 2f)
            {
                CarsController.instance.player.GetComponent<CarMove>().Explode();
                CarsController.instance.CarExploded();
                Debug.Log("Narafali");
            }
        }
    }
    /// <summary>
    /// Waits half a second, then allows spawning again on the side given by right.
    /// </summary>
    IEnumerator Oneskorenie(bool right)
    {
        yield return new WaitForSeconds(0.5f);
        if (right)
        {
            CarsController.instance.player.GetComponent<CarMove>().spawnRight = true;
        }
        else
        {
            CarsController.instance.player.GetComponent<CarMove>().spawnLeft = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Block")
        {
            if (other.transform.parent.transform.parent.GetComponent<SideRoadWithCar>().right)
            {
                CarsController.instance.player.GetComponent<CarMove>().spawnRight = true;
            }
            else
            {
                CarsController.instance.player.GetComponent<CarMove>().spawnLeft = true;
            }
        }
        if (other.gameObject.tag == "HardObstacle")
        {
            CarsController.instance.player.GetComponent<CarMove>().hardObst = false;
        }
    }
    /// <summary>
    /// Collisions use the tag HardObst while triggers use HardObstacle, and both drive the same
    /// hardObst flag.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "HardObst")
        {
            CarsController.instance.player.GetComponent<CarMove>().hardObst = true;
        }
    }
    private void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.tag == "Obstacle")
        {
            // Leaving an Obstacle collision keeps Y rotation free and freezes X and Z.
            CarsController.instance.player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        }
        if (collision.gameObject.tag == "HardObst")
        {
            CarsController.instance.player.GetComponent<CarMove>().hardObst = false;
        }
    }
    IEnumerator Oneskorenie()
    {
        // This is the same constraint reset as in OnCollisionExit, after a 0.15 s delay.
        yield return new WaitForSeconds(0.15f);
        CarsController.instance.player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
    }
}
