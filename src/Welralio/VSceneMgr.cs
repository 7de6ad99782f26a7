/*
 * Scene switching of the knowledge-space code: current is the active scene's name, SwitchScene
 * loads a scene by name.
 */
using UnityEngine.SceneManagement;

namespace Welralio.ApplicationServices.LogHelper
{
    public class VSceneMgr
    {
        public static string current
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        public static void SwitchScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
