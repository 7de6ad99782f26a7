/*
 * Pool of copies of one component prefab: InitUIPool makes the copies directly under a UI
 * container (named as given), InitPool under a new holder object of the given name. Allocate
 * hands out an inactive copy (making a new one when none is left), Free deactivates it and takes
 * it back under the pool's parent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObjectPoolSystem
{
    public class CObjectPoolManager<T> where T : Component
    {
        T m_Prefab;
        Transform m_Parent;
        string m_Name;
        int m_MaxCount;
        readonly Stack<T> m_Free = new Stack<T>();

        public void InitUIPool(T prefab, int initCount, int maxCount, GameObject parent, string name)
        {
            Init(prefab, initCount, maxCount, parent.transform, name);
        }

        public void InitPool(T prefab, int initCount, int maxCount, Transform parent, string parentName)
        {
            GameObject holder = new GameObject(parentName);
            holder.transform.SetParent(parent, false);
            Init(prefab, initCount, maxCount, holder.transform, prefab.name);
        }

        void Init(T prefab, int initCount, int maxCount, Transform parent, string name)
        {
            m_Prefab = prefab;
            m_Parent = parent;
            m_Name = name;
            m_MaxCount = maxCount;
            for (int i = 0; i < initCount; i++)
                m_Free.Push(Create());
        }

        T Create()
        {
            T item = Object.Instantiate(m_Prefab, m_Parent, false);
            item.name = m_Name;
            item.gameObject.SetActive(false);
            return item;
        }

        public T Allocate()
        {
            T item = null;
            while (m_Free.Count > 0 && item == null)
                item = m_Free.Pop();
            if (item == null)
                item = Create();
            item.transform.SetAsLastSibling();
            item.gameObject.SetActive(true);
            return item;
        }

        public void Free(T item)
        {
            if (item == null || m_Free.Contains(item))
                return;
            item.gameObject.SetActive(false);
            item.transform.SetParent(m_Parent, false);
            if (m_Free.Count < m_MaxCount)
                m_Free.Push(item);
            else
                Object.Destroy(item.gameObject);
        }
    }
}
