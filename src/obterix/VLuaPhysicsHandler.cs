/*
 * Forwards Unity's 3D and 2D collision and trigger messages to script functions. Init stores this
 * component in the script table and reads each callback by its Unity message name. A name the
 * script does not define leaves its delegate null, so that message is ignored. Clear, which also
 * runs when the component is destroyed, drops every delegate so no script function is called
 * afterwards.
 */
using System;
using UnityEngine;
using XLua;

namespace obterix
{
    /// <summary>
    /// It must sit on the same object as the behaviour component, which finds it there with
    /// GetComponent while it initialises.
    /// </summary>
    public class VLuaPhysicsHandler : MonoBehaviour
    {
        /// <summary>
        /// These are public, so C# code can set or replace a callback after Init has run.
        /// </summary>
        public Action<Collision> onCollisionEnter_ = null;
        public Action<Collision> onCollisionStay_ = null;
        public Action<Collision> onCollisionExit_ = null;
        public Action<Collider> onTriggerEnter_ = null;
        public Action<Collider> onTriggerStay_ = null;
        public Action<Collider> onTriggerExit_ = null;

        public Action<Collision2D> onCollisionEnter2D_ = null;
        public Action<Collision2D> onCollisionStay2D_ = null;
        public Action<Collision2D> onCollisionExit2D_ = null;
        public Action<Collider2D> onTriggerEnter2D_ = null;
        public Action<Collider2D> onTriggerStay2D_ = null;
        public Action<Collider2D> onTriggerExit2D_ = null;        

        private void OnDestroy()
        {
            // Dropping the delegates here means the script functions are no longer referenced once
            // the object is gone.
            Clear();
        }
        public void Init(XLua.LuaTable luaBev)
        {
            // Stored under physicsHandler_ so script code can reach this component through its own
            // table.
            luaBev.Set("physicsHandler_", this);
            // Each Get overwrites its delegate, with null when the function is missing, so calling
            // Init again rebinds to the table's current functions.
            luaBev.Get("OnCollisionEnter", out onCollisionEnter_);
            luaBev.Get("OnCollisionStay", out onCollisionStay_);
            luaBev.Get("OnCollisionExit", out onCollisionExit_);
            luaBev.Get("OnTriggerEnter", out onTriggerEnter_);
            luaBev.Get("OnTriggerStay", out onTriggerStay_);
            luaBev.Get("OnTriggerExit", out onTriggerExit_);

            luaBev.Get("OnCollisionEnter2D", out onCollisionEnter2D_);
            luaBev.Get("OnCollisionStay2D", out onCollisionStay2D_);
            luaBev.Get("OnCollisionExit2D", out onCollisionExit2D_);
            luaBev.Get("OnTriggerEnter2D", out onTriggerEnter2D_);
            luaBev.Get("OnTriggerStay2D", out onTriggerStay2D_);
            luaBev.Get("OnTriggerExit2D", out onTriggerExit2D_);

        }
        public void Clear()
        {
            onCollisionEnter_ = null;
            onCollisionStay_ = null;
            onCollisionExit_ = null;
            onTriggerEnter_ = null;
            onTriggerStay_ = null;
            onTriggerExit_ = null;

            onCollisionEnter2D_ = null;
            onCollisionStay2D_ = null;
            onCollisionExit2D_ = null;
            onTriggerEnter2D_ = null;
            onTriggerStay2D_ = null;
            onTriggerExit2D_ = null;
        }
        /// <summary>
        /// Unity sends collision messages only when a rigidbody takes part; the Collision argument
        /// is passed straight to the script.
        /// </summary>
        public void OnCollisionEnter(Collision collision)
        {
            if (onCollisionEnter_ != null)
            {
                onCollisionEnter_(collision);
            }
        }
        public void OnCollisionStay(Collision collision)
        {
            if (onCollisionStay_ != null)
            {
                onCollisionStay_(collision);
            }
        }
        public void OnCollisionExit(Collision collision)
        {
            if (onCollisionExit_ != null)
            {
                onCollisionExit_(collision);
            }
        }
        /// <summary>
        /// Trigger messages need a collider marked as trigger and pass the other collider, not a
        /// Collision, to the script.
        /// </summary>
        public void OnTriggerEnter(Collider other)
        {
            if (onTriggerEnter_ != null)
            {
                onTriggerEnter_(other);
            }
        }
        public void OnTriggerStay(Collider other)
        {
            if (onTriggerStay_ != null)
            {
                onTriggerStay_(other);
            }
        }
        public void OnTriggerExit(Collider other)
        {
            if (onTriggerExit_ != null)
            {
                onTriggerExit_(other);
            }
        }

        /// <summary>
        /// The 2D messages come only from 2D physics components and use their own delegates, so a
        /// script can handle the 2D and 3D sets independently.
        /// </summary>
        public void OnCollisionEnter2D(Collision2D collision)
        {
            if (onCollisionEnter2D_ != null)
            {
                onCollisionEnter2D_(collision);
            }
        }
        public void OnCollisionStay2D(Collision2D collision)
        {
            if (onCollisionStay2D_ != null)
            {
                onCollisionStay2D_(collision);
            }
        }
        public void OnCollisionExit2D(Collision2D collision)
        {
            if (onCollisionExit2D_ != null)
            {
                onCollisionExit2D_(collision);
            }
        }
        public void OnTriggerEnter2D(Collider2D collision)
        {
            if (onTriggerEnter2D_ != null)
            {
                onTriggerEnter2D_(collision);
            }
        }
        public void OnTriggerStay2D(Collider2D collision)
        {
            if (onTriggerStay2D_ != null)
            {
                onTriggerStay2D_(collision);
            }
        }
        public void OnTriggerExit2D(Collider2D collision)
        {
            if (onTriggerExit2D_ != null)
            {
                onTriggerExit2D_(collision);
            }
        }
    }
}
