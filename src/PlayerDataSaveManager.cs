/*
 * Loads the player's save data at startup. If loading fails, it builds a fresh PlayerSaveData from
 * the Inspector-assigned item definition lists. It writes the data back through FileIOManager when
 * Save is called or a save event is posted. While loading, it shows a panel with animated dots.
 * IsLoadAll is the flag other components wait on before reading save data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AlsaVo.Data;
using UnityEngine.UI;

public class PlayerDataSaveManager : MonoBehaviour
{
    static PlayerDataSaveManager instance;
    public static PlayerDataSaveManager Instance { get { return instance; } }

    public List<DataTankAsItem> tankAsItems = new List<DataTankAsItem>();
    public List<DataWeaponItem> mainGunItems = new List<DataWeaponItem>();
    public List<DataWeaponItem> subGunItems = new List<DataWeaponItem>();
    public List<DataWeaponItem> droneItems = new List<DataWeaponItem>();
    public List<RankData> rankDatas = new List<RankData>();

    public bool IsLoadAll;

    private void Awake()
    {
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;
    }

    [SerializeField] GameObject dataLoadingYetPanelObj = null;

    [SerializeField] Text loadingText = null;

    /// <summary>
    /// 이 클래스를 써두 GetWeapon은 이녀석으로.
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public DataWeaponItem GetWeapon(ItemType type, int index)
    {
        switch (type)
        {
            case ItemType.Tank:
                // Tank definitions share this lookup because DataTankAsItem is returned as a
                // DataWeaponItem; an index outside the list throws.
                return tankAsItems[index];
            case ItemType.MainGun:
                return mainGunItems[index];
            case ItemType.SubGun:
                return subGunItems[index];
            case ItemType.Drone:
                return droneItems[index];
            default:
                // Item types without a list here return null.
                return null;
        }
    }

    PlayerSaveData playerData;
    public PlayerSaveData PlayerData
    {
        get
        {
            return playerData;
        }

        set
        {
            playerData = value;
        }
    }

    private void Start()
    {
        // StartCoroutine runs the coroutine up to its first yield at once, so the panel and first
        // dot text appear before the synchronous load below. The next step, about 0.3 s later,
        // sees IsLoadAll true and hides the panel.
        StartCoroutine(IeDataLoadingTextUpdate());
        DataLoadFromDB();
        // This is set only after DataLoadFromDB returns, so anything waiting on it sees true only
        // once PlayerData holds loaded or fresh data.
        IsLoadAll = true;

        EventManager.Instance.AddListener(EventNumber.OnWannaSaveGameData, new EventData(gameObject, (arg0) =>
        {
            Save();
        }));
    }

    IEnumerator IeDataLoadingTextUpdate()
    {
        dataLoadingYetPanelObj.SetActive(true);
        WaitForSecondsRealtime waitForSeconds = new WaitForSecondsRealtime(0.3f);
        string[] dotStrs = new string[] { ".", "..", "..." };
        int updateCount = 0;
        while (!IsLoadAll)
        {
            // updateCount modulo 3 cycles the suffix through one, two and three dots.
            loadingText.text = string.Format(ConstValue.loadingTextFormat, dotStrs[updateCount % dotStrs.Length]);
            yield return waitForSeconds;
            updateCount++;
        }
        dataLoadingYetPanelObj.SetActive(false);
    }

    public void Save()
    {
        FileIOManager.Instance.SaveData(PlayerData);
    }

    void DataLoadFromDB()
    {
        PlayerData = FileIOManager.Instance.LoadData();

        if (PlayerData == null) // 파일 로드 실패시
        {
            PlayerData = new PlayerSaveData(tankAsItems, mainGunItems, subGunItems, droneItems, rankDatas);
        }

        // 플레이어 매니저도 로드 가능해 보이면 갱신.
        TankManager.Instance.TankData = TankManager.Instance.TankData;
    }
}
