/*
 * Shows one weapon from a cash package: its sprites, its border color and either a "GET" line for
 * items not yet owned or the owned level with the package's upgrade count.
 */
using AlsaVo;
using UnityEngine;
using UnityEngine.UI;

public class CashList : MonoBehaviour
{
    public Image boundaryImg;
    public Image[] itemImgs;

    public Text levelText;
    public Text contentText;

    private const string GetFormat = "<color=green>GET</color>";
    /// <summary>
    /// U+FE0E asks for the arrow to be drawn as text, not as an emoji.
    /// </summary>
    private const string LevelFormat = "Lv. {0} ▶\uFE0E <color=green>{1}</color>";
    private const string ContentFormat = "{0}\n<color=green>UPGRADE +{1}</color>";

    public void InitItemData(DataCash cashData, DataWeaponItem itemData, Color mainColor)
    {
        boundaryImg.color = mainColor;

        for (int i = 0; i < itemImgs.Length; i++)
        {
            // Image slots past the sprite count are hidden; the others are shown with their sprite.
            if (i >= itemData.itemSprites.Length)
            {
                itemImgs[i].gameObject.SetActive(false);
                continue;
            }
            
            itemImgs[i].gameObject.SetActive(true);
            itemImgs[i].sprite = itemData.itemSprites[i];
        }

        // An unowned item shows only "GET" and its name.
        if(itemData.isHave == false)
        {
            levelText.text = GetFormat;
            contentText.text = itemData.itemName;

            return;
        }

        // For example, level 5 with a levelUpCount of 3 shows "Lv. 5 ▶ 3" and "name / UPGRADE +3".
        levelText.text = string.Format(LevelFormat, itemData.itemLevel, cashData.levelUpCount);
        contentText.text = string.Format(ContentFormat, itemData.itemName, cashData.levelUpCount);
    }
}
