/*
 * Alert whose button closes it and then shows a rewarded ad through AlsavoMopubManager, running
 * the caller's callback inside the callback given to RvShow.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AdsAlrt : BaseAlert
{
    [SerializeField]
    private Button watchAdsBtn;

    public virtual void InitAlert(string message, UnityAction callback)
    {
        alertText.text = message;
        // Clearing listeners first leaves only the latest callback when the alert is reused.
        watchAdsBtn.onClick.RemoveAllListeners();
        watchAdsBtn.onClick.AddListener(() =>
        {
            CloseAlert();
            AlsavoMopubManager.Instance.RvShow(() => { callback(); });
        });
    }
}
