/*
 * Asset-menu data for an item: name, description, base price, stack limit, type and model object.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Item Data", menuName = "PriteNo/ItemScriptableObject", order = 1)]
public class Item : ScriptableObject
{
    public string itemName;
    public string description;
    public int basePrice;
    public int maxStack;
    public ItemType type;
    public GameObject model;
}
