/*
 * An object that CKRayMoveTarget drags under the pointer: InitTarget and StartMove when picked,
 * EndMove when let go; Target is the object actually moved.
 */
using UnityEngine;

public interface ITargetMove
{
    GameObject Target();
    void InitTarget();
    void StartMove();
    void EndMove();
    string GetName();
}
