/*
 * Single-instance driver of a step-by-step tutorial. Buttons register under their step index. Each
 * registration restarts a one-second realtime wait, so the tutorial starts only after
 * registrations have stopped for a second and player data has fully loaded. The current step is
 * stored in the saved player data. Each click moves to the current button's nextTutorialIndex, and
 * a step with no button sets the index to 12 and saves.
 */
using Nettle;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TutorialManager : MonoBehaviour
{
    private static TutorialManager instance;
    public FingerGuide fingerGuide;

    public static TutorialManager Instance
    {
        get
        {
            return instance;
        }
    }

    private Dictionary<int, TutoInfoBtn> tutoBtnDic = new Dictionary<int, TutoInfoBtn>();

    private Coroutine waitFinishInitAndStartTutoCor;
    private WaitForSecondsRealtime waitForNextAdding;
    private int tutorialIndex;

    private void Awake()
    {

        // A later instance destroys its own GameObject and leaves the first instance in place.
        if (instance)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        instance = this;
    }

    public bool AddTutoBtn(TutoInfoBtn tutoBtn)
    {
        bool isNew = false;
        // A duplicate index keeps the first button and returns false, but it still restarts the
        // start-up wait below.
        if (tutoBtnDic.ContainsKey(tutoBtn.tutorialIndex))
        {
            isNew = false;
        }
        else
        {
            tutoBtnDic.Add(tutoBtn.tutorialIndex, tutoBtn);
            isNew = true;
        }
        if(waitFinishInitAndStartTutoCor != null)
        {
            StopCoroutine(waitFinishInitAndStartTutoCor);
        }
        waitFinishInitAndStartTutoCor = StartCoroutine(IeWaitForFinishAddingTuto());
        return isNew;
    }
    IEnumerator IeWaitForFinishAddingTuto()
    {
        if (waitForNextAdding == null)
        {
            waitForNextAdding = new WaitForSecondsRealtime(1.0f);
        }
        // A wait stopped part way keeps its deadline; each restart counts the second again.
        waitForNextAdding.Reset();
        yield return waitForNextAdding;
        yield return new WaitUntil(() => PlayerDataSaveManager.Instance.IsLoadAll);
        StartTutorialByIndex(TutorialIndex);
        yield break;
    }

    public InfoBtn GetInfoBtnByIndex(int index)
    {
        if(tutoBtnDic.ContainsKey(index) == false)
        {
            return null;
        }
        return tutoBtnDic[index];
    }

    public int TutorialIndex
    {
        get
        {
            return PlayerDataSaveManager.Instance.PlayerData.tutorialIndex;
        }
        set
        {
            // Negative values are clamped to 0.
            PlayerDataSaveManager.Instance.PlayerData.tutorialIndex = Mathf.Clamp(value, 0, int.MaxValue);
        }
    }

    public void OnClickMoveNextTutorial()
    {
        MoveNextTutorial();
    }

    private void MoveNextTutorial()
    {
        // This requires a button registered under the current index; the dictionary indexer throws
        // otherwise.
        TutorialIndex = tutoBtnDic[TutorialIndex].nextTutorialIndex;
        StartTutorialByIndex(TutorialIndex);
    }

    private void StartTutorialByIndex(int index)
    {
        InfoBtn btn = GetInfoBtnByIndex(index);
        // Index 11 turns on the finger guide canvas before the button lookup, whether or not a
        // button exists.
        if(index == 11)
        {
            fingerGuide.SetActiveFingerCanvas(true);
        }
        if(btn == null)
        {
            // A step with no registered button ends the run; the index is set to 12 and saved, so
            // GetInfoBtnByIndex(12) decides whether anything shows later.
            TutorialIndex = 12;
            PlayerDataSaveManager.Instance.Save();
            return;
        }
        btn.OnClickInfoBtn(OnClickMoveNextTutorial);
    }

    public void StartTutorialFromFirst()
    {
        TutorialIndex = 0;
        StartTutorialByIndex(TutorialIndex);
    }
}
