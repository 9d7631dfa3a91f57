/*
 * Plays one AudioSource from an Inspector-set array by index, doing nothing when the array is null
 * or too short.
 */
using UnityEngine;

public class PlayAs : MonoBehaviour
{
    public AudioSource[] audioSources;

    public void PlayAsByIndex(int index = 0)
    {
        if(audioSources != null && audioSources.Length > index)
        {
            audioSources[index].Play();
        }
    }
}
