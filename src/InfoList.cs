/*
 * A labelled value row. Init sets its title, value and icon, and UpdateValue rewrites the value
 * from GetValueString, which subclasses override and which returns "0" here.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoList : MonoBehaviour
{
    [SerializeField]
    protected Text titleText;
    [SerializeField]
    protected Text valueText;
    [SerializeField]
    protected Image titleIcon;

    [SerializeField]
    bool IsNeedRest;
    protected void OnValidate()
    {
        // Ticking IsNeedRest in the inspector rewires the three references from the fixed child
        // layout once, then clears itself.
        if (IsNeedRest)
        {
            titleText = transform.GetChild(0).GetChild(0).GetComponent<Text>();
            valueText = transform.GetChild(0).GetChild(1).GetComponent<Text>();
            titleIcon = transform.GetChild(1).GetComponent<Image>();

            IsNeedRest = false;
        }
    }

    public void Init(string title, string value, Sprite titleIcon)
    {
        titleText.text = title;
        valueText.text = value;

        this.titleIcon.sprite = titleIcon;
    }

    public virtual void UpdateValue()
    {
        valueText.text = GetValueString();
    }

    protected virtual string GetValueString()
    {
        return 0.ToString();
    }
}
