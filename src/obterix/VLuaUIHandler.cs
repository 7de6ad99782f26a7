/*
 * Forwards pointer, drag and drop events from the UI event system to script functions. Init
 * registers this component under uiHandler_ in the script table and reads one function for each
 * event name. A missing function leaves its delegate null, so that event is ignored. Clear, called
 * by the owning behaviour and on destroy, drops all delegates.
 */
using System;
using UnityEngine;
using XLua;
using UnityEngine.EventSystems;

namespace obterix
{
    /// <summary>
    /// Because it implements these handler interfaces, the event system delivers the events to this
    /// object when a raycast hits it.
    /// </summary>
    public class VLuaUIHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerExitHandler, IPointerEnterHandler, IDropHandler
    {
        public Action<PointerEventData> onBeginDrag_;
        public Action<PointerEventData> onDrag_;
        public Action<PointerEventData> onEndDrag_;
        public Action<PointerEventData> onPointerDown_;
        public Action<PointerEventData> onPointerUp_;
        public Action<PointerEventData> onPointerClick_;
        public Action<PointerEventData> onPointerEnter_;
        public Action<PointerEventData> onPointerExit_;
        public Action<PointerEventData> onDrop_;
        /// <summary>
        /// Clearing here stops any later event from reaching script functions after the object is
        /// destroyed.
        /// </summary>
        private void OnDestroy()
        {
            Clear();
        }
        /// <summary>
        /// Each Get overwrites its delegate, so calling Init again picks up the table's current
        /// functions, and a missing one becomes null.
        /// </summary>
        public void Init(XLua.LuaTable luaBev)
        {
            luaBev.Set("uiHandler_", this);
            luaBev.Get("OnBeginDrag", out onBeginDrag_);
            luaBev.Get("OnDrag", out onDrag_);
            luaBev.Get("OnEndDrag", out onEndDrag_);
            luaBev.Get("OnPointerDown", out onPointerDown_);
            luaBev.Get("OnPointerUp", out onPointerUp_);
            luaBev.Get("OnPointerClick", out onPointerClick_);
            luaBev.Get("OnPointerEnter", out onPointerEnter_);
            luaBev.Get("OnPointerExit", out onPointerExit_);
            luaBev.Get("OnDrop", out onDrop_);
        }
        public void Clear()
        {
            onBeginDrag_ = null;
            onDrag_ = null;
            onEndDrag_ = null;
            onPointerDown_ = null;
            onPointerUp_ = null;
            onPointerClick_ = null;
            onPointerEnter_ = null;
            onPointerExit_ = null;
            onDrop_ = null;
        }
        /// <summary>
        /// Begin drag and end drag bracket the OnDrag calls; the same event data object is passed
        /// to the script unchanged.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (onBeginDrag_ != null)
            {
                onBeginDrag_(eventData);
            }
        }
        public void OnDrag(PointerEventData eventData)
        {
            if (onDrag_ != null)
            {
                onDrag_(eventData);
            }
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            if (onEndDrag_ != null)
            {
                onEndDrag_(eventData);
            }
        }
        public void OnPointerDown(PointerEventData eventData)
        {
            if (onPointerDown_ != null)
            {
                onPointerDown_(eventData);
            }
        }
        public void OnPointerUp(PointerEventData eventData)
        {
            if (onPointerUp_ != null)
            {
                onPointerUp_(eventData);
            }
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            if (onPointerClick_ != null)
            {
                onPointerClick_(eventData);
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (onPointerEnter_ != null)
            {
                onPointerEnter_(eventData);
            }
        }


        public void OnPointerExit(PointerEventData eventData)
        {
            if (onPointerExit_ != null)
            {
                onPointerExit_(eventData);
            }
        }
        
        /// <summary>
        /// Drop is delivered to the object under the pointer when a drag ends over it, not to the
        /// object that was dragged.
        /// </summary>
        public void OnDrop(PointerEventData eventData)
        {
            if (onDrop_ != null)
            {
                onDrop_(eventData);
            }
        }
    }
}
