/*
 * Displays a coloured status message and enables its animator, and Finish disables it. LastBoss
 * calls Set when its state escalates.
 */
using UnityEngine;
using UnityEngine.UI;

public class LastBossStatus : MonoBehaviour
{
    [SerializeField]
    private Animator    anim;
    [SerializeField]
    private Text        text;

    public void Set(Color statusColor, string statusText)
    {
        anim.Play(0);
        text.text = statusText;
        text.color = statusColor;

        anim.enabled = true;
    }

    private void Finish()
    {
        anim.enabled = false;
    }
}
