/*
 * Loads the stage table once at startup and hands out one StageData per row. Awake takes the text
 * from the asset bundle manager when one exists, and otherwise from Resources. It splits the text
 * into lines and each line into tab-separated columns, then parses each row into a StageData. Rows
 * are looked up by their position in the file, not by their parsed index column. ValidCheck runs
 * each row's range check, which raises an error dialog on out-of-range values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    // Variables 
    private static DataManager instance;

    // Defined class
    List<StageData> stage_datas;

    // getter setter
    public static DataManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Indexes by row order; an index outside 0 to count-1 throws.
    /// </summary>
    public StageData GetStageData(int index)
    {
        return stage_datas[index];
    }

    public int GetStageCount()
    {
        return stage_datas.Count;
    }

    public void ValidCheck()
    {
        for (int i = 0; i < stage_datas.Count; i++)
        {
            stage_datas[i].ValidCheck();
        }
    }

    void Awake()
    {
        // Only the first instance loads the stage table. A later Awake destroys its own
        // component and leaves the registered one.
        if (instance)
        {
            Destroy(this);
        }
        else
        {
            instance = this;

            stage_datas = new List<StageData>();

            TextAsset text;

            if (AssetBundleManager.Instance)
            {
                text = AssetBundleManager.Instance.GetResourceByName<TextAsset>("stagedata.txt", "text");
            }
            else
            {
                text = Resources.Load<TextAsset>("text/stagedata");
            }

            // 한 줄씩 쪼개는 기능. '\n' 줄바뀜 기호를 토대로 한 줄씩 쪼개짐 -> 배열로 반환
            string[] lines = text.text.Split('\n');

            for (int i = 0; i < lines.Length; i++)
            {
                // Every line becomes a row. An empty line, such as the one after a trailing
                // newline, fails on its first column and is stored with all fields zero.
                stage_datas.Add(new StageData(lines[i].Split('\t')));
            }

            
        }
    }
}

[Serializable]
public class StageData
{
    // enemy Info
    public int index;
    public int base_hp;
    public int base_power;
    public int base_rewardCoin;
    public int base_rewardScore;

    // boss Info
    public int boss_Index;
    public int boss_Hp;
    public int boss_Dmg;
    public int boss_RewardScore;
    public int boss_RewardCoin;

    /// <summary>
    /// Parses ten columns in order. The || chain stops at the first column that fails, logs once,
    /// and leaves that field and all later ones at 0. A line whose leading columns all parse but
    /// which has fewer than ten throws when it indexes past the end. Column 8 is the boss reward
    /// score and column 9 the boss reward coin.
    /// </summary>
    public StageData(string[] words)
    {
        if
           (
               !int.TryParse(words[0], out index) ||
               !int.TryParse(words[1], out base_hp) ||
               !int.TryParse(words[2], out base_power) ||
               !int.TryParse(words[3], out base_rewardCoin) ||
               !int.TryParse(words[4], out base_rewardScore) ||

               !int.TryParse(words[5], out boss_Index) ||
               !int.TryParse(words[6], out boss_Hp) ||
               !int.TryParse(words[7], out boss_Dmg) ||
               !int.TryParse(words[8], out boss_RewardScore) ||
               !int.TryParse(words[9], out boss_RewardCoin)
           )
        {
            Debug.LogError("Parsing Error");
        }
    }

    public void ValidCheck()
    {
        // Flags the row when an enemy has under 10 hit points or power, a reward is over 100, or
        // the boss has under 3000 hit points or under 100 damage; e.g. boss_Hp 2500 fails.
        bool IsDataInvalid = (base_hp < 10 ||   // inGame 몹
                            base_power < 10 ||
                            base_rewardCoin > 100 ||
                            base_rewardScore > 100 ||

                            boss_Hp < 3000 ||   // Boss 몹
                            boss_Dmg < 100);

        if (IsDataInvalid)
        {
            AlsaVo.CommonError.Instance.Show("INVALID DATA", "Memory modulation has been detacted.");
        }
    }
}
