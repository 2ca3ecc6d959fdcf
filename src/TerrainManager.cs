using UnityEngine;
using System.Collections.Generic;

public class TerrainManager : MonoBehaviour
{
    // What stands on each cell, keyed by the cell indices (the floored x and z).
    Dictionary<string, GameObject> cells = new Dictionary<string, GameObject>();

    void Awake()
    {
        instance = this;
    }

    // A null object frees the cell.
    public void SetCell(GameObject item, float x, float z)
    {
        cells[Key(x, z)] = item;
    }

    public GameObject GetCell(float x, float z)
    {
        GameObject item;
        cells.TryGetValue(Key(x, z), out item);
        return item;
    }

    string Key(float x, float z)
    {
        return (int)x + "," + (int)z;
    }

    public static TerrainManager instance
    {
        get;
        private set;
    }
}
