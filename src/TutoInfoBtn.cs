/*
 * An info button that carries its tutorial step and the step after it, and registers itself with
 * TutorialManager on Start.
 */
using Nettle;
using UnityEngine;

public class TutoInfoBtn : InfoBtn
{
    public int tutorialIndex;
    public int nextTutorialIndex;

    protected override void Start()
    {
        base.Start();
        AddTutoBtnToManager();
    }

    public void SetIndex(int index, int nextIndex)
    {
        tutorialIndex = index;
        nextTutorialIndex = nextIndex;
    }

    public void AddTutoBtnToManager()
    {
        TutorialManager.Instance.AddTutoBtn(this);
    }
}
