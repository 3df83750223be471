using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the picked-up items in order; the last one added is the current item, shown in the hand.
/// </summary>
public class InventoryManager : MonoBehaviour
{
    public static InventoryManager Instance;
    public static Action OnAddedItem;

    [SerializeField] private PlayerInventory playerInventory;
    private readonly List<ItemData> items = new List<ItemData>();
    private int currentItemIndex = -1;

    private void Awake()
    {
        Instance = this;
    }

    public void AddItem(ItemData item)
    {
        items.Add(item);
        currentItemIndex = items.Count - 1;
        playerInventory.SetInventoryItem(item);
        OnAddedItem?.Invoke();
    }

    public ItemData GetItemByIndex(int index)
    {
        return index >= 0 && index < items.Count ? items[index] : null;
    }

    public int GetCurrentItemIndex()
    {
        return currentItemIndex;
    }
}
