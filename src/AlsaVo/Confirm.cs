using UnityEngine;
using UnityEngine.Events;

namespace AlsaVo
{
  /// <summary>
  /// The SDK's question popup: OK closes it and gives the callback true.
  /// </summary>
  public class Confirm : Popup<Confirm>
  {
    UnityAction<bool> callback;

    public void Show(string title, string msg, UnityAction<bool> callback, bool useCancel)
    {
      this.callback = callback;
      Open(title, msg);
    }

    public void OnClickOk()
    {
      Answer(true);
    }

    void Answer(bool choice)
    {
      UnityAction<bool> answer = callback;
      callback = null;
      Close();
      if (answer != null)
      {
        answer(choice);
      }
    }
  }
}
