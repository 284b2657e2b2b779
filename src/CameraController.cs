/*
 * Keeps the camera at a fixed offset from the player car and drives the zoom animations on the
 * Animator of its first child.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
    public static CameraController instance;

    private void Awake() {
        if (instance != null) {
            Debug.Log("instance PoolerHarvest used");
            return;
        }
        instance = this;
    }

    private Vector3 offset;

    void Start() {
        // The offset is captured once, so the camera keeps the distance it was placed at. This
        // needs CarsController.instance and its player to be set.
        offset = transform.position - CarsController.instance.player.transform.position;
    }

    /// <summary>
    /// Runs after the car has moved this frame, so the camera never lags a step behind.
    /// </summary>
    private void LateUpdate() {
        transform.position = CarsController.instance.player.transform.position + offset;
    }

    public void Unzoom() {
        // Resetting the opposite trigger stops a queued Zoom from firing after this Unzoom.
        transform.GetChild(0).GetComponent<Animator>().SetTrigger("Unzoom");
        transform.GetChild(0).GetComponent<Animator>().ResetTrigger("Zoom");
    }

    public void Zoom() {
        transform.GetChild(0).GetComponent<Animator>().SetTrigger("Zoom");
        transform.GetChild(0).GetComponent<Animator>().ResetTrigger("Unzoom");
    }
}
