/*
 * Mail window. Open shows the canvas and loader and requests the list; InitMailList parses the
 * JSON reply into reused MailList rows and hides spare ones; OnClickReceive claims one mail and
 * hides its row. Awake seeds the row list with the template plus 19 copies, and the hidden
 * template at index 0 serves as the first row.
 */
using System;
using System.Collections.Generic;
using AlsaVo;
using UnityEngine;

public class Mail : MonoBehaviour
{
    public Transform listParent;
    public MailList ori;
    List<MailList> list;
    public Sprite spriteExample;
    Canvas canvas;

    Mail instance;
    public Mail Instance => instance;

    public void Open ()
    {
        canvas.enabled = true;
        CommonLoading.Instance.Show ();
        User.GetNewMailList (InitMailList);
    }

    private void InitMailList (Response res)
    {
        CommonLoading.Instance.Close ();
        JsonMails result = JsonUtility.FromJson<JsonMails> (res.resultText);
        // The count comes from the server list; past the 20 prebuilt rows a row is added for each
        // further mail.
        User.MailCount = result.list.Length;
        for (int i = 0; i < result.list.Length; i++)
        {
            if (i >= list.Count) list.Add (Instantiate (ori, listParent));
            // RoundtripKind keeps the zone given in create_time, so ToLocalTime converts
            // correctly; a late-evening UTC time can show as the next day east of UTC.
            var d = DateTime.Parse (result.list[i].create_time, null, System.Globalization.DateTimeStyles.RoundtripKind);
            list[i].Init (result.list[i].mail_id, result.list[i].json.title, result.list[i].json.message, d.ToLocalTime ().ToString ("yyyy-MM-dd"), result.list[i].json.count, spriteExample);
        }

        // Rows past the reply's length are hidden, not destroyed, so a later Open reuses them.
        for (int i = result.list.Length; i < list.Count; i++)
        {
            list[i].gameObject.SetActive (false);
        }
    }

    public void OnClickReceive (int mailId, MailList mail)
    {
        CommonLoading.Instance.Show ();
        User.ReceiveMail (mailId, (res) =>
        {
            // res is not checked; whenever the callback runs, the count drops and the row hides.
            User.MailCount--;
            mail.gameObject.SetActive (false);
            CommonLoading.Instance.Close ();
        });
    }

    private void Awake ()
    {
        // instance is a per-object field, so this setup runs once for each Mail object.
        if (instance == null)
        {
            canvas = GetComponent<Canvas> ();
            instance = this;
            list = new List<MailList> ();
            list.Add (ori);
            ori.gameObject.SetActive (false);
            // The rows made in advance; InitMailList adds more for a longer list.
            for (int i = 0; i < 19; i++)
            {
                list.Add (Instantiate (ori, listParent));
            }
        }
    }

    /// <summary>
    /// JsonUtility shapes, whose field names must match the reply's keys, such as mail_id and
    /// create_time.
    /// </summary>
    [Serializable]
    public class JsonMails : JsonBase
    {
        public JsonMail[] list;
    }

    [Serializable]
    public class JsonMail
    {
        public int mail_id;
        public JsonMailInner json;
        public string create_time;
    }

    [Serializable]
    public class JsonMailInner
    {
        public string title;
        public string message;
        public int count;
    }
}
