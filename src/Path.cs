/*
 * Records the player's trail. A new point is added each frame once PlayerGO is more than
 * pointDistance from the last one, and the oldest points are trimmed in batches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Path : MonoBehaviour
{
    public static Path instance;
    public List<Vector3> points = new List<Vector3>();
    public Color lineColor;
    public bool drawLinesEditor;
    public float pointDistance = 3f;
    public GameObject PlayerGO;
    void Awake()
    {
        Application.targetFrameRate = 60;
        if (instance != null)
        {
            Debug.Log("no pekne");
            return;
        }
        instance = this;
    }
    private void Update()
    {
        if (DistanceToLastPoint(PlayerGO.transform.position) > pointDistance)
        {
            points.Add(PlayerGO.transform.position);
        }
        DeletePoints();
    }
    public void DeletePoints()
    {
        // At most one point is added per frame, so the list grows to 101 and then drops to 81.
        if (points.Count > 100)
        {
            points.RemoveRange(0, 20);
        }
    }
    private float DistanceToLastPoint(Vector3 point)
    {
        // With no points the distance is infinite, so the first Update always records the player's
        // position.
        if (!points.Any())
        {
            return Mathf.Infinity;
        }
        return Vector3.Distance(point, points.Last());
    }
    private void OnDrawGizmosSelected()
    {
        if (drawLinesEditor)
        {
            Gizmos.color = lineColor;
            for (int i = 0; i < points.Count; i++)
            {
                Vector3 pos = points[i];
                Vector3 pos2 = Vector3.zero;
                if (i > 0)
                {
                    // The first point has no predecessor and is joined to the world origin.
                    pos2 = points[i - 1];
                }
                Gizmos.DrawLine(pos2, pos);
                Gizmos.DrawWireSphere(pos, 0.3f);
            }
        }
    }
}
