/*
 * Roulette slot that shows an item name and images and can be highlighted. InitSlot stores the
 * slot index and item, sets the name text when enabled, and refreshes the images. Refreshing
 * always turns the highlight off. Select and UnSelect switch the highlight through the virtual
 * IsHighLighted, which subclasses may override.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 무기 구매창에서 입력받은 텍스트와 확률 값을 기반으로 룰렛의 슬롯을 구성하는 역할
/// </summary>
public class RouletteSlot : MonoBehaviour
{
    public bool IsNeedShoInfoText = true;
    [SerializeField] Text infoText;
    [SerializeField] ImageGroupInSlot imageGroup;

    // 슬롯 상 하이라이트 오브젝트의 활성화 여부를 판단
    [SerializeField] GameObject highlighObj = null;

    /// <summary>
    /// Reads the highlight object's activeInHierarchy, which is false when a parent is inactive
    /// even if the object itself is set active.
    /// </summary>
    public virtual bool IsHighLighted
    {
         get {
            return highlighObj.activeInHierarchy;
        }
        set {
            highlighObj.SetActive(value);
        }
    }

    public int index;
    public DataItem dataItem;

    public virtual void InitSlot(int index, DataItem dataItem)
    {
        this.index = index;
        this.dataItem = dataItem;
        // When the text is enabled, infoText must be assigned and dataItem must not be null.
        if (IsNeedShoInfoText)
        {
            infoText.text = dataItem.itemName;
        }
        UpdateUI();
    }

    protected virtual void UpdateUI()
    {
        imageGroup.UpdateUI(dataItem);
        IsHighLighted = false ;
    }

    public void Select()
    {
        IsHighLighted = true;
    }

    public void UnSelect()
    {
        IsHighLighted = false;
    }
}
