/*
 * Acts as a singleton that hands out pooled EquipableItem objects filled with the given weapon
 * data. It turns the EquipItem, EndStage and GameOver events into an UpdateDamageText post with
 * itself as the poster. Inspector flags can also wipe PlayerPrefs when the object wakes.
 */
using UnityEngine;

public class EquipableItemManager : MonoBehaviour
{

    private static EquipableItemManager instance;
    public static EquipableItemManager Instance { get { return instance; } }

    [SerializeField]
    private DataItemManager dataItemManager;

    public DataTankAsItem[] tankDatas;

    [SerializeField]
    private bool IsNeedReset;
    [SerializeField]
    private bool IsAlreadyReset;
    [SerializeField]
    private bool IsNeedToResetTutorial;

    private void Awake()
    {
        if (instance)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        instance = this;

        // When the flag is set, every PlayerPrefs key is deleted on each Awake of the kept
        // instance, not just once.
        if (IsNeedToResetTutorial)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }
    }

    public EquipableItem GetEquipableItem(DataWeaponItem data)
    {
        // Items are always popped from the first pool of gunGroup, whatever the data.
        var item = ObjectPoolManager.Instance.gunGroup.pools[0].PopObject().GetComponent<EquipableItem>();
        item.SetItemData(data);
        return item;
    }

    private void OnValidate()
    {
        // OnValidate runs in the editor when Inspector values change. Ticking IsNeedReset sets
        // IsNeedToResetTutorial once, and IsAlreadyReset stops this from repeating until it is
        // cleared by hand.
        if (IsNeedReset && IsAlreadyReset == false)
        {
            var weaponItems = dataItemManager.weaponItems;
            IsNeedToResetTutorial = true;
            
            for (int i = 0; i < weaponItems.Count; i++)
            {
                var item = weaponItems[i];
            }

            IsAlreadyReset = true;
        }
    }

    private void Start()
    {
        EventManager.Instance.AddListener(EEvent.EquipItem, new EventData(this.gameObject, (poster) => {
            EventListen();
        }));
        EventManager.Instance.AddListener(EEvent.EndStage, new EventData(this.gameObject, (poster) => {
            EventListen();
        }));
        EventManager.Instance.AddListener(EEvent.GameOver, new EventData(this.gameObject, (poster) => {
            EventListen();
        }));
    }

    private void EventListen()
    {
        EventManager.Instance.EventPost(EEvent.UpdateDamageText, this);
    }
}
