/*
 * Makes buttons that share an event id act as one selection. A click posts that id with the button
 * as poster, and each listening button shows its selected background only if it was the poster.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectBtn : MonoBehaviour
{
    [Header("Check whether id is using by others")]
    [SerializeField]
    private int theseBtnClickEventId = 100;

    [Header("Unselected : 0 / Selected : 1")]
    [SerializeField]
    private GameObject[] backGroundObjs;

    [SerializeField]
    private Text btnText;


    [SerializeField]
    private string btnStr = string.Empty;

    [SerializeField]
    private bool isNeedResetName = false;

    /// <summary>
    /// Ticking isNeedResetName in the inspector copies btnStr into the label, renames the object to
    /// btnStr plus "Btn", then unticks itself.
    /// </summary>
    private void OnValidate()
    {
        if (isNeedResetName)
        {
            if (btnText != null)
            {
                btnText.text = btnStr;
            }
            name = btnStr + "Btn";
            isNeedResetName = false;
        }
    }

    private void Start()
    {
        EventManager.Instance.AddListener(theseBtnClickEventId, new EventData(gameObject, delegate (Component poster)
        {
            SetSelect(poster.Equals(this));
        }));

        btnText.text = btnStr;
    }

    private void SetSelect(bool isSelected)
    {
        // backGroundObjs needs at least two entries: index 0 shows when unselected and index 1
        // when selected.
        backGroundObjs[0].SetActive(!isSelected);
        backGroundObjs[1].SetActive(isSelected);
    }


    public void PostOnClickEvent()
    {
        EventManager.Instance.EventPost(theseBtnClickEventId, this);
    }
}
