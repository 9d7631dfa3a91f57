/*
 * Holds a slot index and an EquipableItem reference, with no behavior of its own.
 */
using UnityEngine;

public class HiddenSlot : MonoBehaviour
{
    public int index;
    public EquipableItem hiddenItems;
}
