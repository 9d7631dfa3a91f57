/*
 * Info row showing the saved zombie kill count with thousands separators.
 */
using UnityEngine;

public class ZombieKillCountInfo : InfoList
{
    protected override string GetValueString()
    {
        return PlayerDataSaveManager.Instance.PlayerData.ZombieKillCount.ToString("N0");
    }
}
