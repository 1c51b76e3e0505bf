/*
 * Gathers the RectTransforms beneath this object into a list that callers read through
 * RectObstacles.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstaclesGroup : MonoBehaviour
{
    List<RectTransform> rectObstacles;
    public List<RectTransform> RectObstacles { get { return rectObstacles; } }
    private void Awake()
    {
        rectObstacles = new List<RectTransform>();
        RectTransform[] children = GetComponentsInChildren<RectTransform>();
        // Starts at 1 because GetComponentsInChildren returns this object's own RectTransform
        // first. Nested descendants are included, but inactive ones are not.
        for (int a = 1; a < children.Length; a++)
        {
            rectObstacles.Add(children[a]);
        }

    }
}
