using UnityEngine;

/// <summary>
/// 드론 타입 아이템 장착 틀
/// </summary>
public class DronSlot : TankSlot {
    /// <summary>
    /// Runs in the editor and forces the slot type to Drone, overriding any inspector value.
    /// </summary>
    private void OnValidate() {
        slotType = ItemType.Drone;
    }

}
