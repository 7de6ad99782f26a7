// Stand-in for the ReuseScroller plug-in's list cell: BaseController fills each cell it makes through UpdateContent.
using UnityEngine.EventSystems;

namespace ReuseScroller
{
    public abstract class BaseCell<T> : UIBehaviour
    {
        public int dataIndex;

        public abstract void UpdateContent(T item);
    }
}
