/*
 * Fills a slot's image group from an item: items of type None or None2 hide every image, others
 * show one image per sprite in order and hide the spare slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageGroupInSlot : MonoBehaviour
{
    [SerializeField] private Image[] itemImgs;

    public virtual void UpdateUI(DataItem dataItem)
    {
        if (dataItem.itemType.Equals(ItemType.None) || dataItem.itemType.Equals(ItemType.None2))
        {
			for (var imageIndex = 0; imageIndex < itemImgs.Length; imageIndex++)
            {
                itemImgs[imageIndex].gameObject.SetActive(false);
                
            }

            return;
        }

        for (var imageIndex = 0; imageIndex < itemImgs.Length; imageIndex++)
        {
            // For example, three images and two sprites show the first two images and hide the
            // third.
            if (imageIndex < dataItem.itemSprites.Length)
            {
                itemImgs[imageIndex].sprite = dataItem.itemSprites[imageIndex];
                itemImgs[imageIndex].gameObject.SetActive(true);
                continue;
            }

            itemImgs[imageIndex].gameObject.SetActive(false);
        }
    }
}
