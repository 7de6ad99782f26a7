/*
 * A camera module that can be pointed at target objects with an offset (CameraControl.SetWatchTagetObject).
 */
using UnityEngine;

public interface IWatchTaget
{
    void SetWatchTagetObject(Vector3 targetBia, params GameObject[] gos);
}
