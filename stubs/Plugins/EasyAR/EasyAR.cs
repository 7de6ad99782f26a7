// Stand-in for the EasyAR plug-in (Unity AR SDK, not available here): its behaviours as plain state; no camera.
using UnityEngine;

namespace EasyAR
{
    public class EasyARBehaviour : MonoBehaviour
    {
        public string Key;
    }

    public class CameraDeviceBehaviour : MonoBehaviour
    {
        public bool IsOpen { get; private set; }

        public bool OpenAndStart()
        {
            IsOpen = true;
            return true;
        }

        public bool Close()
        {
            IsOpen = false;
            return true;
        }
    }

    public class ImageTargetBehaviour : MonoBehaviour
    {
        public string Name;
        public string Path;
    }
}
