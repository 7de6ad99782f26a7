// Stand-in for UnityEngine.EventSystems' BaseRaycaster and PhysicsRaycaster (engine not available here).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
        // The enabled raycasters, which EventSystem.RaycastAll asks in turn.
        internal static readonly List<BaseRaycaster> all = new List<BaseRaycaster>();

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        public abstract Camera eventCamera { get; }

        public virtual int sortOrderPriority { get { return int.MinValue; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!all.Contains(this))
                all.Add(this);
        }

        protected override void OnDisable()
        {
            all.Remove(this);
            base.OnDisable();
        }
    }

    // Finds the colliders under the pointer through the camera on the same object (or the main camera).
    public class PhysicsRaycaster : BaseRaycaster
    {
        public int eventMask = -1;

        public override Camera eventCamera
        {
            get
            {
                Camera cam = GetComponent<Camera>();
                return cam != null ? cam : Camera.main;
            }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Camera cam = eventCamera;
            if (cam == null)
                return;
            Ray ray = cam.ScreenPointToRay(eventData.position);
            // Unity's PhysicsRaycaster returns nothing when the pointer lies outside the camera's
            // pixel rect, limits the cast to the camera's clip range and ANDs eventMask with the
            // camera's culling mask; this stub does none of these.
            RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity, eventMask);
            var sorted = new List<RaycastHit>(hits);
            sorted.Sort((a, b) => Vector3.Distance(ray.origin, a.point).CompareTo(Vector3.Distance(ray.origin, b.point)));
            foreach (RaycastHit hit in sorted)
            {
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = hit.collider.gameObject,
                    module = this,
                    distance = Vector3.Distance(ray.origin, hit.point),
                    worldPosition = hit.point,
                    screenPosition = eventData.position,
                    index = resultAppendList.Count,
                    sortingOrder = 0
                });
            }
        }
    }
}
