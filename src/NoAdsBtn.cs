/*
 * Single-instance button that hides itself once saved player data has loaded, if ads were already
 * removed.
 */
using UnityEngine;

public class NoAdsBtn : MonoBehaviour
{
    private static NoAdsBtn instance = null;
    public static NoAdsBtn Instance
    {
        get
        {
            return instance;
        }
    }
    private void Awake()
    {
        if (instance)
        {
            // A later copy removes itself so Instance keeps pointing at the first one.
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;
    }

    private System.Collections.IEnumerator Start()
    {
        yield return new WaitUntil(() => PlayerDataSaveManager.Instance.IsLoadAll);

        this.gameObject.SetActive(!PlayerDataSaveManager.Instance.PlayerData.IsCleanAds);
    }

}
