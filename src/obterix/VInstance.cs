/*
 * Lazily builds one plain, non-component instance of T on the first read of Instance and runs its
 * _OnCreate hook once. Destroy runs _OnDestroy, nulls the instance's reference fields and empties
 * the static slot, so the next read of Instance builds a fresh object.
 */
using UnityEngine;


namespace obterix
{
    /// <summary>
    /// 真-单例
    /// </summary>
    public class VInstance<T> where T : VInstance<T>, new()
    {
        static T instance__;
        public static T Instance
        {
            get
            {
                if (instance__ == null)
                {
                    instance__ = new T();

                    instance__._OnCreate();
                }
                return instance__;
            }
        }
        public static bool HasInstance
        {
            get
            {
                return instance__ != null;
            }
        }
        public static void Destroy()
        {
            if (instance__ != null)
            {
                instance__._OnDestroy();
                // Only instance fields are cleared; the static slot is emptied separately on the
                // next line.
                GCMgr.SetFieldsNull_WithoutStatic<T>(instance__);
                instance__ = null;
            }
        }

        protected virtual void _OnCreate()
        {

        }
        protected virtual void _OnDestroy()
        {

        }
    }
}
