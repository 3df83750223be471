/*
 * Asset holding an inventory item's display name, ItemType category and inventory sprite.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ItemData", menuName = "SO/ItemData")]
public class ItemData : ScriptableObject
{
    public string itemName;
    public ItemType itemType;
    public Sprite inventorySprite;
}
public enum ItemType
{
    None,
    Lantern,
    Ashes,
    Extinguisher,
    Gun
}
