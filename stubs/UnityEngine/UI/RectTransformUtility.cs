// Stand-in for UnityEngine.RectTransformUtility (engine not available here).
namespace UnityEngine
{
    // Screen and world points: with no camera a screen point is the world point (x, y) of a
    // screen-space overlay canvas; with one, the camera converts.
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null)
                return new Vector2(worldPoint.x, worldPoint.y);
            return cam.WorldToScreenPoint(worldPoint);
        }

        public static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
        {
            if (cam != null)
                return cam.ScreenPointToRay(screenPos);
            // With no camera this stub starts the ray at z = -100000, where Unity starts it at z =
            // -100, so a rectangle lying between those depths is hit only here.
            return new Ray(new Vector3(screenPos.x, screenPos.y, -100000f), Vector3.forward);
        }

        // Where the ray through the screen point meets the rectangle's plane.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            Ray ray = ScreenPointToRay(cam, screenPoint);
            Vector3 normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(normal, ray.direction);
            if (Mathf.Abs(denom) < 1e-6f)
                return false;
            float distance = Vector3.Dot(normal, rect.position - ray.origin) / denom;
            if (distance < 0f)
                return false;
            worldPoint = ray.origin + ray.direction * distance;
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 worldPoint;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out worldPoint))
                return false;
            localPoint = rect.InverseTransformPoint(worldPoint);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            return RectangleContainsScreenPoint(rect, screenPoint, null);
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            if (!ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local))
                return false;
            Rect r = rect.rect;
            // Unlike Unity's Rect.Contains, which leaves out the max edges, this stub counts
            // points on the right and top edges as inside.
            return local.x >= r.xMin && local.x <= r.xMin + r.width && local.y >= r.yMin && local.y <= r.yMin + r.height;
        }
    }
}
