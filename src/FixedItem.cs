/*
 * Registers this object in TerrainManager's cell at its floored x and z.
 */
using UnityEngine;

public class FixedItem : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        TerrainManager.instance.SetCell(gameObject, Mathf.Floor (transform.position.x), Mathf.Floor (transform.position.z));
    }
}
