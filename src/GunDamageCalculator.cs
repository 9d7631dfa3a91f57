/*
 * Builds the end-of-game breakdown of damage per equipped weapon. Start creates a fixed set of
 * hidden rows and subscribes to INIT_INGAME, which zeroes the total, reads the equipped slot
 * count, hides the rows and empties the collected data. Each PushGunDmgList call adds one weapon's
 * damage. When the count reaches the equipped count, entries are sorted by damage, highest first,
 * and each fills one row with its share of the total, with the first row marked best.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GunDamageCalculator : MonoBehaviour
{
    static GunDamageCalculator instance;
    [SerializeField]
    int poolCount = 25;

    [SerializeField]
    GunDamageList prefab;
    [SerializeField]
    RectTransform rootObj;
    [SerializeField]
    List<GunDamageList> gunDmgLists;

    int allEquipedCount;
    List<GunDmgData> gunDmgDatas;

    int totalDamage;

    public static GunDamageCalculator Instance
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
            DestroyImmediate(gameObject);

            return;
        }

        instance = this;
    }

    void Start()
    {
        InitList();

        EventManager.Instance.AddListener(GameEvent.INIT_INGAME, new EventData(gameObject, (p1 =>
        {

            TotalDamage = 0;
            GameOverUIManager.Instance.UpdateTotalDamageUI(TotalDamage);

            // Number of reports expected before the rows are drawn.
            allEquipedCount = TankManager.Instance.GetEquipedAllSlotCount();

            SetActiveFalseAllGunDmgList();

            if(gunDmgDatas == null)
            {
                gunDmgDatas = new List<GunDmgData>();
            }

            gunDmgDatas.Clear();
        })));

    }

    void InitList()
    {
        // Rows are created once; later games reuse them by hiding and showing them.
        for (int i = 0; i < poolCount; i++)
        {
            GunDamageList insObj = Instantiate(prefab, rootObj.transform);
            gunDmgLists.Add(insObj);
            insObj.SetActive(false);
        }
    }

    /// <summary>
    /// Needs INIT_INGAME to have run, since that creates the list. Rows draw only on the call whose
    /// count equals allEquipedCount, and more weapons than poolCount would index past the row list.
    /// </summary>
    public void PushGunDmgList(DataItem itemData, int damage)
    {
        gunDmgDatas.Add(new GunDmgData(itemData, damage));

        TotalDamage += damage;

        if (allEquipedCount == gunDmgDatas.Count)
        {
            GameOverUIManager.Instance.UpdateTotalDamageUI(TotalDamage);

            gunDmgDatas.Sort(Compare);

            // When rows at 220 each would not fit, for example 5 weapons needing 1100 on a
            // 1080-wide screen, the root pivots from its corner; otherwise it centers.
            if (Screen.width <= gunDmgDatas.Count * 220)
            {
                rootObj.pivot = Vector2.zero;
            }
            else
            {
                rootObj.pivot = Vector2.one * 0.5f;
            }

            for (int i = 0; i < gunDmgDatas.Count; i++)
            {
                GunDmgData data = gunDmgDatas[i];

                PushBtnToRoot(i, data.dataItem, data.damage,i == 0);
            }
        }

        System.GC.Collect();
    }

    int Compare(GunDmgData x, GunDmgData y)
    {
        // Swapped arguments make the sort descending, e.g. 900 before 300. List.Sort is unstable,
        // so equal damages may swap places.
        return y.Compare(x);
    }

    int TotalDamage
    {
        get => totalDamage;
        // Keeps the total at zero or above.
        set => totalDamage = Mathf.Clamp(value, 0, int.MaxValue);
    }

    void PushBtnToRoot(int index, DataItem itemData ,int damage, bool IsBest)
    {
        GunDamageList list = gunDmgLists[index];
        list.SetActive(true);

        // The share is the weapon's damage divided by the total, for example 300 / 1200 = 0.25; 0
        // when no weapon dealt damage.
        list.UpdateUI(itemData, TotalDamage > 0 ? damage * 1f / TotalDamage : 0, IsBest);
    }

    void  SetActiveFalseAllGunDmgList()
    {
        for (int i = 0; i < gunDmgLists.Count; i++)
        {
            gunDmgLists[i].SetActive(false);
        }
    }
}

public class GunDmgData
{
    public DataItem dataItem;
    public int damage;

    public GunDmgData(DataItem dataItem, int damage)
    {
        this.dataItem = dataItem;
        this.damage = damage;
    }

    /// <summary>
    /// Ascending order by damage.
    /// </summary>
    public int Compare(GunDmgData target)
    {
        return damage.CompareTo(target.damage);
    }
}
