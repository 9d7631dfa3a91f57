/*
 * Roulette slot for rewards that never shows a highlight. It can swap in a new item and change its
 * order among its sibling slots.
 */
using UnityEngine; 
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class RouletteRewardSlot : RouletteSlot
{
    /// <summary>
    /// Always false, and setting it does nothing, so the base Select, UnSelect and UpdateUI never
    /// touch the highlight object here.
    /// </summary>
    public override bool IsHighLighted
    { 
        get {
            return false; 
        }
        set { }
    }

    /// <summary>
    /// Replaces the slot's item only when one is given; with null nothing changes and the UI is not
    /// refreshed.
    /// </summary>
    public virtual void InitSlot(bool IsEmpty, DataItem dataItem = null)
    {
        if (dataItem != null)
        {
            this.dataItem = dataItem;
        }
    }

    public void UpdateRewardSlot(DataItem dataItem)
    {
        // The literal 0 cannot become a bool, so this calls the inherited InitSlot(int, DataItem).
        // That sets index 0, stores the item, sets the text and refreshes the images.
        InitSlot(0, dataItem);
    }

    /// <summary>
    /// Sibling order decides draw order among the slots under the same parent; the last sibling
    /// draws on top.
    /// </summary>
    public void SetSiblingIndex(int index)
    {
        transform.SetSiblingIndex(index);
    }

    public void SetLastSibling()
    {
        transform.SetAsLastSibling();
    }

    public int GetSibilingIndex()
    {
       return transform.GetSiblingIndex();
    }
}
