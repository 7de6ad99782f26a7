/*
 * Shows a city entry's name in a reused scroll-list cell and raises event 6012 with that entry
 * when clicked.
 */
using UnityEngine.UI;

public class CityCell : ReuseScroller.BaseCell<CityItem>
{
    public Text label;
    public Button button;
    public override void UpdateContent(CityItem item)
    {
        label.text = item.name;

        // Cells are reused for other items, so old listeners are cleared first.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => { EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<CityItem>(6012, item); });
    }
}
