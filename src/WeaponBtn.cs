/*
 * UI button for one weapon item in an inventory list. On Start it subscribes to several game
 * events that refresh its count, upgrade icon and drag blocker, and it opens the weapon popup when
 * its own click event comes back. Every refresh is put off one frame by a coroutine. The count
 * shown is items obtained minus items in use. WeaponBtnManager creates these buttons, calls
 * InitItemBtn and orders them through Compare.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using UnityEngine;
using UnityEngine.UI;

public class WeaponBtn : MonoBehaviour
{
    public DataWeaponItem itemData;
    public DraggableItemBtn btn;
    public RectTransform btnRtrs;

    [SerializeField] private Image imageRankIcon;
    [SerializeField] private Button button;
    [SerializeField] private Text obtainCountText;
    [SerializeField] private List<Image> weaponImgs;
    [SerializeField] private GameObject upgradableIcon;
    [SerializeField] private GameObject wrapObj;
    [SerializeField] private GameObject popupRootObj;
    [SerializeField] private GameObject notAbleToDragObj;

    private const string levelTextFormat = "Lv. {0}";
    private const string amountTextFormat0 = "Item : <color=yellow>{0}</color>\nEquip : <color=cyan>{1}</color>";
    private const string amountTextFormat1 = "Item : <color=yellow>{0}</color>";

    /// <summary>
    /// The getter has a side effect: it also shows the blocker whenever UsingAmount has reached
    /// currentObtainCount. For example, 3 obtained and 3 in use gives false. The setter only
    /// toggles the blocker, so IsDraggable = IsDraggable recomputes and applies the state.
    /// </summary>
    public bool IsDraggable
    {
        get
        {
            bool isDraggable = itemData.UsingAmount < itemData.currentObtainCount;
            notAbleToDragObj.SetActive(!isDraggable);
            return isDraggable;
        }
        set
        {
            notAbleToDragObj.SetActive(!value);
        }
    }

    /// <summary>
    /// Read back from activeInHierarchy, so this is false whenever a parent of the icon is
    /// inactive, even if the icon was set active.
    /// </summary>
    public bool IsUpgradable
    {
        get
        {
            return upgradableIcon.activeInHierarchy;
        }
        set
        {
            upgradableIcon.SetActive(value);
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        btnRtrs = GetComponent<RectTransform>();
        // A single listener object is shared by the five events below, each of which only
        // schedules UpdateObtainUI.
        EventData data = new EventData(gameObject, (poster) =>
        {
            UpdateObtainUI();
        }
        );
        EventManager.Instance.AddListener(EventType.weaponBtnManagerInitDone, data);
        EventManager.Instance.AddListener(EventType.moneyValueChanged, data);
        EventManager.Instance.AddListener(EventType.goldValueChanged, data);
        EventManager.Instance.AddListener(EventType.newTabBtnClickedDone, data);
        EventManager.Instance.AddListener(EventType.playerEquipmentChanged, data);
        EventManager.Instance.AddListener(EventType.weaponBtnClicked, new EventData(gameObject, poster =>
        {
            // The click event reaches every button, so only the button that posted it reacts.
            if (poster.Equals(this))
            {
                // While the popup already shows this item, clicking again leaves it as it is.
                if(PopUpManager.Instance.IsPopupOn())
                {
                    var nowData = PopUpManager.Instance.GetNowPopupData();
                    if (nowData != null && nowData.Equals(itemData))
                    {
                        return;
                    }
                }
                PopUpManager.Instance.ShowPopUpForWeaponBtn(this);
            }
        }
        ));

        EventManager.Instance.AddListener(EventType.endDraggingItem, new EventData(gameObject, (poster) =>
        {
            // Only drags that came from somewhere, with draggedFrom set, trigger a refresh.
            DraggingItem drag = poster.GetComponent<DraggingItem>();
            if(drag == null)
            {
                return;
            }
            if(drag.draggedFrom == null)
            {
                return;
            }
            UpdateObtainUI();
        }));

        EventManager.Instance.AddListener(EventType.beginDraggingItem, new EventData(gameObject, (poster) =>
        {
            if(poster == null)
            {
                return;
            }
            // Only drags that start from a WeaponBtn recheck this button's drag state.
            if (poster.GetComponent<WeaponBtn>() == null)
            {
                return;
            }
            IsDraggable = IsDraggable;
        }));

        button.onClick.AddListener(OnClickRectBtn);
        // Initialization runs again here with whatever itemData holds by now, such as the data
        // WeaponBtnManager set right after Instantiate.
        InitItemBtn(itemData);
    }

    public void OnClickRectBtn()
    {
        EventManager.Instance.EventPost(EventType.weaponBtnClicked, this);
    }

    public bool IsMaxLevel()
    {
        return (itemData.itemLevel >= itemData.itemMaxLevel);
    }

    public void SetActivePopupRoot(bool isActive)
    {
        popupRootObj.SetActive(isActive);
    }

    public void SetActiveBtn(bool isActive)
    {
        wrapObj.SetActive(isActive);
    }

    /// <summary>
    /// ItemType.All shows every button; any other type shows only buttons whose item has that type.
    /// </summary>
    public void SetActiveByType(ItemType type)
    {
        if (type.Equals(ItemType.All))
        {
            SetActiveBtn(true);
            return;
        }

        SetActiveBtn(type.Equals(itemData.itemType));
    }

    public void InitItemBtn(DataWeaponItem data)
    {
        itemData = data;
        btn.Init(data);
        InitBoundaryColor();
        UpdateContent();
    }
    private void InitBoundaryColor()
    {
        imageRankIcon.sprite = ColorSetting.GetRankSprite(itemData.grade);
    }

    private void UpdateContent()
    {
        // update content image
        for (int i = 0; i < weaponImgs.Count; i++)
        {
            // Images beyond the sprite count are hidden.
            if(i >= itemData.itemSprites.Length)
            {
                // Images beyond the item's sprite count are hidden, and images within range are
                // not re-enabled here.
                weaponImgs[i].gameObject.SetActive(false);
                continue;
            }
            weaponImgs[i].sprite = itemData.itemSprites[i];
        }

        UpdateObtainUI();
    }

    public void UpdateObtainUI()
    {
        StartCoroutine(IeUpdateNextFrame());
    }

    private IEnumerator IeUpdateNextFrame()
    {
        // Waiting one frame lets the values changed by the triggering event settle before the UI
        // is read.
        yield return null;

        // Upgradable needs enough coins for needCoinForUpgrade and a level below itemMaxLevel.
        IsUpgradable = TankManager.Instance.Coin >= itemData.needCoinForUpgrade && (!IsMaxLevel());

        IsDraggable = IsDraggable;
        var amount = itemData.currentObtainCount - itemData.UsingAmount;
        // Zero or a negative remainder shows no text at all.
        obtainCountText.text = (amount > 0) ? amount.ToString() : string.Empty;
    }

    public int Compare(WeaponBtn target)
    {
        return itemData.Compare(target.itemData);
    }
}
