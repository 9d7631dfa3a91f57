/*
 * Routes requests for message, goods, reward, ad, callback and info alerts to one panel per alert
 * type, all registered in Start from a serialized array. Each public method plays the button
 * sound, activates its panel, passes it the content and opens it. MsgAlert, GoodsAlert and
 * RewardAlert go through OpenAlertByType, which does nothing during a game and first closes every
 * open panel. The callback, info and ads methods skip both of those steps and cast the panel to
 * its subclass.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AlertManager : MonoBehaviour
{
    public enum EAlertType
    {
        Msg,
        Goods,
        Reward,
        Ads,
        Callback,
        Info,
        Etc

    }
    private static AlertManager instance;

    [SerializeField]
    BaseAlert[] alertPanels;
    /// <summary>
    /// Keyed by each panel's alertType and filled once in Start, so a lookup made before Start
    /// finds no entries.
    /// </summary>
    Dictionary<EAlertType, BaseAlert> alertObjByTypeDic = new Dictionary<EAlertType, BaseAlert>();

    public static AlertManager Instance { get { return instance; } }

    void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
    }

    void Start()
    {
        if (alertObjByTypeDic == null)
        {
            alertObjByTypeDic = new Dictionary<EAlertType, BaseAlert>();
        }

        for (int i = 0; i < alertPanels.Length; i++)
        {
            // Dictionary.Add throws if two panels share an alertType, and the panels after that
            // one are then not registered.
            alertObjByTypeDic.Add(alertPanels[i].alertType, alertPanels[i]);
        }
        // Closes any panel that reports itself on, so every registered panel starts hidden.
        MakeSureOtehrAlertOff();
    }

    public void MakeSureOtehrAlertOff()
    {
        foreach (KeyValuePair<EAlertType, BaseAlert> pair in alertObjByTypeDic)
        {
            if (alertObjByTypeDic[pair.Key].IsAlertOn)
            {
                alertObjByTypeDic[pair.Key].CloseAlert();
            }
        }
    }

    /// <summary>
    /// True as soon as one registered panel reports IsAlertOn, and false when none are registered.
    /// </summary>
    public bool IsAnyAlertOn
    {
        get
        {
            foreach (KeyValuePair<EAlertType, BaseAlert> pair in alertObjByTypeDic)
            {
                if (alertObjByTypeDic[pair.Key].IsAlertOn)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public void CallbackAlert(string message, string callbackBtnName, UnityAction callback)
    {
        AudioManager.Instance.PlaySfxByIndex(EFxIndex.Sfx_Btn);
        // The as cast yields null if the Callback panel is not a CallbackAlert, and the next line
        // then throws.
        var baseAlert = alertObjByTypeDic[EAlertType.Callback] as CallbackAlert;
        baseAlert.gameObject.SetActive(true);
        baseAlert.InitAlert(message, callbackBtnName, callback);
        baseAlert.OpenAlert();
    }

    /// <summary>
    /// This overload also sets a second, close button label with an optional callback of its own.
    /// </summary>
    public void CallbackAlert(string message, string callbackBtnName, UnityAction callback, string closeBtnName, UnityAction callbackForCloseBtn = null)
    {
        AudioManager.Instance.PlaySfxByIndex(EFxIndex.Sfx_Btn);
        var baseAlert = alertObjByTypeDic[EAlertType.Callback] as CallbackAlert;
        baseAlert.gameObject.SetActive(true);
        baseAlert.InitAlert(message, callbackBtnName, callback, closeBtnName, callbackForCloseBtn);
        baseAlert.OpenAlert();
    }


    public void MsgAlert(string message)
    {
        OpenAlertByType(message, EAlertType.Msg);
    }

    /// <summary>
    /// Passes the vertical and horizontal position choices and targetRect to the info panel; other
    /// open alerts are left as they are.
    /// </summary>
    public void InfoAlert(string message, InfoAlert.EPosVer verType, InfoAlert.EPosHor horType, RectTransform targetRect, bool IsOverLay = false)
    {
        AudioManager.Instance.PlaySfxByIndex(EFxIndex.Sfx_Btn);
        var infoAlert = alertObjByTypeDic[EAlertType.Info] as InfoAlert;
        infoAlert.gameObject.SetActive(true);
        infoAlert.InitAlert(message, verType, horType, targetRect, IsOverLay);
        infoAlert.OpenAlert();
    }

    public void InfoAlert(string message, InfoAlert.EPosVer verType, InfoAlert.EPosHor horType, RectTransform targetRect, UnityAction callback, bool IsOverLay = false)
    {
        AudioManager.Instance.PlaySfxByIndex(EFxIndex.Sfx_Btn);
        var infoAlert = alertObjByTypeDic[EAlertType.Info] as InfoAlert;
        infoAlert.gameObject.SetActive(true);
        infoAlert.InitAlert(message, verType, horType, targetRect, callback, IsOverLay);
        infoAlert.OpenAlert();
    }

    public void GoodsAlert(string message, DataItem dataItem)
    {
        OpenAlertByType(message, EAlertType.Goods, dataItem);
    }

    public void RewardAlert(string message, DataItem dataItem)
    {
        OpenAlertByType(message, EAlertType.Reward, dataItem);
    }

    public void AdsAlert(string message, UnityAction callback)
    {
        AudioManager.Instance.PlaySfxByIndex(EFxIndex.Sfx_Btn);
        var baseAlert = alertObjByTypeDic[EAlertType.Ads] as AdsAlrt;
        baseAlert.gameObject.SetActive(true);
        baseAlert.InitAlert(message, callback);
        baseAlert.OpenAlert();
    }

    void OpenAlertByType(string message, EAlertType eAlertType, DataItem dataItem = null)
    {
        // Nothing is shown while TankManager reports a game in progress, not even the sound.
        if (TankManager.Instance.isOnGame)
        {
            return;
        }
        AudioManager.Instance.PlaySfxByIndex(EFxIndex.Sfx_Btn);
        // Every open panel closes before the new one opens, including callback, info and ads
        // panels.
        MakeSureOtehrAlertOff();
        // An unregistered type returns silently after the sound has played.
        if (alertObjByTypeDic.ContainsKey(eAlertType))
        {
            var baseAlert = alertObjByTypeDic[eAlertType];
            baseAlert.gameObject.SetActive(true);
            baseAlert.InitAlert(message, dataItem);
            baseAlert.OpenAlert();
        }
        else
        {
            return;
        }
    }
}
