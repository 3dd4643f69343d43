/*
 * Holds public vertex, UV and triangle arrays; Start and Update do nothing.
 */
using UnityEngine;

public class pMask : MonoBehaviour
{
    public Vector3[] newVertices;
    public Vector2[] newUV;
    public int[] newTriangles;  

    void Start()
    {
    }

    void Update()
    {
    }
}
