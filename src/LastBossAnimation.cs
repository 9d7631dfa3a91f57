/*
 * Pauses the game while the parent object is shown. Enabling this object sets the time scale to 0
 * and activates the parent, and SetActiveParentFalse restores a time scale of 1 and hides the
 * parent.
 */
using UnityEngine;

public class LastBossAnimation : MonoBehaviour
{
    private void OnEnable()
    {
        SetActiveParentTrue();
    }

    private void SetActiveParent(bool IsActive)
    {
        if (IsActive)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }

        transform.parent.gameObject.SetActive(IsActive);
    }
    public void SetActiveParentFalse()
    {        
        SetActiveParent(false);
    }

    public void SetActiveParentTrue()
    {
        SetActiveParent(true);
    }
}
