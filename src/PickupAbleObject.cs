using UnityEngine;

/// <summary>
/// A world item that goes into the inventory when clicked within 6 units of its spawn point, then
/// destroys itself; it stays while the inventory is full.
/// </summary>
public class PickupAbleObject : MonoBehaviour
{
    public GameObject parent;
    public GameObject player;
    private Vector3 pos;
    private Item item;
    public InventoryScript inventory;
    public string itemName;
    
    //collider borders
    private float left;
    private float right;
    private float up;
    private float down;

    private float width;
    private float height;

    public bool isBeingHeld;

    void Start()
    {
        // Requires an object tagged "InvCon" carrying InventoryScript in the scene.
        inventory = GameObject.FindGameObjectWithTag("InvCon").GetComponent<InventoryScript>();
        item = new Item();
        isBeingHeld = false;
        // The position is cached once, so hit tests and range use the spawn point even if the
        // object is dragged.
        pos = parent.transform.position;
        SpriteRenderer sprite = parent.GetComponent<SpriteRenderer>();
        width = sprite.sprite.texture.width/25;
        height = sprite.sprite.texture.height/25;

        item.itemSprite = sprite.sprite;
        item.itemName = itemName;
        item.itemAmount = 1;

        
    }

    private void OnMouseDown()
    {
        left = pos.x - width/2;
        right = pos.x + width/2;
        up = pos.y + height/2;
        down = pos.y - height/2;
        
        if(Input.GetMouseButtonDown(0))
        {
            Vector3 mousePos = Input.mousePosition;
            mousePos = Camera.main.ScreenToWorldPoint(mousePos);
            if(mousePos.x > left && mousePos.x < right && mousePos.y > down && mousePos.y < up)
            {
                
                if(Vector3.Distance(pos, Player.Instance.transform.position) < 6)
                {
                        if(inventory.AddItem(item))
                        {
                            Destroy(parent);
                        }
                }   
            }
        }
    }

    void Update()
    {   
        // Unity calls OnMouseDown on a collider click; Update calls it for objects without a
        // collider, so that one click adds the item once.
        if(GetComponent<Collider2D>() == null)
        {
            OnMouseDown();
        }
        if(isBeingHeld)
        {
            Vector3 mousePos = Input.mousePosition;
            mousePos = Camera.main.ScreenToWorldPoint(mousePos);
            Vector3 tempPos = new Vector3(mousePos.x, mousePos.y, parent.transform.position.z);
            parent.transform.position = tempPos;
        }

        if(Input.GetMouseButtonUp(0))
        {
            isBeingHeld = false;
        }
    }

}
