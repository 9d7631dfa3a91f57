/*
 * Alert with a callback button and an optional close button. Each button first runs its callback,
 * which may be null, and then closes the alert.
 */
using UnityEngine;
using UnityEngine.UI;
using AlsaVo;
using UnityEngine.Events;

public class CallbackAlert : BaseAlert
{
   [SerializeField] private Button callBackBtn;
   [SerializeField] private Text callbackBtnText;

    [Space]
   [SerializeField] private Button closeBtn;
   [SerializeField] private Text closeBtnText;

    public virtual void InitAlert(string message, string callbackBtnName, UnityAction callback)
    {
        alertText.text = message;

        callbackBtnText.text = callbackBtnName;
        // Old listeners are removed so an alert that is reused does not pile up earlier callbacks.
        callBackBtn.onClick.RemoveAllListeners();
        callBackBtn.onClick.AddListener(() => {
            callback?.Invoke();
            CloseAlert();
        });
    }

    public virtual void InitAlert(string message, string callbackBtnName, UnityAction callback, string clostBtnName, UnityAction callbackForCloseBtn)
    {
        // The first overload sets up the message and callback button. This overload leaves
        // closeBtn and its label untouched.
        InitAlert(message, callbackBtnName, callback);

        closeBtnText.text = clostBtnName;
        closeBtn.onClick.RemoveAllListeners();
        closeBtn.onClick.AddListener(() => {
            callbackForCloseBtn?.Invoke();
            CloseAlert();
        });
    }
}
