/*
 * Provides a component singleton. The first read of Instance creates a new object with T attached,
 * and the base Awake stores it, moves it to the scene root and runs _OnCreate. Any other T that
 * wakes while one exists destroys its own object at once. When the stored instance is destroyed,
 * _OnDestroy runs, its reference fields are nulled and the slot is emptied, so the next read
 * creates a new one.
 */
using UnityEngine;


namespace obterix
{
    /// <summary>
    /// 消耗性单例，在不需要时销毁，节省Gameobject的内存
    /// </summary>
    public class VUnityInstance<T> : MonoBehaviour where T : VUnityInstance<T>
    {
        static T instance__;
        public static T Instance
        {
            get
            {
                if (instance__ == null)
                {
                    // AddComponent runs Awake at once, and Awake fills instance__ before the
                    // return below.
                    new GameObject(typeof(T).Name).AddComponent<T>();// 会触发Awake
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
                T inst = instance__;
                inst._OnDestroy();
                instance__ = null;
                GameObject.DestroyImmediate(inst.gameObject);
                GCMgr.SetFieldsNull_WithoutStatic<T>(inst);
            }
        }

        public void Awake()
        {
            if (instance__ != null)
            {
                if (instance__ != this)
                {
                    GameObject.DestroyImmediate(gameObject);
                    return;
                }
            }
            else
            {
                instance__ = (T)this;
                // Moving the object to the scene root is needed because DontDestroyOnLoad only
                // applies to root objects.
                instance__.transform.parent = null;
                instance__._OnCreate();
            }
        }
        public void OnDestroy()
        {
            if (instance__ != null)
            {
                // Only the stored instance empties the slot; a duplicate removed in Awake leaves
                // it alone.
                if (instance__ == this)
                {
                    instance__._OnDestroy();
                    GCMgr.SetFieldsNull_WithoutStatic<T>(instance__);
                    instance__ = null;
                }
            }
        }

        protected virtual void _OnCreate()
        {

        }
        protected virtual void _OnDestroy()
        {

        }
        protected virtual void _OnFind()
        {

        }
        public void DontDestroyOnLoad()
        {
            GameObject.DontDestroyOnLoad(gameObject);
        }
    }
}
