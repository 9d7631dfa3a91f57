/*
 * Counts finished games and may show an ad after a game ends. Start subscribes to
 * EVENT_GAMEOVER_TO_UI, and each such event restarts a coroutine. The coroutine increments the
 * saved play count. It shows an ad after a two-second real-time wait, but only when IsCleanAds is
 * off, the best stage reaches MinStageLvToShowAds and the count is a multiple of
 * ShowAdsPerPlayCount. The IsCleanAds and IsCoinDouble flags live in the saved player data and are
 * saved as soon as they are set.
 */
using UnityEngine;

public class PlayerNeedToWatchAds : MonoBehaviour
{
    public int ShowAdsPerPlayCount = 2;
    public int MinStageLvToShowAds = 1;

    private static PlayerNeedToWatchAds instance;
    private Coroutine showAdsCor;
    /// <summary>
    /// One instance is reused for every wait. WaitForSecondsRealtime ignores Time.timeScale, so the
    /// wait still runs out while the game is paused.
    /// </summary>
    private WaitForSecondsRealtime waitForShowAds = new WaitForSecondsRealtime(2f);

    public static PlayerNeedToWatchAds Instance { get { return instance; } }

    private void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
    }

    public bool IsPlayerCleanAds
    {
        get
        {
            return PlayerDataSaveManager.Instance.PlayerData.IsCleanAds;
        }
        set
        {
            PlayerDataSaveManager.Instance.PlayerData.IsCleanAds = value;
            PlayerDataSaveManager.Instance.Save();
        }
    }

    public bool IsPlayerCoinDouble
    {
        get
        {
            return PlayerDataSaveManager.Instance.PlayerData.IsCoinDouble;
        }
        set
        {
            PlayerDataSaveManager.Instance.PlayerData.IsCoinDouble = value;
            PlayerDataSaveManager.Instance.Save();
        }
    }

    /// <summary>
    /// Unlike the two flags, setting PlayCount does not save.
    /// </summary>
    public int PlayCount { get { return PlayerDataSaveManager.Instance.PlayerData.playCount; } set { PlayerDataSaveManager.Instance.PlayerData.playCount = value; } }

    void Start()
    {
        EventManager.Instance.AddListener(UnityEventType.EVENT_GAMEOVER_TO_UI, new EventData(gameObject, arg0 => { PlayerNeedToWatchAdsPlease(); }));
    }

    System.Collections.IEnumerator IeShowAdsAfterGameover()
    {
        // The play count goes up on every game over, even when no ad follows.
        ++PlayCount;
        if (IsPlayerCleanAds)
        {
            showAdsCor = null;
            yield break;
        }
        if (PlayerDataSaveManager.Instance.PlayerData.BestStageIndex < MinStageLvToShowAds)
        {
            showAdsCor = null;
            yield break;
        }
        // With the default of 2, plays 2, 4 and 6 show an ad and odd plays do not; a value of 0
        // throws DivideByZeroException.
        if (PlayCount % ShowAdsPerPlayCount != 0)
        {
            showAdsCor = null;
            yield break;
        }
        yield return waitForShowAds;
        AlsavoMopubManager.Instance.IsShow();
        showAdsCor = null;
    }

    private void PlayerNeedToWatchAdsPlease()
    {
        // A new game over cancels a pending wait, so only the latest coroutine can show the ad;
        // the stopped coroutine has already counted its play.
        if (showAdsCor != null) StopCoroutine(showAdsCor);
        showAdsCor = StartCoroutine(IeShowAdsAfterGameover());
    }

}
