/*
 * Defines the main-menu button types and a button that shows a badge for its type.
 * CurrentAlertAmount asks the matching manager for a count each time it is read. UpdateAlertUI
 * shows the badge when that count is above zero and writes either the number or "!".
 */
using UnityEngine;
using UnityEngine.UI;
public enum EMainBtnType
{
    BATTLE,
    TRASH,
    SETTING,
    SHOP,
    AUTOSET,
    RULLET,
    LEADER,
    LOTTERY,
    PLANET,
    ACHIEVEMENTS,
    ETC,
    RANK,
    NONE,
}

public class BtnInMain : MonoBehaviour
{
    public EMainBtnType btnType;

    public Image btnImg;
    public Text btnNameText;

    public Text alertText; // ! 표현을 위한 text
    public GameObject btnAlertObj;

    private const string alertString = "!";

    public bool IsNeedAlert = true;
    public bool IsAlertNumber = true;

    public Button btn;

    public int CurrentAlertAmount
    {
        get
        {
            switch (btnType)
            {
                // The shop count is the number of payable items across all item types.
                case EMainBtnType.SHOP:
                    return ShopManager.Instance.GetPayAbleItemAmount(ItemType.All);

                case EMainBtnType.RULLET:
                    // Roulette, lottery and planet give at most 1, so their badges act as on/off
                    // flags.
                    if(!SlotMachineManager.Instance.IsAvailabeTimeToTurnOn())
                    {
                        return 0;
                    }
                    return 1;

                case EMainBtnType.LOTTERY:
                    // The lottery shows a badge only when Dia is at least LotteryPrice.
                    if(TankManager.Instance.Dia < ConstValue.LotteryPrice)
                    {
                        return 0;
                    }
                    return 1;

                case EMainBtnType.PLANET:
                    // The planet shows a badge only while the current planet index is below the
                    // best one reached.
                    if(TankManager.Instance.CurrentPlanetIndex >= TankManager.Instance.BestPlanetIndex)
                    {
                        return 0;
                    }
                    return 1;

                case EMainBtnType.RANK:
                    return RankGroupManager.Instance.GetCountOfItemAbleToGet;

                default:
                    return 0;
            }
        }
    }

    public void UpdateAlertUI()
    {
        if(!IsNeedAlert)
        {
            return;
        }

        // The getter runs twice here, once for visibility and once for the text, and queries the
        // manager each time.
        btnAlertObj.SetActive((CurrentAlertAmount > 0));
        alertText.text = IsAlertNumber ? CurrentAlertAmount.ToString() : alertString;   
    }
}
