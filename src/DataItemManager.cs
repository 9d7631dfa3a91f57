/*
 * Holds the game's item data assets and indexes them by ItemType. In the editor, OnValidate fills
 * three serialized lists from Resources folders under rootPath. Because those lists are public
 * fields, the loaded references are saved with the object. At runtime, Awake makes this a
 * singleton that survives scene loads and builds three dictionaries from the saved lists, and
 * every lookup reads those dictionaries. Lookups return null for an unknown type or index, and the
 * list getters hand back the live lists rather than copies.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 아이템 매니저. 자료를 모아놓은 매니저
/// </summary>
public class DataItemManager : MonoBehaviour {
    private static DataItemManager instance;
    public static DataItemManager Instance {
        get { return instance; }
    }
    /// <summary>
    /// OnValidate reloads only while IsNeedToReInputData is true and IsInputAlready is false. After
    /// the first load IsInputAlready becomes true, so unticking it in the inspector forces a fresh
    /// load.
    /// </summary>
    public bool IsNeedToReInputData = true;
    /// <summary>
    /// Paths are built as rootPath + folder + lastPath, for example "DataItem\Tank\", so each
    /// folder must exist under a Resources directory.
    /// </summary>
    public string rootPath = @"DataItem\";
    public string[] searchFolderNamesInResources = { "Tank", "MainGun", "Sub1", "Dron" };
    public string[] treasureItemsFolderNames = { "Coin", "Cash" };
    public string[] rouletteItemsFolderNames = { "Roulette" };
    private string lastPath = @"\";
    public bool IsInputAlready = false;

    public List<DataWeaponItem> weaponItems = new List<DataWeaponItem>();
    public List<DataItem> treasureItems = new List<DataItem>();
    public List<DataItem> rouletteRewardItems = new List<DataItem>();

    // 불러오는 것들
    public Dictionary<ItemType, List<DataWeaponItem>> weaponItemDic = new Dictionary<ItemType, List<DataWeaponItem>>();
    public Dictionary<ItemType, List<DataItem>> treasureItemDic = new Dictionary<ItemType, List<DataItem>>();
    public Dictionary<ItemType, List<DataItem>> rouletteItemDic = new Dictionary<ItemType, List<DataItem>>();

    private void Awake() {
        if (instance) {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
        // The object survives scene changes. A duplicate from a later scene is destroyed in the
        // check above before it builds any dictionaries.
        DontDestroyOnLoad(gameObject);
        InitItemDic();
    }
    private void OnValidate() {
        // OnValidate runs in the editor when values change or scripts reload. The IsInputAlready
        // flag keeps that from reloading on every change.
        if (IsNeedToReInputData && !IsInputAlready) {
            InitDataItems();
            IsInputAlready = true;
        }
    }

    private void InitDataItems() {
        // The lists are cleared first so a reload replaces their contents instead of appending
        // duplicates.
        weaponItems.Clear();
        treasureItems.Clear();
        rouletteRewardItems.Clear();
        for (int i = 0; i < searchFolderNamesInResources.Length; i++) {
            // Folders are read in array order, so list order follows searchFolderNamesInResources
            // and then whatever order LoadAll returns.
            DataWeaponItem[] items = Resources.LoadAll<DataWeaponItem>(rootPath + searchFolderNamesInResources[i] + lastPath);
            foreach (DataWeaponItem item in items) {
                weaponItems.Add(item);
            }
        }

        for (int i = 0; i < treasureItemsFolderNames.Length; i++) {
            DataItem[] items = Resources.LoadAll<DataItem>(rootPath + treasureItemsFolderNames[i] + lastPath);
            foreach (DataItem item in items) {
                treasureItems.Add(item);
            }
        }

        for (int i = 0; i < rouletteItemsFolderNames.Length; i++) {
            DataItem[] items = Resources.LoadAll<DataItem>(rootPath + rouletteItemsFolderNames[i] + lastPath);
            foreach (DataItem item in items) {
                rouletteRewardItems.Add(item);
            }
        }

    }

    private void InitItemDic() {
        // Built from the serialized lists, not from Resources, so empty lists at runtime give
        // empty dictionaries and every lookup returns null.
        for (int i = 0; i < weaponItems.Count; i++) {
            // 관리하고 싶은 카테고리의 값만 넣어주면 된다.
            AddWeaponDataItemIntoDic(weaponItems[i]);
        }

        for (int i = 0; i < treasureItems.Count; i++) {
            AddTreasureDataItemIntoDic(treasureItems[i]);
        }

        for (int i = 0; i < rouletteRewardItems.Count; i++) {
            AddRouletteDataItemIntoDic(rouletteRewardItems[i]);
        }
    }

    private void AddWeaponDataItemIntoDic(DataWeaponItem dataItem) {
        ItemType itemType = dataItem.itemType;
        // A type's list is created the first time an item of that type appears.
        if (!weaponItemDic.ContainsKey(itemType)) {
            weaponItemDic.Add(itemType, new List<DataWeaponItem>());
        }
        // The Contains check drops a second copy of the same reference, so an asset listed twice
        // is indexed once.
        if (!weaponItemDic[itemType].Contains(dataItem)) {
            weaponItemDic[itemType].Add(dataItem);
        }
    }

    private void AddTreasureDataItemIntoDic(DataItem dataItem) {
        ItemType itemType = dataItem.itemType;
        if (!treasureItemDic.ContainsKey(itemType)) {
            treasureItemDic.Add(itemType, new List<DataItem>());
        }
        if (!treasureItemDic[itemType].Contains(dataItem)) {
            treasureItemDic[itemType].Add(dataItem);
        }
    }

    private void AddRouletteDataItemIntoDic(DataItem dataItem) {
        ItemType itemType = dataItem.itemType;
        if (!rouletteItemDic.ContainsKey(itemType)) {
            rouletteItemDic.Add(itemType, new List<DataItem>());
        }
        if (!rouletteItemDic[itemType].Contains(dataItem)) {
            rouletteItemDic[itemType].Add(dataItem);
        }
    }

    /// <summary>
    /// Scans the type's list linearly and returns the first item whose itemIndex equals index. It
    /// returns null when the type is absent or nothing matches, so a repeated itemIndex within one
    /// type hides the later items.
    /// </summary>
    public DataWeaponItem GetWeaponDataItemByTypeAndIndex(ItemType itemType, int index) {
        if (!weaponItemDic.ContainsKey(itemType))
            return null;
        DataWeaponItem targetitem = null;
        for (int i = 0; i < weaponItemDic[itemType].Count; i++) {
            targetitem = weaponItemDic[itemType][i];
            if (targetitem.itemIndex.Equals(index))
                return targetitem;
        }

        return null;
    }
    /// <summary>
    /// Same first-match rule, applied to the treasure dictionary.
    /// </summary>
    public DataItem GetTreasureItemDataByTypeAndIndex(ItemType itemType, int index) {
        if (!treasureItemDic.ContainsKey(itemType))
            return null;
        DataItem targetitem = null;
        for (int i = 0; i < treasureItemDic[itemType].Count; i++) {
            targetitem = treasureItemDic[itemType][i];
            if (targetitem.itemIndex.Equals(index))
                return targetitem;
        }
        return null;
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by a caller alter the catalog. An absent
    /// type gives null rather than an empty list.
    /// </summary>
    public List<DataWeaponItem> GetWeaponItemByType(ItemType itemType) {
        if (!weaponItemDic.ContainsKey(itemType))
            return null;
        return weaponItemDic[itemType];
    }
    public List<DataItem> GetTreasureItemByType(ItemType itemType) {
        if (!treasureItemDic.ContainsKey(itemType))
            return null;
        return treasureItemDic[itemType];
    }
    public List<DataItem> GetRouletteItemByType(ItemType itemType) {
        if (!rouletteItemDic.ContainsKey(itemType))
            return null;
        return rouletteItemDic[itemType];
    }
    public List<DataItem> GetAllRouletteItems() {
        // The flat roulette list across all types, also returned by reference.
        return rouletteRewardItems;
    }

    /// <summary>
    /// 해금한 무기 갯수 가져오기
    /// </summary>
    public int ObtainWeaponKindAmount {
        get {
            int sum = 0;
            foreach (ItemType itemKey in weaponItemDic.Keys) {
                var items = weaponItemDic[itemKey];
                for (int index = 0; index < items.Count; index++) {
                    if (items[index].isHave) {
                        sum++;
                    }
                }
            }
            return sum;
        }
    }
}
