using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Button that opens an InfoAlert with a localized text at its own RectTransform.
/// </summary>
public class InfoBtn : MonoBehaviour
{
    [SerializeField] private bool isOverlay;
    [SerializeField] private RectTransform rectTrs;

    // Alert Type
    public InfoAlert.EPosVer verType;
    public InfoAlert.EPosHor horType;

    // Information String
    [SerializeField] protected string infoString = "정보 창입니다";

    // Alert Message from Localization
    [Space(10)] [SerializeField] private string localTag = "infoGuide";
    [SerializeField] private string localKey = "";
    [SerializeField] private bool isNeedLocalizeInit;
    [SerializeField] private bool isInvalidLocalize;

    protected virtual void Start()
    {
        // AlsaVo.Language Localization Setting, for a button that asks for it; the others keep
        // their serialized infoString.
        if (isNeedLocalizeInit)
        {
            infoString = AlsaVo.Language.Instance.Get(localTag, localKey);
        }

        // This second lookup uses the same tag and key as the one above.
        if (isInvalidLocalize)
        {
            infoString = AlsaVo.Language.Instance.Get(localTag, localKey);
        }
        return;
    }

    // Button Member
    public void OnClickInfoBtn()
    {
        // isOverlay picks how the alert turns the rect's position into viewport space.
        AlertManager.Instance.InfoAlert(infoString, verType, horType, rectTrs, isOverlay);
        return;
    }

    public void OnClickInfoBtn(UnityAction callbackAfterInfoAlert)
    {
        AlertManager.Instance.InfoAlert(infoString, verType, horType, rectTrs, callbackAfterInfoAlert, isOverlay);
        return;
    }

    public void InitType(InfoAlert.EPosVer verType, InfoAlert.EPosHor horType)
    {
        this.verType = verType;
        this.horType = horType;
    }
    
    /// <summary>
    /// Text set here is replaced if Start runs after this call.
    /// </summary>
    public void InitMessage(string infoString)
    {
        this.infoString = infoString;
    }
}
