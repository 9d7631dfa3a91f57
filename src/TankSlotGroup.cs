/*
 * Holds a group's tank slots and hidden slots, with counts for each kind and index lookups that
 * return null past the end.
 */
using UnityEngine;
using System.Collections.Generic;

public class TankSlotGroup : MonoBehaviour {

    public List<TankSlot> tankSlots;
    public HiddenSlot[] hiddenSlots;

    private void OnValidate()
    {
        // In the editor, an empty list is filled from child TankSlot components.
        if (tankSlots.Count == 0)
        {
            var tempSlots = GetComponentsInChildren<TankSlot>();
            for (int i = 0;i < tempSlots.Length;i++)
            {
                tankSlots.Add(tempSlots[i]);
            }
        }
    }
    public TankSlot GetTankSlotByIndex(int index)
    {
        if (index >= tankSlots.Count)
        {
            return null;
        }
        return tankSlots[index];
    }

    public int CountOfTankSlot { get { return tankSlots.Count; } }
    public void SetActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }
    public HiddenSlot GetHiddenSlotByIndex(int index)
    {
        if(index >= hiddenSlots.Length)
        {
            return null;
        }
        return hiddenSlots[index];
    }
    public HiddenSlot[] GetAllHiddenSlots()
    {
        return hiddenSlots;
    }
    /// <summary>
    /// A null hiddenSlots array counts as zero slots.
    /// </summary>
    public int CountOfHiddenSlot { get { if (hiddenSlots == null) { return 0; } return hiddenSlots.Length; } }
}
