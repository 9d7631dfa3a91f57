/*
 * Shows the play count from PlayerNeedToWatchAds, grouped with thousands separators.
 */
using UnityEngine;

public class GamePlayCountInfo : InfoList
{
    protected override string GetValueString()
    {
        return PlayerNeedToWatchAds.Instance.PlayCount.ToString("N0");
    }
}
