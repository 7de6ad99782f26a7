/*
 * An empty component whose Start and Update do nothing.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;


public class CouponsWidget : MonoBehaviour
{

    void Start()
    {
    }

    void Update()
    {
    }
}
