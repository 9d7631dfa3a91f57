/*
 * Fills the item detail panel in three contexts: preview, lobby upgrade and shop purchase. Each
 * public Update method sets the rank icon and the attribute bars, then chooses between two button
 * objects. btnObjs[0] is the action button whose price is animated; btnObjs[1] is the unavailable
 * button that carries UnableBtnText. Prices are animated by IeCoinUpdate starting from
 * lastCoinValue, which each call then sets to the new price, so the next animation starts from the
 * value on screen. In the lobby and shop views, the price colour follows CanUpgrade or CanBuy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using AlsaVo;

public class Viewer : MonoBehaviour
{
    public Text titleViewer;
    public Text levelViewer;

    [Space]
    public AttributeViewer[] attributeViewer;

    [Space]
    public Text btnTitleText;
    public Text btnExpectedValueText;
    public Text btnPriceText;

    public Text itemDetailText;

    public Text UnableBtnText;
    public Image goodsImg;
    public Sprite[] goodsSprites;

    public Image btnBackImg;
    public Image imageRankIcon;
    public GameObject[] btnObjs;

    /// <summary>
    /// The price the button last animated to; the next IeCoinUpdate starts counting from it.
    /// </summary>
    private int lastCoinValue;
    private int lastDiaValue;

    #region Get String
    private string GetUpgradeType(int index)
    {
        // The int is cast to UpgradeProperty; a value with no matching case yields an empty label.
        switch ((UpgradeProperty)index)
        {
            case UpgradeProperty.Atk:
                return Language.Instance.Get("popup", "atk");
            case UpgradeProperty.Duration:
                return Language.Instance.Get("popup", "duration");
            case UpgradeProperty.ShootSpeed:
                return Language.Instance.Get("popup", "shootSpeed");
            case UpgradeProperty.Hp:
                return Language.Instance.Get("popup", "hp");
            case UpgradeProperty.Speed:
                return Language.Instance.Get("popup", "speed");
            default:
                return string.Empty;
        }
    }
    #endregion
    /// <summary>
    /// 프리뷰 상황의 뷰어 텍스트를 갱신합니다.
    /// </summary>
    public void UpdateViewerForPreview(DataWeaponItem itemData, Color mainColor)
    {
        // Preview always shows the unavailable button with the preview text and the max level, and
        // runs no price animation.
        UpdateRankIcon(itemData);

        UpdateAttributeViewer(itemData, mainColor);
        btnObjs[0].SetActive(false);
        btnObjs[1].SetActive(true);

        this.titleViewer.text = itemData.itemName;
        this.itemDetailText.text = itemData.itemInfoString;
        btnExpectedValueText.text = string.Format(ConstValue.maxlevelFormat, itemData.itemMaxLevel);


        UnableBtnText.text = ConstValue.previewString;
        levelViewer.text = string.Format(ConstValue.maxlevelFormat, itemData.itemMaxLevel);
    }
    /// <summary>
    /// 로비에서 좌측 하단의 업그레이드 버튼 정보를 갱신합니다.
    /// </summary>
    public void UpdateViewerForWeaponBtnInLobby(DataWeaponItem itemData, Color mainColor)
    {
        UpdateRankIcon(itemData);

        Color titleColor = Color.white;
        // canUpgrade only sets the price colour; which button is shown depends on max level alone.
        bool canUpgrade = itemData.CanUpgrade();
        bool isMaxLevel = itemData.IsMaxLevel;

        UpdateAttributeViewer(itemData, mainColor);

        titleViewer.text = itemData.itemName;
        itemDetailText.text = itemData.itemInfoString;

        btnTitleText.text = ConstValue.upgradeStr;
        goodsImg.sprite = goodsSprites[(int)BuyType.Coin];
        levelViewer.text = string.Format(ConstValue.levelFormat, itemData.itemLevel, itemData.itemMaxLevel);
        // At max level, the unavailable button shows the max-level text and btnPriceText keeps
        // whatever it showed before.
        if (isMaxLevel)
        {
            btnExpectedValueText.text = string.Format(ConstValue.maxlevelFormat, itemData.itemMaxLevel);

            btnObjs[0].SetActive(false);
            btnObjs[1].SetActive(true);
            UnableBtnText.text = ConstValue.maxLevelString;

        }
        else
        {
            // The gain shown is next-level power minus current power, labelled by the item's
            // upgrade type.
            btnExpectedValueText.text = string.Format(ConstValue.upgradeInfoFormat, GetUpgradeType(itemData.upgradeType), (itemData.GetNextLevelPower() - itemData.GetCurrentPower()));

            btnObjs[0].SetActive(true);
            btnObjs[1].SetActive(false);

            // Stopping any running count first keeps two animations from writing btnPriceText at
            // once; note this stops every coroutine on this component.
            this.StopAllCoroutines();
            this.StartCoroutine(IeCoinUpdate(lastCoinValue, itemData.needCoinForUpgrade));
            // Assigned after the call, so the coroutine receives the old price as its starting
            // value.
            lastCoinValue = itemData.needCoinForUpgrade;
        }

        // Colour is applied in both branches, so at max level it still follows CanUpgrade.
        titleColor = ColorSetting.GetBuyAbleTextColor(canUpgrade);
        btnPriceText.color = titleColor;
    }
    /// <summary>
    /// 상점의 상세정보를 표시하는 부분의 정보를 갱신합니다.
    /// </summary>
    public void UpdateViewerForShop(DataWeaponItem itemData, Color mainColor)
    {
        UpdateRankIcon(itemData);

        Color titleColor = Color.white;
        // Any buyType other than Dia is priced and shown in coins.
        bool isDiaBuy = itemData.buyType == BuyType.Dia;
        // Stays false when the item is sold out, so GetBuyAbleTextColor receives false in that
        // case.
        bool canBuy = false;
        bool isMaxLevel = itemData.IsMaxLevel;
        bool IsSoldOut = itemData.IsSoldOut;

        UpdateAttributeViewer(itemData, mainColor);

        titleViewer.text = itemData.itemName;

        itemDetailText.text = itemData.itemInfoString;

        btnTitleText.text = ConstValue.buyStr;
        
        // The shop shows the max level rather than the current level, plus currentObtainCount over
        // maxObtainCount.
        levelViewer.text = string.Format(ConstValue.maxlevelFormat, itemData.itemMaxLevel);

        btnExpectedValueText.text = string.Format(ConstValue.obtainInfoFormat, itemData.currentObtainCount, itemData.maxObtainCount);


        // Sold out takes priority over price: the unavailable button shows the sold-out text and
        // no price animation runs.
        if (IsSoldOut)
        {
            btnObjs[0].SetActive(false);
            btnObjs[1].SetActive(true);
            UnableBtnText.text = ConstValue.soldOutString;
        }
        else
        {
            int needMaterial = 0;
            if (isDiaBuy)
            {
                // goodsSprites is indexed by BuyType, so it needs an entry for each currency used.
                goodsImg.sprite = goodsSprites[(int)BuyType.Dia];
                needMaterial = itemData.needDiaForBuy;
            }
            else
            {
                goodsImg.sprite = goodsSprites[(int)BuyType.Coin];
                needMaterial = itemData.needCoinForBuy;
            }

            canBuy = itemData.CanBuy();

            btnObjs[0].SetActive(true);
            btnObjs[1].SetActive(false);

            this.StopAllCoroutines();
            // lastCoinValue is shared across currencies and views, so switching from a coin price
            // to a dia price counts between the two numbers.
            this.StartCoroutine(IeCoinUpdate(lastCoinValue, needMaterial));
            lastCoinValue = needMaterial;
        }

        titleColor = ColorSetting.GetBuyAbleTextColor(canBuy);
        btnPriceText.color = titleColor;
    }
    /// <summary>
    /// Hides every attribute bar, then shows bars by upgradeType. Atk shows power and shoot delay.
    /// Hp shows tank hp, move speed and, when there are any, the summed power of hidden items.
    /// Other types leave every bar hidden. Each bar receives a label, display text, colour, and
    /// then a current value, a max value and a third number.
    /// </summary>
    private void UpdateAttributeViewer(DataWeaponItem itemData, Color titleColor)
    {
        UpdateRankIcon(itemData);

        InitViewer();
        if (itemData.upgradeType == (int)UpgradeProperty.Atk)
        {
            //Atk
            {
                int currentPower = itemData.GetCurrentPower();
                int maxPower = itemData.GetPowerByLevel(itemData.itemMaxLevel);
                int nextLevelPower = itemData.GetPowerByLevel(itemData.itemLevel + 1);
                // Clamped so that at max level the third number equals the max; for example, at
                // level 10 of 10 the maxPower value is passed again.
                nextLevelPower = Mathf.Min(nextLevelPower, maxPower);
                attributeViewer[(int)AttributeType.First].gameObject.SetActive(true);

                attributeViewer[(int)AttributeType.First].UpdateViewer(GetUpgradeType((int)UpgradeProperty.Atk),
                                                                        currentPower.ToString("N0"),
                                                                        titleColor,
                                                                        currentPower,
                                                                        maxPower,
                                                                        nextLevelPower
                                                                        );
            }
            //AttackDelay
            {
                float currentShootDelay = itemData.shootDelay;
                // Fixed bar scale for shoot delay; this second bar appears only when the delay is
                // positive.
                float maxShootDelay = 15f;

                if (currentShootDelay > 0f)
                {
                    attributeViewer[(int)AttributeType.Second].gameObject.SetActive(true);
                    attributeViewer[(int)AttributeType.Second].UpdateViewer(GetUpgradeType((int)UpgradeProperty.ShootSpeed),
                                                                            string.Format(ConstValue.delayFormat, currentShootDelay.ToString("F1")),
                                                                            titleColor,
                                                                            currentShootDelay,
                                                                            maxShootDelay,
                                                                            0
                                                                            );
                }

            }
        }
        else if (itemData.upgradeType == (int)UpgradeProperty.Hp)
        {
            // An Hp upgrade type is expected to come only from a DataTankAsItem. Any other item
            // makes tankData null and the next line throws.
            DataTankAsItem tankData = itemData as DataTankAsItem;
            // The current hp fills the bar, and the hp at itemMaxLevel sets the bar's max.
            int currentTankHp = tankData.GetTankHp();
            int maxTankHp = tankData.GetTankHpByLevel(tankData.itemMaxLevel);
            int nextLevelTankHp = tankData.GetTankHpByLevel(itemData.itemLevel + 1);
            // Same clamp as for attack power.
            nextLevelTankHp = Mathf.Min(nextLevelTankHp, maxTankHp);
            //Hp
            {
                attributeViewer[(int)AttributeType.First].gameObject.SetActive(true);
                attributeViewer[(int)AttributeType.First].UpdateViewer(GetUpgradeType((int)UpgradeProperty.Hp),
                                                                        currentTankHp.ToString("N0"),
                                                                        titleColor,
                                                                        currentTankHp,
                                                                        maxTankHp,
                                                                        nextLevelTankHp
                                                                        );
            }
            //Move Speed
            {
                float currentTankSpeed = tankData.tankSpeed;
                // Fixed bar scale for move speed; this bar is always shown for Hp items.
                float maxTankSpeed = 3f;

                attributeViewer[(int)AttributeType.Second].gameObject.SetActive(true);

                attributeViewer[(int)AttributeType.Second].UpdateViewer(GetUpgradeType((int)UpgradeProperty.Speed),
                                                                        string.Format(ConstValue.speedFormat, currentTankSpeed.ToString("F1")),
                                                                        titleColor,
                                                                        currentTankSpeed,
                                                                        maxTankSpeed,
                                                                        0
                                                                        );
            }

            //hidden Attack Info
            if (tankData.hiddenItems.Length > 0)
            {
                // Hidden items' powers are summed into one Atk bar whose max and third number both
                // equal the sum.
                int currentPower = 0;
                for (int i = 0; i < tankData.hiddenItems.Length; i++)
                {
                    // Example: hidden items with power 30 and 20 give 50, shown as "50" and passed
                    // as 50, 50, 50.
                    currentPower += tankData.hiddenItems[i].GetCurrentPower();
                }
                int maxPower = currentPower;
                attributeViewer[(int)AttributeType.Third].gameObject.SetActive(true);

                attributeViewer[(int)AttributeType.Third].UpdateViewer(GetUpgradeType((int)UpgradeProperty.Atk),
                                                                        currentPower.ToString("N0"),
                                                                        titleColor,
                                                                        currentPower,
                                                                        maxPower,
                                                                        maxPower
                                                                        );
            }
        }
    }

    private void UpdateRankIcon(DataWeaponItem itemData)
    {
        imageRankIcon.sprite = ColorSetting.GetRankSprite(itemData.grade);
    }

    private void InitViewer()
    {
        //업그레이드 정보를 표시하는 부분의 상세정보를 전부 비활성화 시킵니다.
        for (int i = 0; i < attributeViewer.Length; i++)
        {
            attributeViewer[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Counts btnPriceText toward goalValue over 0.5 seconds of frame time, then writes goalValue
    /// exactly.
    /// </summary>
    private IEnumerator IeCoinUpdate(int currentValue, int goalValue)
    {
        float nowTime = 0f;
        float maxTime = 0.5f;
        while (nowTime < maxTime)
        {
            // currentValue is overwritten each frame, so each step lerps from the last value shown
            // rather than from the start. For example, going from 0 to 100 with t at 0.25 shows
            // 25; then at t 0.5 it lerps from 25 and shows 62, since the cast to int truncates.
            currentValue = (int)Mathf.Lerp(currentValue, goalValue, nowTime/maxTime);
            btnPriceText.text = currentValue.ToString("N0");
            nowTime += Time.deltaTime;
            yield return null;
        }

        // This final write is needed because the loop ends before t reaches 1, and truncation can
        // leave the count short of the goal.
        btnPriceText.text = goalValue.ToString("N0");
    }
}
