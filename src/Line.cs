using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The line class.
/// </summary>
public class Line : MonoBehaviour
{
    public int NumOfActiveLines;

    // Lines and Points
    public List<LineRenderer> lines = new List<LineRenderer>();
    /// <summary>
    /// Holds at most 100 points. Vector3.zero marks an unused slot, so a real point at the origin
    /// counts as empty.
    /// </summary>
    public Vector3[] points = new Vector3[100];

    /// <summary>
    /// Start function.
    /// </summary>
    void Start()
    {
        // Add every Line in lines
        foreach (Transform go in transform)
        {
            lines.Add(go.GetComponent<LineRenderer>());
        }

        // Set Vertex to 0
        SetVertexCount(0);
    }

    /// <summary>
    /// Sets the Vertex count.
    /// </summary>
    public void SetVertexCount(int count)
    {
        int i = 0;
        NumOfActiveLines = 0;
        // count > lines.Count -> AddLineRender
        if (lines.Count < count)
        {
            // Adds at most one line per call, so NumOfActiveLines can end up below count when
            // count jumps by more than one.
            AddLine();
        }

        // Set active true if count > i
        foreach (LineRenderer go in lines)
        {
            if (i < count)
            {
                go.enabled = true;
                NumOfActiveLines++;
            }
            else
            {
                go.enabled = false;
            }

            i++;
        }
    }

    /// <summary>
    /// Adds a new Point to the lines.
    /// </summary>
    /// <param name="position"></param>
    public void AddPoint(Vector3 position, int index)
    {
        // Apply position to last index in points
        points[index] = position;

        // index bigger than 0 
        if (index > 0)
        {
            // Apply previous point and last point to lines position
            lines[index].SetPosition(0, points[index - 1]);
            // Line k joins points k-1 and k, so line 0 never gets positions from here.
            lines[index].SetPosition(1, points[index]);
        }
    }

    /// <summary>
    /// Adds a new Line.
    /// </summary>
    void AddLine()
    {
        // Instaitiate new line as child of transform
        GameObject go =  Instantiate(transform.GetChild(0).gameObject);
        // Clones child 0, so at least one child line must exist. It keeps the world position it
        // was created at.
        go.transform.SetParent(transform);
        
        // Add LineRenderer from new line to lines
        lines.Add(go.GetComponent<LineRenderer>());

    }

    /// <summary>
    /// Will update the position of the current line, called when dragging the finger.
    /// </summary>
    /// <param name="position"></param>
    public void UpdateLastLine(Vector3 position, int index)
    {
        // Apply position to last index in points
        points[index] = position;

        // Apply position to every and last line where position is not in points
        lines[index].SetPosition(1, points[index]);
    }

    /// <summary>
    /// Compairs the postion with the second last point.
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    public bool ContainsAsPreviosPoint(Vector3 position)
    {
        //index of last point
        int index = -1;

        // Go through points
        for (int i = 0; i < points.Length; i++)
        {
            // Break if point == zero
            if (points[i + 1] == Vector3.zero)
            {
                // index is the last filled slot. With A, B and C filled, index is 2 and the check
                // below compares against A.
                index = i;
                break;
            }
        }

        // There needs to be at least 2 letters to compair point - 3
        if (index > 1)
        {
            return points[index - 2] == position;
        }

        return false;
    }

    /// <summary>
    /// Will a return true if this vector3 is already inside our lines collection.
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    public bool Contains(Vector3 position)
    {
        // Unused slots hold Vector3.zero, so zero counts as contained whenever a slot is free.
        return points.Contains(position);
    }

    /// <summary>
    /// Will return true if the given position vector3 is inside the current lines position 0.
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    public bool IsLastLineStartPoint(Vector3 position)
    {
        // Needs at least one active line; with none, the index is -1.
        return lines[NumOfActiveLines -1].GetPosition(0).Equals(position);
    }

    /// <summary>
    /// Resets the Points.
    /// </summary>
    public void ResetPoint()
    {
        // Apply zero to every position of points
        for (int i = 0; i < points.Length; i++)
        {
            // Zero is the empty marker used by the searches above.
            points[i] = Vector3.zero;
        }
    }
}
