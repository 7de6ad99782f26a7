/*
 * The hit tests of the geography classify games (GeoRayClassify, GeoRayDicClassify): GetOverUI
 * gives the topmost UI object under the pointer on a canvas, GetCollider2D the name of the
 * category board under the pointer as the named camera sees it (null when there is none).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CGeoRayClassifyMethod
{
    public GameObject GetOverUI(GameObject canvas)
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;
        GraphicRaycaster gr = canvas.GetComponent<GraphicRaycaster>();
        List<RaycastResult> results = new List<RaycastResult>();
        gr.Raycast(eventData, results);
        if (results.Count != 0)
        {
            return results[0].gameObject;
        }
        return null;
    }

    public string GetCollider2D(string cameraName)
    {
        GameObject cameraObject = GameObject.Find(cameraName);
        if (cameraObject == null)
        {
            return null;
        }
        Ray ray = cameraObject.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo))
        {
            return hitInfo.collider.gameObject.name;
        }
        return null;
    }
}
