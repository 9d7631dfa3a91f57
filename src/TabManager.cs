/*
 * Keeps a single TabManager instance and brings a clicked tab to the front. On each TabCalled
 * event it moves the shared panel backdrop under this object as its last child, puts the posting
 * tab above it, records that tab and posts TabFilter.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabManager : MonoBehaviour {

    private static TabManager instance;

    public NewTabBtn[] tabTransforms;
    public Transform panelBackTrs;

    public NewTabBtn currentClickedTab;

    public static TabManager Instance { get { return instance; } }

    private void Awake()
    {
        InitInstance();
    }
    private void InitInstance()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
    }

    private void OnValidate()
    {
        if (tabTransforms.Length == 0)
        {
            tabTransforms = GetComponentsInChildren<NewTabBtn>();
        }
    }

    private void Start()
    {
        EventManager.Instance.AddListener(GameEvent.TabCalled, new EventData(gameObject, (poster) => {

            NewTabBtn tabBtn = poster.GetComponent<NewTabBtn>();
            int tabIndex = tabBtn.tabIndex;
            panelBackTrs.SetParent(this.transform);
            panelBackTrs.SetAsLastSibling();
            // tabIndex indexes tabTransforms, so each tab's tabIndex must match its place in the
            // array.
            tabTransforms[tabIndex].transform.SetAsLastSibling();
            currentClickedTab = tabBtn;
            EventManager.Instance.EventPost(GameEvent.TabFilter);
        }));
    }
    public void SelectTabByEquipType(ItemType type)
    {
        for (int i = 0; i < tabTransforms.Length; i++)
        {
            // Every tab whose filter type matches raises its own TabCalled event.
            if (tabTransforms[i].filterType.Equals(type))
            {
                EventManager.Instance.EventPost(GameEvent.TabCalled, tabTransforms[i]);
            }
        }
    }
}
