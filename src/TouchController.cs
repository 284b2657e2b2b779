/*
 * Turns finger or mouse drags into carSliderValue, a horizontal value clamped between
 * carSliderValueMin and carSliderValueMax, and starts the game on the first press that misses the
 * UI. Update passes each touch to HandleTouch as viewport coordinates, or the left mouse button
 * when no finger is down. UILock is set when a press lands on UI, and it makes HandleTouch ignore
 * moves and releases until a press outside the UI clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class TouchController : MonoBehaviour
{
    public static TouchController instance;
    public float touchSpeed = 1f;
    public float carSliderValue;
    public float carSliderValueMax = 35f;
    public float carSliderValueMin = -35f;
    /// <summary>
    /// The value -10 marks that no drag is in progress; HandleTouch tests it with &lt; -9 and
    /// restores it on Ended.
    /// </summary>
    private float previousPos = -10;
    private float width;
    private float height;
    public bool isGame;
    public bool UILock;
    public bool canTouch = true;
    private void Awake()
    {
        if (instance != null)
        {
            Debug.Log("instance PoolerHarvest used");
            return;
        }
        instance = this;
        width = Screen.width;
        // The screen width is replaced by 500, so a drag across the whole viewport (x from 0 to 1)
        // changes pos.x by 0.002 before touchSpeed is applied.
        width = 500;
        height = Screen.height;
    }
    void Update()
    {
        if (canTouch)
        {
            TouchSimulation();
        }
    }
    void TouchSimulation()
    {
        foreach (Touch touch in Input.touches)
        {
            HandleTouch(touch.fingerId, Camera.main.ScreenToViewportPoint(touch.position), touch.phase);
        }
        if (Input.touchCount == 0)
        {
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                // The mouse is reported as finger 10, and on the press frame GetMouseButton is
                // also true, so Began and Moved both run.
                if (Input.GetMouseButtonDown(0))
                {
                    HandleTouch(10, Camera.main.ScreenToViewportPoint(Input.mousePosition), TouchPhase.Began);
                }
                if (Input.GetMouseButton(0))
                {
                    HandleTouch(10, Camera.main.ScreenToViewportPoint(Input.mousePosition), TouchPhase.Moved);
                }
                if (Input.GetMouseButtonUp(0))
                {
                    HandleTouch(10, Camera.main.ScreenToViewportPoint(Input.mousePosition), TouchPhase.Ended);
                }
            }
            else
            {
                // A press over UI only sets UILock here, and HandleTouch is not called for it.
                if (EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButtonDown(0))
                {
                    UILock = true;
                }
            }
        }
    }
    void HandleTouch(int touchFingerId, Vector3 touchPosition, TouchPhase touchPhase)
    {
        switch (touchPhase)
        {
            case TouchPhase.Began:
                if (!EventSystem.current.IsPointerOverGameObject(touchFingerId))
                {
                    Vector3 pos = touchPosition;
                    pos.x = pos.x / width;
                    previousPos = pos.x;
                    // The first press outside the UI starts play: it sets up the sounds and music,
                    // shows the pause button, calls RoadSpawner.MakeGameField and switches the
                    // menu, splash and finger UI. This happens only while isGame is false.
                    if (!isGame)
                    {
                        SoundController.instance.SetWaitSound();
                        UIController.instance.PauseButton.SetActive(true);
                        SoundController.instance.PlayEngineSound();
                        isGame = true;
                        SoundController.instance.PlayGameMusic();
                        RoadSpawner.instance.MakeGameField();
                        UIController.instance.HideMainMenu();
                        UIController.instance.ShowFinger();
                        UIController.instance.HideSplash();
                    }
                    UILock = false;
                }
                else
                {
                    if (EventSystem.current.IsPointerOverGameObject(touchFingerId))
                    {
                        UILock = true;
                    }
                }
                break;
        }
        if (UILock)
        {
            return;
        }
        switch (touchPhase)
        {
            case TouchPhase.Began:
                break;
            case TouchPhase.Moved:
                if (!EventSystem.current.IsPointerOverGameObject(touchFingerId))
                {
                    Vector3 pos = touchPosition;
                    pos.x = pos.x / width;
                    // A move with no recorded press, such as after Ended, anchors to the current x
                    // so that the first delta is zero.
                    if (previousPos < -9f)
                    {
                        previousPos = pos.x;
                    }
                    float deltaX = (pos.x - previousPos) * touchSpeed;
                    carSliderValue += deltaX;
                    // With the default ±35 limits, a value of 34 plus a delta of 3 becomes 35.
                    if (carSliderValue > carSliderValueMax)
                    {
                        carSliderValue = carSliderValueMax;
                    }
                    else
                    {
                        if (carSliderValue < carSliderValueMin)
                        {
                            carSliderValue = carSliderValueMin;
                        }
                    }
                    previousPos = pos.x;
                }
                break;
            case TouchPhase.Ended:
                previousPos = -10;
                break;
        }
    }
}
