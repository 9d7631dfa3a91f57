using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tab of TabManager. A click calls the tab, which brings it to the front and filters the weapon
/// list by its item type.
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
    }

    public void OnClickTab()
    {
        EventManager.Instance.EventPost(GameEvent.TabCalled, this);
    }
}
