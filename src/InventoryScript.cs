/*
 * Holds the player's inventory of up to 15 items and draws it into slot images when shown. E
 * toggles the inventory, Escape closes it, and Update enables or disables the canvas every frame
 * from isEnabled. Other scripts add items through AddItem and take them out by name through
 * GetItem. A left click over a filled slot records its item as firstSelectedItem. ShowInventory
 * and SwitchItems work on a list passed in from outside.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryScript : MonoBehaviour
{
    /// <summary>
    /// Index i of this list is drawn into inventoryImages[i], so inventoryImages needs as many
    /// entries as items held, up to 15.
    /// </summary>
    private List<Item> inventoryItems = new List<Item>();
    private List<Item> otherItems = new List<Item>();

    public Canvas inventoryCanvas;
    public SpriteRenderer[] inventoryImages;
    public SpriteRenderer[] otherImages;
    public GameObject otherInventory;
    public GameObject thisInventory;

    public GameObject[] inventorySlots;
    public GameObject[] otherSlots;

    //temporary item sprites
    public Sprite testSprite;
    public Sprite otherSprite;

    //first selected item and second selected item for switching
    public Item firstSelectedItem;
    public Item secondSelectedItem;

    private bool isEnabled;

    void Start()
    {
        

        isEnabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The early return skips the rest of Update for that frame, so the canvas switches on or
        // off one frame later.
        if (Input.GetKeyDown(KeyCode.E))
        {
            if(!isEnabled)
            {
                
                isEnabled = true;
                return;
            }
            else if(isEnabled)
            {
                isEnabled = false;
                return;
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {

            DisableCanvas();
        }
        if (isEnabled)
        {
            EnableCanvas();
        }
        else if (!isEnabled)
        {
            DisableCanvas();
        }

        if (Input.GetMouseButtonDown(0))
        {
            Vector3 mousePos = Input.mousePosition;
            mousePos.z = 10;
            
            for(int i = 0; i < inventorySlots.Length; i++)
            {
                GameObject slot = inventorySlots[i];
                // Slot bounds are built in screen space. The slot centre goes through
                // WorldToScreenPoint, and half the rect size is added each way. For example, a 100
                // × 100 slot centred at (400, 300) accepts clicks with x between 350 and 450.
                RectTransform rT = (RectTransform)slot.transform;
                float width = rT.rect.width;
                float height = rT.rect.height;
                Vector3 slotPos = Camera.main.WorldToScreenPoint(slot.transform.position);
                float left = slotPos.x - width/2;
                float right = slotPos.x + width/2;
                float up = slotPos.y + height/2;
                float down = slotPos.y - height/2;

                if(mousePos.x > left && mousePos.x < right && mousePos.y > down && mousePos.y < up)
                {
                    // Slots beyond the items held are ignored. If slots overlap, the last matching
                    // one wins.
                    if(i < inventoryItems.Count && inventoryItems[i] != null)
                    {
                        firstSelectedItem = inventoryItems[i];
                       
                    }
                }
            }
        }
    }

    public void EnableCanvas()
    {
        
        inventoryCanvas.enabled = true;
        thisInventory.SetActive(true);
        for (int i = 0; i < inventoryItems.Count; i++)
        {
            inventoryImages[i].sprite = inventoryItems[i].itemSprite;
        }
    }

    public void ShowInventory(List<Item> other)
    {
        otherInventory.SetActive(true);
        for (int i = 0; i < other.Count; i++)
        {
            otherImages[i].sprite = other[i].itemSprite;
        }
    }

    //disable inventory
    public void DisableCanvas()
    {
        inventoryCanvas.enabled = false;
        thisInventory.SetActive(false);
        
        // Clearing isEnabled keeps Update from turning the canvas back on after Escape.
        isEnabled = false;

    }

    public bool AddItem(Item toAdd)
    {
        // Items past 15 are refused; the result says whether the item was added.
        if (inventoryItems.Count < 15)
        {
            inventoryItems.Add(toAdd);
            return true;
        }
        return false;
    }

    public Item GetItem(string toGet)
    {
        //find item in inventoryItems
        for (int i = 0; i < inventoryItems.Count; i++)
        {
            // Only the first item with a matching name is taken. When nothing matches, null is
            // returned and nothing changes.
            if (inventoryItems[i].itemName == toGet)
            {
                Item toReturn = inventoryItems[i];
                inventoryItems.RemoveAt(i);
                // Removing an item shifts later items down by one, so the old last slot is the one
                // that empties. With 3 items, taking index 0 leaves Count at 2 and clears
                // inventoryImages[2]. The next EnableCanvas redraws the shifted sprites.
                inventoryImages[inventoryItems.Count].sprite = null;
                return toReturn;
            }
        }
        return null;
    }

    /// <summary>
    /// Swaps an inventory item named one with an entry named two in other, the other character's
    /// list; the last match of each name wins, and if either is missing nothing changes.
    /// </summary>
    public void SwitchItems(string one, string two, List<Item> other)
    {
       
        Item itemOne = null;
        Item itemTwo = null;

        int indexOne = 0;
        int indexTwo = 0;

        for (int i = 0; i < inventoryItems.Count; i++)
        {
            if (inventoryItems[i].itemName == one)
            {
                itemOne = inventoryItems[i];
                indexOne = i;
            }
        }

        for (int i = 0; i < other.Count; i++)
        {
            if (other[i].itemName == two)
            {
                itemTwo = other[i];
                indexTwo = i;
            }
        }

        
        // Both indexes start at 0, but they are used only after both items were found.
        if (itemOne != null && itemTwo != null)
        {
            inventoryItems[indexOne] = itemTwo;
            other[indexTwo] = itemOne;
        }
    }

    public Texture2D FromSpriteToTexture2D(Sprite sprite)
    {
        // Copies the sprite's region out of its source texture into a new texture of the same
        // size. GetPixels needs the source texture to be readable, and Apply uploads the pixels.
        Texture2D newTexture = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
        Color[] newColor = sprite.texture.GetPixels((int)sprite.textureRect.x,
                                                  (int)sprite.textureRect.y,
                                                  (int)sprite.textureRect.width,
                                                  (int)sprite.textureRect.height
                                                  );
        newTexture.SetPixels(newColor);
        newTexture.Apply();
        return newTexture;
    }
}
