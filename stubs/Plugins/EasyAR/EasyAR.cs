// Stand-in for the EasyAR plug-in (Unity AR SDK, not available here): no camera; a picture is "seen" only when a typed command or a test names it (CameraDeviceBehaviour.See).
using System.Collections.Generic;
using UnityEngine;

namespace EasyAR
{
    public class EasyARBehaviour : MonoBehaviour
    {
        public string Key;
    }

    public class CameraDeviceBehaviour : MonoBehaviour
    {
        static readonly List<CameraDeviceBehaviour> s_Open = new List<CameraDeviceBehaviour>();

        public bool IsOpen { get; private set; }

        public bool OpenAndStart()
        {
            IsOpen = true;
            s_Open.Remove(this);
            s_Open.Add(this);
            return true;
        }

        public bool Close()
        {
            IsOpen = false;
            s_Open.Remove(this);
            // A closed camera tracks nothing: every target it had found is lost.
            if (s_Open.Count == 0)
                ImageTargetBehaviour.LoseAll();
            return true;
        }

        /// <summary>
        /// The device camera is pointed at the named picture: with an open camera (its object active),
        /// each loaded target whose Name is that picture is found and any other found target is lost.
        /// Returns how many targets were found.
        /// </summary>
        public static int See(string picture)
        {
            s_Open.RemoveAll(c => c == null || !c.IsOpen);
            bool tracking = s_Open.Exists(c => c.gameObject.activeInHierarchy);
            return ImageTargetBehaviour.Track(tracking ? picture : null);
        }
    }

    /// <summary>
    /// An image target: from its Start (where the target is loaded) its GameObject is hidden until
    /// the picture is found, shown when found and hidden again when lost (EasyAR's active control).
    /// </summary>
    public class ImageTargetBehaviour : MonoBehaviour
    {
        static readonly List<ImageTargetBehaviour> s_Loaded = new List<ImageTargetBehaviour>();

        public string Name;
        public string Path;

        bool m_Found;

        void Start()
        {
            s_Loaded.Add(this);
            gameObject.SetActive(false);
        }

        void OnDestroy()
        {
            s_Loaded.Remove(this);
        }

        internal static int Track(string picture)
        {
            s_Loaded.RemoveAll(t => t == null);
            int found = 0;
            foreach (ImageTargetBehaviour t in s_Loaded.ToArray())
            {
                bool seen = picture != null && t.Name == picture && t.transform.parent != null && t.transform.parent.gameObject.activeInHierarchy;
                if (seen)
                    found++;
                if (seen && !t.m_Found)
                {
                    t.m_Found = true;
                    t.gameObject.SetActive(true);
                }
                else if (!seen && t.m_Found)
                {
                    t.m_Found = false;
                    t.gameObject.SetActive(false);
                }
            }
            return found;
        }

        internal static void LoseAll()
        {
            Track(null);
        }
    }
}
