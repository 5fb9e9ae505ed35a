/*
 * Repairs a boat from the player's inventory. Each click on the boat, made within 6.9 units of the
 * player, uses one needed item the player holds and shows the matching repaired sprite. After four
 * items have been added, the next click loads the Menu scene. The click box is a rectangle fixed
 * at Start from the parent sprite's texture size, so it uses the boat's position at start only.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BoatScript : MonoBehaviour
{
    public InventoryScript playerInv;
    /// <summary>
    /// Index i here pairs with fixedSprites[i]. Values set in the inspector replace this default
    /// list.
    /// </summary>
    public string[] itemsNeeded = {"wood", "Cloth", "Cloth", "String"};
    public GameObject player;
    public GameObject parent;

    public GameObject[] fixedSprites;

    private float left;
    private float right;
    private float up;
    private float down;

    private float width;
    private float height;

    public int addedItems = 0;

    // Start is called before the first frame update
    void Start()
    {
        SpriteRenderer sprite = parent.GetComponent<SpriteRenderer>();
        // Texture size divided by 25 gives the click box in world units, e.g. a 150 px texture
        // gives 6 units. Integer division drops the remainder.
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
        if(Vector3.Distance(this.transform.position, player.transform.position) < 6.9){
            if(Input.GetMouseButtonDown(0))
            {
                Vector3 mousePos = Input.mousePosition;
                mousePos = Camera.main.ScreenToWorldPoint(mousePos);
                if(mousePos.x > left && mousePos.x < right && mousePos.y > down && mousePos.y < up)
                {
                    if(addedItems >= 4)
                    {
                        Debug.Log("Finsished Game");
                        SceneManager.LoadSceneAsync("Menu");
                    }
                    else
                    {
                        Debug.Log("Gonna add Item");
                        // Example: if the player holds only a "Cloth", entry 0 finds nothing and
                        // entry 1 matches. GetItem then takes it out of the inventory, entry 1
                        // becomes "empty" so it is not asked for again, and fixedSprites[1] is
                        // shown. The break limits each click to one item.
                        for (int i = 0; i < itemsNeeded.Length; i++)
                        {
                            if(playerInv.GetItem(itemsNeeded[i]) != null)
                            {
                                
                                itemsNeeded[i] = "empty";
                                fixedSprites[i].SetActive(true);
                                addedItems++;
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
