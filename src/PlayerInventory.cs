/*
 * Shows the held-item object for the given item's type, with a null item mapping to ItemType.None.
 * It first hides the current item's object, then activates the object of every entry with that
 * type. The last matching entry becomes current. If nothing matches, currentItem stays the old
 * entry with its object hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerInventory : MonoBehaviour
{
    [SerializeField] private List<PlayerInventoryItem> playerInventoryItems = new List<PlayerInventoryItem>();
    private PlayerInventoryItem currentItem;
    [Serializable]
    public class PlayerInventoryItem
    {
        public ItemType itemType;
        public GameObject gameObjectToEnable;
    }

    internal void SetInventoryItem(ItemData item)
    {
        var type = item == null ? ItemType.None : item.itemType;
        if (currentItem?.gameObjectToEnable != null)
        {
            currentItem.gameObjectToEnable.SetActive(false);
        }        
        for (int i = 0; i < playerInventoryItems.Count; i++)
        {
            if (playerInventoryItems[i].itemType == type)
            {
                SetCurrentItem(i);
            }
        }
    }

    private void SetCurrentItem(int i)
    {
        currentItem = playerInventoryItems[i];
        if(currentItem.gameObjectToEnable)
        {
            currentItem.gameObjectToEnable?.SetActive(true);
        }
    }
}
