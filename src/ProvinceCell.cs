/*
 * Shows a province entry's name in a reused scroll-list cell and raises event 6010 with that entry
 * when clicked.
 */
using UnityEngine.UI;

public class ProvinceCell : ReuseScroller.BaseCell<ProvinceItem>
{
    public Text label;
    public Button button;
    public override void UpdateContent(ProvinceItem item)
    {
        label.text = item.name;

        // Cells are reused for other items, so old listeners are cleared first.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => { EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<ProvinceItem>(6010, item); });
    }
}
