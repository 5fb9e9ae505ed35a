/*
 * Trades with the player. A click on the NPC, made within 3.3 units, takes the wanted item from
 * the player's inventory by name and spawns a new pickup object carrying the NPC's item. The click
 * box is fixed at Start from the parent sprite's texture size and this object's position. Each
 * successful click uses up one wanted item and spawns one more pickup.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class NPCScript : MonoBehaviour
{
    GameObject npcItem;
    //stuff that the npc should need
    public GameObject parent;
    public InventoryScript playerInv;

    public string itemsItWants;
    public GameObject player;
    public Sprite itemSprite;
    public string itemName;

    private float left;
    private float right;
    private float up;
    private float down;

    private float width;
    private float height;

    // Start is called before the first frame update
    void Start()
    {
        SpriteRenderer sprite = parent.GetComponent<SpriteRenderer>();
        // Same click box as the boat: texture size / 25 world units.
        width = sprite.sprite.texture.width/25;
        height = sprite.sprite.texture.height/25;
        left = this.transform.position.x - width/2;
        right = this.transform.position.x + width/2;
        up = this.transform.position.y + height/2;
        down = this.transform.position.y - height/2;
    }

    // Update is called once per frame
    void Update()
    {
        if(Vector3.Distance(this.transform.position, player.transform.position) < 3.3){
            if(Input.GetMouseButtonDown(0))
            {
                Vector3 mousePos = Input.mousePosition;
                mousePos = Camera.main.ScreenToWorldPoint(mousePos);
                if(mousePos.x > left && mousePos.x < right && mousePos.y > down && mousePos.y < up)
                {
                    // GetItem removes the item as it finds it, so this check also pays for the
                    // trade. When nothing matches, nothing spawns.
                    if(playerInv.GetItem(itemsItWants) != null)
                    {
                        npcItem = new GameObject();
                        Vector3 itemPos = this.transform.position;
                        npcItem.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
                        // The pickup appears one unit right and one unit down from the NPC, at a
                        // quarter of normal scale.
                        itemPos.x = itemPos.x + 1;
                        itemPos.y = itemPos.y - 1;
                        npcItem.transform.position = itemPos;
                        npcItem.AddComponent<SpriteRenderer>();
                        npcItem.GetComponent<SpriteRenderer>().sprite = itemSprite;
                        npcItem.AddComponent<PickupAbleObject>();
                        // These fields must be set right after AddComponent, before the pickup's
                        // Start runs, because Start reads parent for the pickup's position and
                        // sprite.
                        npcItem.GetComponent<PickupAbleObject>().parent = npcItem;
                        npcItem.GetComponent<PickupAbleObject>().inventory = playerInv;
                        npcItem.GetComponent<PickupAbleObject>().player = player;
                        npcItem.GetComponent<PickupAbleObject>().itemName = this.itemName;
                    }
                }
            }
        }
    }
}
