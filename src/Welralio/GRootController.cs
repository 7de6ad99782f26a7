/*
 * The panel controllers of the knowledge-space UI (GRoot.controller).
 */
namespace Welralio.ApplicationServices.LogHelper
{
    [System.Serializable]
    public class GRootController
    {
        public CompassController compassController;
    }
}
