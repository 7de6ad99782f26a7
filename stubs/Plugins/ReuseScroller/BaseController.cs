// Stand-in for the ReuseScroller plug-in's list controller (a recycling scroll list): no scrolling or layout here;
// setting CellData makes one copy of cellObject per item under the list's content (or the controller itself) and fills it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ReuseScroller
{
    public abstract class BaseController<T> : UIBehaviour
    {
        public GameObject cellObject;
        public float defaultCellSize = 80.0f;
        public float spacing = 8.0f;

        List<T> cellData = new List<T>();
        readonly List<GameObject> cells = new List<GameObject>();

        public List<T> CellData
        {
            get { return cellData; }
            set
            {
                cellData = value ?? new List<T>();
                Refresh();
            }
        }

        protected virtual float GetCellSize(int index)
        {
            return defaultCellSize;
        }

        /// <summary>Makes the cells again from the current data.</summary>
        public void Refresh()
        {
            foreach (GameObject cell in cells)
                if (cell != null)
                    Destroy(cell);
            cells.Clear();
            if (cellObject == null)
                return;
            ScrollRect scroll = GetComponent<ScrollRect>();
            Transform parent = scroll != null && scroll.content != null ? scroll.content : transform;
            cellObject.SetActive(false);
            for (int i = 0; i < cellData.Count; i++)
            {
                GameObject cell = Instantiate(cellObject, parent, false);
                cell.name = cellObject.name + i;
                cell.SetActive(true);
                cells.Add(cell);
                BaseCell<T> baseCell = cell.GetComponent<BaseCell<T>>();
                if (baseCell != null)
                {
                    baseCell.dataIndex = i;
                    baseCell.UpdateContent(cellData[i]);
                }
            }
        }
    }
}
