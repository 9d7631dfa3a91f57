using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tab of TabManager. A click calls the tab; when TabManager then asks for the filter, the
/// current tab tells the weapon list which item type to show.
/// </summary>
public class NewTabBtn : MonoBehaviour
{
    // Position of this tab in TabManager.tabTransforms.
    public int tabIndex;
    public ItemType filterType;

    private void Start()
    {
        var button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(OnClickTab);
        }

        // TabManager posts TabFilter without a poster once it has brought the called tab to the
        // front.
        EventManager.Instance.AddListener(GameEvent.TabFilter, new EventData(gameObject, (poster) =>
        {
            if (poster == null && TabManager.Instance.currentClickedTab == this)
            {
                EventManager.Instance.EventPost(EventType.newTabBtnClickedDone, this);
            }
        }));
    }

    public void OnClickTab()
    {
        EventManager.Instance.EventPost(GameEvent.TabCalled, this);
    }
}
