/*
 * Animation-event hooks for an opening animation: they restore normal time scale and hide the
 * object, fire the advance trigger, and play two sound effects by fixed index.
 */
using UnityEngine;

public class StartInGameAnimation : MonoBehaviour
{
    [SerializeField] private Animator anim;
    private const string moveToNextKey = "MoveToNext";
    public void SetActiveFalse()
    {
        // Time scale is set back to 1 before the object hides.
        Time.timeScale = 1.0f;
        this.gameObject.SetActive(false);
    }

    public void MoveToNext()
    {
        anim.SetTrigger(moveToNextKey);
    }

    public void PlayWooshAsFirst()
    {
        AudioManager.Instance.PlaySfxByIndex(24);
    }
    public void PlayWooshAsSecond()
    {
        AudioManager.Instance.PlaySfxByIndex(25);
    }
}
