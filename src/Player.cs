/*
 * Moves the player forward and reshapes it from vertical drags. Before a game, a first touch not
 * over UI starts movement. FixedUpdate then pushes the body along z with a slowly growing speed
 * multiplier, while each frame a vertical drag trades width for height on both this object and
 * CastQuad. Collisions knock the body back and pause movement briefly, and CountinueGame and
 * ResetGame resume play or restore the starting state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Player : MonoBehaviour
{
    private Vector3 position;
    private float width;
    private float height;


    public float playerSpeed = 5;
    public float maxSize = 7;
    public float minSize = 1;

    public float touchSpeed = 2;

    public bool move = false;
    public bool isGame = false;

    public Rigidbody rb;

    public GameObject CastQuad;

    private float positionTen;

    public float speedMultiplier = 2;


    public static Player instance;

    /// <summary>
    /// Below -3 it marks that no drag is in progress; touch y is normalized to screen height, so
    /// real values stay well above it.
    /// </summary>
    private float previousPos = -10;

    private void Awake()
    {
        instance = this;

        width = Screen.width;
        height = Screen.height;
    }

    private void FixedUpdate()
    {
        if (move)
        {
            Move();
        }
    }



    // Update is called once per frame
    void Update()
    {
        if (positionTen != Mathf.Round(rb.GetComponent<Transform>().position.z))
        {
            positionTen = Mathf.Round(rb.GetComponent<Transform>().position.z);
        }

        UpdateSize();

        if (move == false && isGame == false)
        {
            TouchToStart();
        }
    }

    public void CountinueGame()
    {
        // Resuming caps the multiplier so play continues at no more than 1.4 times base speed.
        if(speedMultiplier > 1.4f)
        {
            speedMultiplier = 1.4f;
        }

        move = true;
        isGame = true;
        rb.GetComponent<Animator>().SetTrigger("HideSkin");
        rb.GetComponent<Animator>().ResetTrigger("ShowSkin");
    }

    public void ResetGame()
    {
        speedMultiplier = 1;
        move = false;
        isGame = false;
        CastQuad.transform.position = new Vector3(0, 0, -20);
        rb.GetComponent<Animator>().SetTrigger("ShowSkin");
        rb.GetComponent<Animator>().ResetTrigger("HideSkin");
        this.gameObject.transform.localScale = new Vector3(3, 3, instance.transform.localScale.z);
    }

    void TouchToStart()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // Touches that begin over a UI element do not start the game.
                if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    speedMultiplier = 1;
                    move = true;
                    isGame = true;
                    rb.GetComponent<Animator>().SetTrigger("HideSkin");
                    rb.GetComponent<Animator>().ResetTrigger("ShowSkin");
                }
            }
        }
    }

    void Move()
    {
        // Grows by 0.0005 per fixed step up to 2; at a 0.02 s step, going from 1 to 2 takes 2000
        // steps, 40 seconds.
        speedMultiplier += 0.0005f;

        if (speedMultiplier > 2f) speedMultiplier = 2;

        // x is forced to 0, keeping the body centred; in FixedUpdate Time.deltaTime equals the
        // fixed step.
        rb.GetComponent<Transform>().position = new Vector3(0, rb.GetComponent<Transform>().position.y, rb.GetComponent<Transform>().position.z + (Time.deltaTime) * (playerSpeed * speedMultiplier));
    }

    void UpdateSize()
    {
        if (Input.touchCount > 0)
        {
            Touch touchDelta = Input.GetTouch(0);

            if (touchDelta.phase == TouchPhase.Moved)
            {
                if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    Vector2 v = touchDelta.position;
                    v.y = v.y / height; //get the value of Y

                    position = new Vector3(-v.x, v.y, 0); //set the touch to Vector(3)
                    // The first move of a drag sets the baseline, so it produces no change.
                    if (previousPos < -3)
                        previousPos = v.y;


                    // Dragging up shrinks width and grows height by the same amount, keeping their
                    // sum; e.g. scale 3x3, a drag of a tenth of the screen and touchSpeed 2 give x
                    // 0.2 and scale 2.8x3.2.
                    float x = (v.y - previousPos) * touchSpeed;


                    if (transform.localScale.x - x >= minSize && transform.localScale.x - x <= maxSize)
                    {
                        CastQuad.transform.localScale = new Vector3(transform.localScale.x - x, transform.localScale.y + x, transform.localScale.z);
                        transform.localScale = new Vector3(transform.localScale.x - x, transform.localScale.y + x, transform.localScale.z);
                    }
                    else if (transform.localScale.x - x <= minSize)
                    {
                        CastQuad.transform.localScale = new Vector3(minSize, maxSize, transform.localScale.z);
                        transform.localScale = new Vector3(minSize, maxSize, transform.localScale.z);
                    }
                    else if (transform.localScale.x - x >= maxSize)
                    {
                        CastQuad.transform.localScale = new Vector3(maxSize, minSize, transform.localScale.z);
                        transform.localScale = new Vector3(maxSize, minSize, transform.localScale.z);
                    }

                    previousPos = v.y;
                }
            }

            if (touchDelta.phase == TouchPhase.Ended)
            {
                // Lifting the finger restores the no-drag marker, so the next drag starts from its
                // own baseline.
                previousPos = -10;


            }

        }
    }

    public void OnCollisionPlayer()
    {
        move = false;
        // Pushes the body up and back, then restores move after 0.8 s; each hit costs 0.1 of
        // multiplier, never dropping below 1.
        rb.AddForce(Vector3.up * 150);
        rb.AddForce(Vector3.back * 500);
        StartCoroutine(resetVelocityInSecond(0.8f));


        speedMultiplier -= 0.1f;
        if (speedMultiplier < 1f) speedMultiplier = 1;
    }

    IEnumerator resetVelocityInSecond(float sec)
    {

        yield return new WaitForSeconds(sec);
        move = true;

    }

}
