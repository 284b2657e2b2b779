/*
 * Removes an object once contact with obstacles or terrain has pushed it more than distance from
 * where that contact began, spawning its pooled particle and playing one sound.
 */
using UnityEngine;

public class Destructible : MonoBehaviour
{
    public Vector3 startingPos;

    public float distance = 1;

    public string particleName;

    public bool drevoSound;
    public bool slamasound;
    private bool start = true;

    public void CheckPos()
    {
        // The start position is captured on the first contact check, not at spawn, and re-armed on
        // deactivation so a reused object measures afresh.
        if (start)
        {
            startingPos = transform.position;

            start = false;
        }

        if (Vector3.Distance(startingPos, transform.position) > distance)
        {
            if (particleName != null)
            {
                GameObject particleObject = ObjectPooler.instance.SpawnFromPool(particleName, transform.position, Quaternion.identity);
                if (particleObject)
                {
                    particleObject.GetComponent<ParticleSystem>().Clear();
                    particleObject.GetComponent<ParticleSystem>().Play();
                }
            }

            // drevoSound wins over slamasound when both are set; with neither, the crash sound
            // plays.
            if (drevoSound)
            {
                SoundController.instance.PlayDrevoSound();
            }
            else if (slamasound)
            {
                SoundController.instance.PlaySlamaSound();
            }
            else
            {
                SoundController.instance.PlayCrashSound();
            }

            
            start = true;
            gameObject.SetActive(false);
        }
    }

    private void OnCollisionStay(Collision collision)
    {
        // Runs every physics step of contact; e.g. with distance 1, a push of 1.5 units disables
        // the object.
        if (collision.gameObject.tag == "Obstacle" || collision.gameObject.tag == "Terrain")
        {
            CheckPos();
        }
    }
}
