/*
 * Draws a closed 100-point ring in the local XZ plane on the LineRenderer, and recomputes and
 * pushes the points whenever diameter changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class CircleRenderer : MonoBehaviour
{
    public float diameter;

    LineRenderer lr;
    List<Vector3> points;

    int vertex = 100;
    /// <summary>
    /// Starts at -1 so the first Update pushes the points, unless diameter is -1.
    /// </summary>
    float lastDiameter = -1;


    void Awake()
    {
        lr = gameObject.GetComponent<LineRenderer>();
        points = new List<Vector3>();

        InitPoints();

        lr.SetVertexCount(vertex);
    }
    void Update()
    {
        if (diameter != lastDiameter)
        {
            InitPoints();
            for (int i = 0; i < vertex; i++)
            {
                lr.SetPosition(i, points[i]);
            }
            lastDiameter = diameter;
        }
    }

    void InitPoints()
    {
        points.Clear();
        for (int i = 1; i <= vertex - 1; i++)
        {
            // The angle is computed in integer degrees before conversion: i * 360 / 99 gives 3 for
            // i = 1 and 360 for i = 99.
            points.Add(new Vector3(diameter * Mathf.Sin(i * 360 / (vertex - 1) * Mathf.Deg2Rad), 0f, diameter * Mathf.Cos(i * 360 / (vertex - 1) * Mathf.Deg2Rad)));
        }
        // Repeats the i = 1 point so the line closes on itself.
        points.Add(new Vector3(diameter * Mathf.Sin(360 / (vertex - 1) * Mathf.Deg2Rad), 0f, diameter * Mathf.Cos(360 / (vertex - 1) * Mathf.Deg2Rad)));
    }

    public void ChangeColor(Color c)
    {
        lr.SetColors(c, c);
    }
}
