/*
 * Holds one component whose only method, LoadingEnd, has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadSendMsg : MonoBehaviour
{

    void LoadingEnd()
    {
    }

}
