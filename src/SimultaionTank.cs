/*
 * Stages a weapon preview. EquipItem places and angles the child slot for the item's type, shows
 * or hides this sprite, stores the data, posts TANK_CHANGE_MODEL and hands the data to the
 * equipped item with simulation attack on.
 */
using UnityEngine;

public class SimultaionTank : MonoBehaviour
{
    [SerializeField]
    EquipableItem item;
    Vector3 slotFirstPos = new Vector3(0, 0.3f, 0);
    Vector3 offesetForWeapon = Vector3.zero;
    Vector3 offesetForTank = Vector3.up * 0.2f;
    Vector3 offesetForDrone = Vector3.one * 0.3f;
    SpriteRenderer sr;
    Transform simulationSlotTrs;
    Transform simulationEnemyTrs;
    public DataWeaponItem data;
    void Awake()
    {
        if (item == null) item = GetComponentInChildren<EquipableItem>();
        sr = GetComponent<SpriteRenderer>();
        // Relies on child order: child 0 is the weapon slot and child 1 the enemy.
        simulationSlotTrs = transform.GetChild(0).transform;
        simulationEnemyTrs = transform.GetChild(1).transform;
    }

    public void EquipItem(DataWeaponItem data)
    {
        // Offsets add to (0, 0.3, 0): a drone sits at (0.3, 0.6, 0.3) tilted 20 degrees, and a
        // tank at (0, 0.5, 0) with this sprite hidden. A main gun sits at the origin and any other
        // type at (0, 0.3, 0).
        switch (data.itemType)
        {
            case ItemType.Drone:
                SetSlotPos(slotFirstPos + offesetForDrone);
                SetDirToEnemy(20f);
                sr.enabled = true;
                break;

            case ItemType.Tank:
                SetSlotPos(slotFirstPos + offesetForTank);
                SetDirToEnemy(0);
                sr.enabled = false;
                break;

            case ItemType.MainGun:
                SetSlotPos(Vector3.zero);
                SetDirToEnemy(0);
                sr.enabled = true;
                break;

            default:
                SetSlotPos(slotFirstPos);
                SetDirToEnemy(0);
                sr.enabled = true;
                break;
        }
        // data is set before the event, so listeners that read it see the new item.
        this.data = data;
        EventManager.Instance.EventPost(EVENT_TYPE.TANK_CHANGE_MODEL, this);
        item.SetItemData(data);
        item.SetSimulationAttak(true);
    }

    void SetSlotPos(Vector3 pos)
    {
        simulationSlotTrs.localPosition = pos;
    }

    void SetDirToEnemy(float angle)
    {
        simulationSlotTrs.localRotation = Quaternion.Euler(0, 0, angle);
    }
}
