/*
 * Shows the wave number as "WAVE : n" and fires the WaveUpdate animator trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaveView : MonoBehaviour
{
    [SerializeField] private Text animWaveViewText;
    [SerializeField] private Animator anim;

    private const string waveFormat = "WAVE : {0}";
    private const string animationKey = "WaveUpdate";

    public void PlayWaveAnimation(float wave)
    {
        // "N0" drops decimals and adds culture group separators, so 1234 shows as "1,234" under an
        // English culture.
        animWaveViewText.text = string.Format(waveFormat,wave.ToString("N0"));
        anim.SetTrigger(animationKey);
    }
}
