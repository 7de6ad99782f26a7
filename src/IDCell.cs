/*
 * Shows an identity (job) entry's name in a reused scroll-list cell and raises event 6015 with that entry
 * when clicked.
 */
using UnityEngine.UI;

public class IDCell : ReuseScroller.BaseCell<IDItem>
{
    public Text label;
    public Button button;
    public override void UpdateContent(IDItem item)
    {
        label.text = item.name;

        // Cells are reused for other items, so old listeners are cleared first.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => { EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<IDItem>(6015, item); });
    }
}
