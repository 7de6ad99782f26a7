/*
 * The compass of the knowledge-space UI: its panels are its children; QuitAll closes them all.
 */
using UnityEngine;

namespace Welralio.ApplicationServices.LogHelper
{
    public class CompassController : MonoBehaviour
    {
        public void QuitAll()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}
