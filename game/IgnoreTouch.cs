/*
 * A Button whose raycast filter rejects every point, so raycasts never hit it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class IgnoreTouch : Button,ICanvasRaycastFilter
{
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return false;
    }
}
