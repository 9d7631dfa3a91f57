/*
 * Single-instance owner of the weapon button list. Once player data has loaded, it creates one
 * button per owned weapon item, sorts them and posts weaponBtnManagerInitDone. After that it
 * filters the buttons by type whenever a new tab is chosen. Sorting reorders both the list and the
 * buttons' sibling order under contentsRoot, so the on-screen order follows the item comparison.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class WeaponBtnManager : MonoBehaviour
{
    private static WeaponBtnManager instance;

    [SerializeField] private WeaponBtn prefab;
    [SerializeField] private Transform contentsRoot;
    [SerializeField] private List<WeaponBtn> weaponBtns = new List<WeaponBtn>();

    private DataWeaponItem[] dataItems;

    public static WeaponBtnManager Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        if (instance)
        {
            DestroyImmediate(this.gameObject);
            return;
        }

        instance = this;
    }

    IEnumerator Start()
    {
        // Buttons are built only after loading, because the isHave check below reads loaded data.
        yield return new WaitUntil(() => (PlayerDataSaveManager.Instance.IsLoadAll == true));
        CreateWeaponBtns();
        EventManager.Instance.EventPost(EventType.weaponBtnManagerInitDone, this);

        // The tab listener is added only after the buttons exist, so tab changes posted before
        // this point are not applied.
        EventManager.Instance.AddListener(EventType.newTabBtnClickedDone, new EventData(this.gameObject, (poster) =>
        {
            var newTabBtn = poster.GetComponent<NewTabBtn>();
            for (int i = 0; i < weaponBtns.Count; i++)
            {
                weaponBtns[i].SetActiveByType(newTabBtn.filterType);
            }
        }));
    }

    /// <summary>
    /// Walks the sorted list from the end, so it returns the last item of the type that is
    /// equipable right now, or null if there is none.
    /// </summary>
    public DataWeaponItem GetDataWeaponItemAmongRestOfItems(ItemType type)
    {
        DataWeaponItem foundItem = null;
        for (int i = weaponBtns.Count - 1; i >= 0; i--)
        {
            var item = weaponBtns[i].itemData;
            if (item.itemType.Equals(type))
            {
                if (item.IsEquipalbeRightNow)
                {
                    foundItem = item;
                    break;
                }
            }
        }

        return foundItem;
    }

    private void CreateWeaponBtns()
    {
        dataItems = DataItemManager.Instance.weaponItems.ToArray();

        for (int i = 0; i < dataItems.Length; i++)
        {
            if(dataItems[i].isHave == false)
            {
                continue;
            }
            CreateWeaponBtn(dataItems[i]);
        }
        Sort();
    }

    public void CreateWeaponBtn(DataWeaponItem data)
    {
        // An item already shown, compared with Equals on its data, gets no second button.
        if (IsHaveThisBtn(data))
        {
            return;
        }

        var weaponBtn = Instantiate(prefab, contentsRoot);
        // Data is assigned right after Instantiate, before the button's own Start runs.
        weaponBtn.InitItemBtn(data);
        weaponBtns.Add(weaponBtn);
    }

    public void CreateWeaponBtnAndSort(DataWeaponItem data)
    {
        CreateWeaponBtn(data);
        Sort();
    }

    private bool IsHaveThisBtn(DataWeaponItem data)
    {
        for (int i = 0; i < weaponBtns.Count; i++)
        {
            if(weaponBtns[i].itemData.Equals(data))
            {
                return true;
            }
        }

        return false;
    }

    public void Sort()
    {
        weaponBtns.Sort(Compare);
        for (int i = 0; i < weaponBtns.Count; i++)
        {
            // Sibling order is made to match list order, so the layout shows the sorted sequence.
            weaponBtns[i].transform.SetSiblingIndex(i);
        }
    }

    public int Compare(WeaponBtn x, WeaponBtn y)
    {
        return x.Compare(y);
    }

    public void UpdateAllWeabtns()
    {
        for (int i = 0; i < weaponBtns.Count; i++)
        {
            // Each button schedules its refresh for the next frame.
            weaponBtns[i].UpdateObtainUI();
        }
    }
}
