// Stand-in for the ads SDK (rewarded videos and interstitials): nothing is shown; each request is logged, rewarded videos counted.
using System;
using System.Collections;
using UnityEngine;

public class AlsavoMopubManager : MonoBehaviour
{
    // How long a rewarded video "plays" before its reward callback runs (unscaled seconds).
    public static float RewardedSeconds = 0.5f;
    public static int RewardedCount;

    private static AlsavoMopubManager instance;
    public static AlsavoMopubManager Instance
    {
        get
        {
            if (!instance)
            {
                instance = new GameObject("AlsavoMopubManager").AddComponent<AlsavoMopubManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    // Plays a rewarded video; onReward runs once it has ended, on a later frame.
    public void RvShow(Action onReward)
    {
        RewardedCount++;
        Debug.Log("Ads: rewarded video shown");
        StartCoroutine(PlayRewarded(onReward));
    }

    private IEnumerator PlayRewarded(Action onReward)
    {
        yield return new WaitForSecondsRealtime(RewardedSeconds);
        Debug.Log("Ads: rewarded video ended");
        if (onReward != null) onReward();
    }

    // Shows an interstitial ad.
    public void IsShow()
    {
        Debug.Log("Ads: interstitial shown");
    }
}
