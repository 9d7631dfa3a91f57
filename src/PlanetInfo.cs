/*
 * Shows the best planet index as the info value, with group separators.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlanetInfo : InfoList
{
    protected override string GetValueString()
    {
        return PlayerDataSaveManager.Instance.PlayerData.BestPlanetIndex.ToString("N0");
    }
}
