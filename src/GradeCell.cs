/*
 * Shows a grade entry's name in a reused scroll-list cell and raises event 6014 with that entry
 * when clicked.
 */
using UnityEngine;
using Tacticsoft;
using UnityEngine.UI;

public class GradeCell : ReuseScroller.BaseCell<GradeSItem>
{
    public Text label;
    public Button button;
    public override void UpdateContent(GradeSItem item)
    {
        label.text = item.name;

        // Cells are reused for other items, so old listeners are cleared first.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => { EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<GradeSItem>(6014, item); });
    }
}
