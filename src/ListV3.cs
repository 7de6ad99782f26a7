/*
 * Holds a named list of Vector3 points on a scene object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListV3 : MonoBehaviour
{
    public string name;

    public List<Vector3> v3List = new List<Vector3>();    
}
