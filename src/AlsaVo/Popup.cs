using UnityEngine;
using UnityEngine.UI;

namespace AlsaVo
{
  /// <summary>
  /// Base of the SDK's popups: a panel with a title and a message that is shown and hidden; the
  /// popup's own object stays active so that it is found. Parts a scene does not give are made on
  /// first show. What is shown is also written to the log.
  /// </summary>
  public abstract class Popup<T> : Singleton<T> where T : Popup<T>
  {
    public GameObject panel;
    public Text textTitle;
    public Text textMessage;

    public bool IsOpen { get { return panel && panel.activeSelf; } }

    protected void Open(string title, string message)
    {
      if (!panel)
      {
        panel = new GameObject("Panel");
        panel.transform.SetParent(transform);
      }
      if (!textTitle)
      {
        textTitle = NewText("Title");
      }
      if (!textMessage)
      {
        textMessage = NewText("Message");
      }
      textTitle.text = title;
      textMessage.text = message;
      panel.SetActive(true);
      Debug.Log(typeof(T).Name + ": " + title + " | " + message);
    }

    Text NewText(string name)
    {
      var go = new GameObject(name);
      go.transform.SetParent(panel.transform);
      return go.AddComponent<Text>();
    }

    public virtual void Close()
    {
      if (panel)
      {
        panel.SetActive(false);
      }
    }
  }
}
