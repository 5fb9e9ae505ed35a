/*
 * Plain data for one inventory entry, created with new and filled in by the script that makes it,
 * such as PickupAbleObject.
 */
using UnityEngine;

public class Item
{
    public string itemName;
    public int itemValue;
    public int itemAmount;
    public Sprite itemSprite;

    void Start()
    {
       
    }

    void Update()
    {
        
    }

    private void InitItem()
    {
        
    }
}
