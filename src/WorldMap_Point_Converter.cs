/*
 * Component that only exposes the baumPrefab GameObject field for assignment in the Unity
 * Inspector.
 */
using UnityEngine;
using lorriMex;

public class WorldMap_Point_Converter : MonoBehaviour
{
    public GameObject baumPrefab = null;
}
