/*
 * Grows newly spawned snowballs from zero scale to a random size. AddSnowball sets the object's
 * scale to zero, picks a target size between minScale and maxScale, and queues the object. Each
 * FixedUpdate scales every queued ball toward its target and drops it from the list once it is
 * close enough.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SnowBallController : MonoBehaviour
{
    [Serializable]
    public class SnowBall
    {
        public GameObject ball;

        public float size;
    }

    public static SnowBallController instance;

    public List<SnowBall> list;

    public float maxScale = 1.2f;
    public float minScale = 0.5f;

    public float spawnSpeed = 5f;

    /// <summary>
    /// If an instance already exists, this copy only logs and returns.
    /// </summary>
    private void Awake()
    {
        if (instance != null)
        {
            Debug.Log("no pekne");
            return;
        }
        instance = this;
    }
    void FixedUpdate()
    {
        // Iterating backward lets entries be removed without skipping the next one.
        for (int i = list.Count - 1; i >= 0 ; i--)
        {
            // Lerp approaches the target without reaching it, hence the 0.01 tolerance. For size
            // 1.0 the ball leaves the list once its x scale passes 0.99.
            if (list[i].ball.transform.localScale.x + 0.01f > list[i].size)
                list.Remove(list[i]);
            else list[i].ball.transform.localScale = Vector3.Lerp(list[i].ball.transform.localScale, new Vector3(list[i].size, list[i].size, list[i].size), spawnSpeed * Time.deltaTime);
        }
    }

    public void AddSnowball(GameObject snowBall)
    {
        SnowBall snow = new SnowBall();
        snow.ball = snowBall;
        snow.ball.transform.localScale = Vector3.zero;
        snow.size = UnityEngine.Random.Range(minScale, maxScale);

        list.Add(snow);
    }
}
