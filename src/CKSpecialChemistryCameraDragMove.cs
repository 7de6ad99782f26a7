/*
 * Pans the camera it sits on by mouse or single-finger drag. Every LateUpdate it asks
 * beginCondition whether a press has just started and records the pointer there. It then asks
 * movingCondition whether the drag continues; if so, the pointer's movement since the previous
 * frame becomes an offset that shifts the transform against the drag, along its own right and up
 * axes. The four delegates are public so callers can supply their own tests and pointer sources,
 * and CheckInit fills only those still null when Awake runs.
 */
using System;
using UnityEngine;

/// <summary>
/// 特殊化学实验的 拖动镜头类
/// </summary>
public class CKSpecialChemistryCameraDragMove : MonoBehaviour {

    public Func<bool> beginCondition;
    public Func<bool> movingCondition;
    public Func<float> mouseX;
    public Func<float> mouseY;
    
    private Vector2 dragOffset = Vector2.zero;
    private Vector2 startPoint = Vector2.zero;
    
    /// <summary>
    /// Units of camera movement per pixel of pointer travel: a 100-pixel drag to the right moves
    /// the camera 0.05 along -transform.right.
    /// </summary>
    private float speedX = 0.0005f;
    private float speedY = 0.0005f;
        
    private bool isCatching;
    private Camera m_Camera;

    private void Awake() {
        CheckInit();
    }

    private void Start() {

    }

    private void CheckInit() {
        // The default conditions use the Camera on this same GameObject for their viewport test.
        m_Camera = GetComponent<Camera>();
        // The default start test needs camera action type 2, at most one touch, a pointer not over
        // a UI element, and a left press this frame that lands inside this camera's viewport
        // rectangle (0 to 1 on both axes).
        if (beginCondition == null) {
            beginCondition = () => {
                if (CKnowledgeManager.instance.ckCameraActionType != 2) {
                    return false;
                }
                if (Input.touchCount > 1) {
                    return false;
                }
                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) {
                    return false;
                }
                if (Input.GetMouseButtonDown(0)) {
                    Vector3 temp = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
                    Vector3 viewPos = m_Camera.ScreenToViewportPoint(temp);
                    bool isWindowShow = false;
                    if (viewPos.x > 1 || viewPos.x < 0) {
                        isWindowShow = false;
                    } else if (viewPos.y > 1 || viewPos.y < 0) {
                        isWindowShow = false;
                    } else {
                        isWindowShow = true;
                    }
                    if (isWindowShow) {
                        return true;
                    }
                    return false;
                }
                return false;
            };
        }

        if (mouseX == null) {
            mouseX = () => {
                return Input.mousePosition.x;
            };
        }

        if (mouseY == null) {
            mouseY = () => {
                return Input.mousePosition.y;
            };
        }

        if (movingCondition == null) {
            // Same gates as beginCondition but uses GetMouseButton, so it stays true every frame
            // the button is held; leaving the viewport or passing over UI ends the drag.
            movingCondition = () => {
                if (CKnowledgeManager.instance.ckCameraActionType != 2) {
                    return false;
                }
                if (Input.touchCount > 1) {
                    return false;
                }

                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) {
                    return false;
                }

                if (Input.GetMouseButton(0)) {
                    Vector3 temp = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
                    Vector3 viewPos = m_Camera.ScreenToViewportPoint(temp);
                    bool isWindowShow = false;
                    if (viewPos.x > 1 || viewPos.x < 0) {
                        isWindowShow = false;
                    } else if (viewPos.y > 1 || viewPos.y < 0) {
                        isWindowShow = false;
                    } else {
                        isWindowShow = true;
                    }
                    if (isWindowShow) {
                        return true;
                    }
                    return false;
                }
                return false;
            };
        }
    }



    void LateUpdate() {
        if (beginCondition()) {
            Begin();
            isCatching = false;
            isOneFingerClickDown = true;
        }

        // On the press frame this is also true, so Move runs right after Begin and yields a zero
        // offset. Once the drag is broken, isOneFingerClickDown stays false until the next press,
        // so moving back into the viewport does not resume panning.
        if (movingCondition()) {
            if (isOneFingerClickDown) {
                Move();
                isCatching = true;
            }
        } else {
            isCatching = false;
            isOneFingerClickDown = false;
        }

        if (isCatching) {
            transform.position -= transform.right * speedX * dragOffset.x;
            transform.position -= transform.up * speedY * dragOffset.y;
        }
    }

    private bool isOneFingerClickDown = false;


    // 手指按下的起始点
    private void Begin() {
        float mousex = mouseX();
        float mousey = mouseY();
        startPoint = new Vector2(mousex, mousey);
    }

    // 计算物体的移动位置
    private void Move() {
        float mousex = mouseX();
        float mousey = mouseY();
        Vector2 curPoint = new Vector2(mousex, mousey);
        // Offset since the last frame, not since the press; startPoint is moved forward so the
        // next frame measures only new movement.
        dragOffset = curPoint - startPoint;
        startPoint = curPoint;
    }

}
