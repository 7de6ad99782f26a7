/*
 * Keeps one manager object alive across scene loads, created on demand through the shared
 * component singleton base.
 */
using UnityEngine;

namespace obterix
{
    public class VCoroutineMgr : VUnityInstance<VCoroutineMgr>
    {
        protected override void _OnCreate()
        {
            DontDestroyOnLoad(gameObject);
        }

        protected override void _OnDestroy()
        {

        }
    }
}
