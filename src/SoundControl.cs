/*
 * Stores one mute flag in PlayerPrefs under muteKey and applies it to a set of AudioSources.
 * OnEnable reapplies the stored flag, the button handler inverts it, and each change swaps the
 * icon sprite through UpdateUI.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SoundControl : MonoBehaviour {

    [SerializeField]
    private Image soundImg;
    [SerializeField]
    private Sprite unmutedSprite;
    [SerializeField]
    private Sprite mutedSprite;

    [SerializeField]
    private string muteKey = "key";
    [SerializeField]
    private AudioSource[] controllingAudioSounds; 

    private void OnEnable()
    {
        SetSoundsMute(IsMute);
    }

    public bool IsMute
    {
        get
        {
            if (muteKey.Equals(string.Empty))
            {
                muteKey = GetInstanceID().ToString();
            }
            // A key that was never written reads as 0, so sound starts unmuted.
            return PlayerPrefs.GetInt(muteKey, 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(muteKey, (value) ? 1 : 0);
        }
    }

    public void UpdateUI()
    {
        if(soundImg != null)
        {
            soundImg.sprite = (IsMute) ? mutedSprite : unmutedSprite;
        }
    }
    public void SetSoundsMute(bool isMute)
    {
        // The flag is stored before the sources are muted, so UpdateUI reads the new value.
        IsMute = isMute;

        for (int i = 0; i < controllingAudioSounds.Length; i++)
        {
            controllingAudioSounds[i].mute = isMute;
        }

        UpdateUI();
    }
    public void OnClickBtn()
    {
        SetSoundsMute(!IsMute);
    }


}
