/*
 * One row of the mail window: Init fills the texts and icon, binds the button to claim this mail
 * through the parent Mail, and shows the row.
 */
using AlsaVo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MailList : MonoBehaviour
{
    public Text textTitle;
    public Text textMessage;
    public Text textCount;
    public Text textDate;
    public Image imageIcon;
    public ButtonBase button;
    public UnityAction action;

    Mail mail;
    int mailId;

    private void Awake ()
    {
        // Found by walking up the hierarchy, so rows must sit under the Mail object.
        mail = gameObject.GetComponentInParent<Mail> ();
    }

    public void Init (int mailId, string title, string message, string date, int count, Sprite icon)
    {
        this.mailId = mailId;
        textTitle.text = title;
        textMessage.text = message;
        // For example, count 3 shows "x 3".
        textCount.text = "x " + count;
        textDate.text = date;
        imageIcon.sprite = icon;
        // The lambda captures the mailId parameter, and SetClickAction replaces any earlier
        // action, so a reused row claims only its latest mail.
        button.SetClickAction (() => mail.OnClickReceive (mailId, this));
        gameObject.SetActive (true);
    }
}
