using UnityEngine;
using UnityEngine.Events;

namespace AlsaVo
{
    /// <summary>
    /// The SDK's question popup: OK, and Cancel when asked for. The callback gets true for OK and
    /// false for Cancel.
    /// </summary>
    public class Confirm : Popup<Confirm>
    {
        public GameObject buttonCancel;
        UnityAction<bool> callback;

        public void Show(string title, string msg, UnityAction<bool> callback, bool useCancel)
        {
            this.callback = callback;
            Open(title, msg);
            if (buttonCancel)
            {
                buttonCancel.SetActive(useCancel);
            }
        }

        public void OnClickOk()
        {
            Answer(true);
        }

        public void OnClickCancel()
        {
            Answer(false);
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
