/*
 * Root of the UI of the knowledge-space scenes (kp_space, the third code base VExtend comes from):
 * node is the object holding their canvases, controller their panel controllers.
 */
using UnityEngine;

namespace Welralio.ApplicationServices.LogHelper
{
    public class GRoot : MonoBehaviour
    {
        public static GRoot inst;
        public GameObject node;
        public GRootController controller = new GRootController();

        void Awake()
        {
            inst = this;
            if (node == null)
            {
                node = gameObject;
            }
        }
    }
}
