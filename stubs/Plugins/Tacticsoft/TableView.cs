// Stand-in for the Tacticsoft TableView plug-in; the code only imports its namespace, so nothing of it runs.
using UnityEngine;

namespace Tacticsoft
{
    public class TableView : MonoBehaviour
    {
    }
}
