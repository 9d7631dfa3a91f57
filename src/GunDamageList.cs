/*
 * One result row that shows a weapon's rank icon, its images, its damage share as a percentage and
 * an optional best mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunDamageList : MonoBehaviour
{
    #region Variables

    [SerializeField]
    Image imageRankIcon;
    [SerializeField]
    ImageGroupInSlot imageGroup;
    [SerializeField]
    Text dmgRateText;

    [SerializeField]
    GameObject bestMarkObj;

    #endregion

    public void UpdateUI(DataItem itemData, float dmgRate, bool IsBest = false)
    {
        imageRankIcon.sprite = ColorSetting.GetRankSprite(itemData.grade);
        imageGroup.UpdateUI(itemData);
        // P1 gives one decimal, e.g. 0.25 shows as 25.0 with a culture-dependent percent sign.
        dmgRateText.text = dmgRate.ToString("P1");
        SetActiveBestMark(IsBest);
    }

    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public void SetActiveBestMark(bool IsBestMarkOn)
    {
        bestMarkObj.SetActive(IsBestMarkOn);
    }
}
