/*
 * Keeps one mute flag per muteKey in PlayerPrefs, pushes it to AudioManager and switches two
 * on/off icons to match. Every change goes through SetSoundsMute. Its coroutine waits until
 * AudioManager exists and has finished loading, and only then saves the flag, applies it and
 * redraws the icons.
 */
using UnityEngine;

public class MuteControl : MonoBehaviour
{
    [SerializeField] private GameObject soundOnObj = null;
    [SerializeField] private GameObject soundOffObj = null;
    [SerializeField] private int muteKey = 0;
    private Coroutine setMuteCor = null;
    private void OnEnable()
    {
        SetSoundsMute(IsMute);
    }
    public bool IsMute
    {
        set
        {
            PlayerPrefs.SetInt(muteKey.ToString(), value == true ? 1 : 0);
        }
        get
        {
            // A key that was never written reads back as 0, so sound starts unmuted.
            return PlayerPrefs.GetInt(muteKey.ToString()) == 1;
        }
    }
    public void UpdateUI()
    {
        soundOnObj.SetActive(!IsMute);
        soundOffObj.SetActive(IsMute);
    }
    public void SetSoundsMute(bool isMute)
    {
        // Stopping the pending request means only the latest requested value is applied.
        if (setMuteCor != null)
        {
            StopCoroutine(setMuteCor);
        }

        setMuteCor = StartCoroutine(IeSetSoundMute(isMute));
    }

    private System.Collections.IEnumerator IeSetSoundMute(bool isMute)
    {
        yield return new WaitUntil(() => AudioManager.Instance ? true : false);
        yield return new WaitUntil(() => AudioManager.Instance.isAllLoad);
        IsMute = isMute;
        AudioManager.Instance.SetMuteWithKey(muteKey, isMute);
        UpdateUI();
        setMuteCor = null;
    }

    public void OnClickBtn()
    {
        SetSoundsMute(!IsMute);
    }

}
