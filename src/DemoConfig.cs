/*
 * Config asset, created from the asset menu, that AlsaVoDemo loads and shows as JSON: an id, a
 * level and monsters whose hit points and damage are listed per level.
 */
using System.Collections.Generic;
using AlsaVo;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Config", menuName = "AlsaVo/StaticData/Create Config")]
public class DemoConfig : StaticDataBase
{
    public int id;
    public int level;
    public DemoMonster[] monsters;
}

[System.Serializable]
public class DemoMonster
{
    public string name;
    public float[] hpByLevel;
    public List<int> damageByLevel;
}
