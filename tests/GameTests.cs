/*
 * Drives the game end to end through Host, which loads scenes and runs command strings such as
 * move, wait, click, key, hover and press, then checks scene objects, components, the inventory
 * and console output. Most tests start with Game, which seeds Unity's random generator and then
 * loads the development scene, so random results such as wood drops repeat from run to run. The
 * lookup helpers search whatever scene is active, so each lookup must come after the load it
 * depends on. Tests also share process-wide state such as Time.timeScale and the Console writer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class, so that the tests, which share the engine's one scene, run one after another.
public class GameTests
{
    /// <summary>
    /// Looked up again on every access, because each scene load replaces the tagged object; if no
    /// object has the tag, the GetComponent call fails.
    /// </summary>
    static InventoryScript Inventory => GameObject.FindGameObjectWithTag("InvCon").GetComponent<InventoryScript>();

    static Transform Find(string name) => GameObject.Find(name).transform;

    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// The seed is set before the load so that randomness during scene start also follows it; one
    /// wait step then runs before the test acts.
    /// </summary>
    static void Game(int seed = 1)
    {
        UnityEngine.Random.InitState(seed);
        Host.Load("Controller_Development");
        Host.Do("wait 1");
    }

    [Fact]
    public void MenuButtonsLoadTheGame()
    {
        Host.Load("Menu");
        Host.Do("press Start Game");
        Assert.Equal("Controller_Development", Scene);

        Host.Load("Menu");
        Transform loader = Find("Load Game");
        Host.Do("hover Load Game");
        Host.Do("wait 60");
        // After 60 steps of hovering, the button's scale must settle between 1.09 and 1.1, and
        // after leaving it must return to between 1 and 1.01.
        Assert.InRange(loader.localScale.x, 1.09f, 1.1f);
        Host.Do("leave Load Game");
        Host.Do("wait 60");
        Assert.InRange(loader.localScale.x, 1f, 1.01f);
        Host.Do("press Load Game");
        Assert.Equal("Controller_Development", Scene);
    }

    [Fact]
    public void PlayerWalksAndTheCameraFollows()
    {
        Game();
        Host.Do("move 0 -1 12");
        Host.Do("wait 120");
        Assert.Equal(-1f, Player.Instance.transform.position.y, 3);
        Vector3 camera = Camera.main.transform.position;
        Assert.Equal(-1f, camera.y, 2);
        // The camera follows on x and y but must keep its z at -10.
        Assert.Equal(-10f, camera.z, 2);
    }

    [Fact]
    public void BumpingATreeBouncesShakesSpraysAndSounds()
    {
        Game();
        var output = new StringWriter();
        // This replaces standard output for the rest of the process, so later tests also write
        // into this writer.
        Console.SetOut(output);
        Transform sprite = Find("Tree").GetChild(0);
        Host.Do("move 1 0 38");
        Host.Do("wait 4");
        Assert.True(sprite.localScale.x > 1.02f);
        Assert.NotEqual(0f, Camera.main.transform.position.y);
        Assert.Contains("(sound) ", output.ToString());
        Assert.NotNull(GameObject.Find("Collision Particles(Clone)"));
        Host.Do("wait 600");
        // The 600 steps give the particle clone time to be destroyed.
        Assert.Null(GameObject.Find("Collision Particles(Clone)"));
    }

    [Fact]
    public void TreesDropWoodNearThePlayerInSomeBumpsOnly()
    {
        Game(7);
        // The player first walks up to the tree; each loop then bumps it with a 2-step move and
        // backs off by 2 steps.
        Host.Do("move 1 0 36");
        var drops = new List<bool>();
        for (int bump = 0; bump < 12; bump++)
        {
            int before = Woods().Count;
            Host.Do("move 1 0 2");
            Vector3 player = Player.Instance.transform.position;
            List<Vector3> woods = Woods();
            drops.Add(woods.Count > before);
            // Only wood made by this bump is checked, and it must lie within 2 units of the player
            // on each axis, with 0.001 allowed for float error.
            Assert.All(woods.Skip(before), w => Assert.True(Math.Abs(w.x - player.x) <= 2.001f && Math.Abs(w.y - player.y) <= 2.001f));
            Host.Do("move -1 0 2");
        }
        // With seed 7, the 12 bumps must include at least one drop and at least one miss.
        Assert.Contains(true, drops);
        Assert.Contains(false, drops);
    }

    /// <summary>
    /// Matching on the clone name counts only wood created at run time, not the wood object the
    /// scene starts with.
    /// </summary>
    static List<Vector3> Woods() => Engine.objects.Where(g => g.name == "wood(Clone)").Select(g => g.transform.position).ToList();

    [Fact]
    public void TreeDrawsOverThePlayerOnlyWhileThePlayerIsAboveIt()
    {
        Game();
        SpriteRenderer sprite = Find("Tree").GetChild(0).GetComponent<SpriteRenderer>();
        Host.Do("move 0 1 8");
        Assert.Equal(2, sprite.sortingOrder);
        Host.Do("move 0 -1 8");
        Assert.Equal(0, sprite.sortingOrder);
    }

    [Fact]
    public void SignTypesOneCharacterAtATimeNearbyAndClearsAway()
    {
        Game();
        TextMeshPro sign = GameObject.Find("Sign").GetComponent<TextMeshPro>();
        Host.Do("move 0 1 18");
        string typed = sign.text;
        Assert.NotEmpty(typed);
        Host.Do("wait 3");
        // Three steps later the sign holds exactly one more character on the same prefix.
        Assert.Equal(typed.Length + 1, sign.text.Length);
        Assert.StartsWith(typed, sign.text);
        Host.Do("move 0 -1 18");
        Assert.Equal("", sign.text);
    }

    [Fact]
    public void CloudsScaleTowardASizeBetweenOneAndOnePointThree()
    {
        Game();
        Transform cloud = Find("Cloud");
        Host.Do("wait 30");
        // Early on the cloud has grown past 1 but not beyond 1.3; much later it is still within 1
        // to 1.3, with x and y equal.
        Assert.InRange(cloud.localScale.x, 1.001f, 1.3f);
        Host.Do("wait 600");
        Assert.InRange(cloud.localScale.x, 1f, 1.3f);
        Assert.Equal(cloud.localScale.x, cloud.localScale.y);
    }

    [Fact]
    public void ClickingAPickupInRangeMovesItIntoTheInventory()
    {
        Game();
        Host.Do("click 0 -3");
        Host.Do("click -2 -6");
        // The Cloth click picks it up but the String click does not, so only the first point
        // counts as in range.
        Assert.Null(GameObject.Find("Cloth"));
        Assert.NotNull(GameObject.Find("String"));
        Assert.NotNull(Inventory.GetItem("Cloth"));
        Assert.Null(Inventory.GetItem("String"));

        // The scene's wood gets a 2D collider before it is clicked.
        GameObject.Find("wood").AddComponent<BoxCollider2D>();
        Host.Do("click 2 -2");
        Assert.NotNull(Inventory.GetItem("wood"));
        // GetItem takes the item out, so a second call finds nothing: one click gave exactly one
        // wood.
        Assert.Null(Inventory.GetItem("wood"));

        for (int i = 0; i < 15; i++)
        {
            Inventory.AddItem(new Item { itemName = "rock" });
        }
        // With 15 rocks filling the inventory, the next pickup fails and the clicked wood stays in
        // the scene.
        Host.Do("click -2 2");
        Host.Do("wait 1");
        Assert.NotNull(GameObject.Find("wood"));
    }

    [Fact]
    public void InventoryOpensWithEShowsItemsAndSelectsSlots()
    {
        Game();
        InventoryScript inventory = Inventory;
        Host.Do("click 2 -2");
        Host.Do("key E");
        Host.Do("wait 1");
        Assert.True(inventory.thisInventory.activeSelf);
        Assert.Equal("wood", inventory.inventoryImages[0].sprite.name);
        Host.Do("key E");
        Host.Do("wait 1");
        Assert.False(inventory.thisInventory.activeSelf);
        Host.Do("key E");
        Host.Do("wait 1");
        // Escape also closes the open inventory.
        Host.Do("key Escape");
        Assert.False(inventory.thisInventory.activeSelf);

        Host.Do("click -4 2");
        // Clicking a slot selects its item, and clicking a second slot still leaves wood as
        // firstSelectedItem.
        Assert.Equal("wood", inventory.firstSelectedItem.itemName);
        Host.Do("click -4 0");
        Assert.Equal("wood", inventory.firstSelectedItem.itemName);
    }

    [Fact]
    public void InventoryKeepsFifteenItemsAndSwapsWithAnotherList()
    {
        Game();
        InventoryScript inventory = Inventory;
        var first = new Item { itemName = "wood" };
        var second = new Item { itemName = "wood" };
        inventory.AddItem(first);
        inventory.AddItem(second);
        // Equal names come back in the order they were added.
        Assert.Same(first, inventory.GetItem("wood"));
        Assert.Same(second, inventory.GetItem("wood"));
        Assert.Null(inventory.GetItem("wood"));
        for (int i = 0; i < 20; i++)
        {
            inventory.AddItem(new Item { itemName = "rock" });
        }
        // Twenty adds but only 15 successful takes, because the inventory holds at most 15 items.
        Assert.Equal(15, Enumerable.Range(0, 20).Count(i => inventory.GetItem("rock") != null));

        inventory.AddItem(first);
        var other = new List<Item> { new Item { itemName = "Cloth", itemSprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2()) } };
        Item cloth = other[0];
        // Swapping for a name the other list lacks leaves that list unchanged.
        inventory.SwitchItems("wood", "String", other);
        Assert.Same(cloth, other[0]);
        inventory.SwitchItems("wood", "Cloth", other);
        Assert.Same(first, other[0]);
        Assert.Same(cloth, inventory.GetItem("Cloth"));

        inventory.ShowInventory(new List<Item> { cloth });
        Assert.True(inventory.otherInventory.activeSelf);
        Assert.Same(cloth.itemSprite, inventory.otherImages[0].sprite);

        var texture = new Texture2D(4, 4);
        texture.SetPixels(Enumerable.Range(0, 16).Select(i => new Color(i, 0, 0)).ToArray());
        Texture2D copy = inventory.FromSpriteToTexture2D(Sprite.Create(texture, new Rect(1, 2, 2, 2), new Vector2()));
        // The copy must equal the sprite's 2x2 rect starting at (1, 2), moved to the copy's
        // origin.
        Assert.Equal(texture.GetPixels(1, 2, 2, 2), copy.GetPixels(0, 0, 2, 2));
    }

    [Fact]
    public void NpcTradesWoodForACloth()
    {
        Game();
        Host.Do("move -1 0 18");
        Host.Do("click -4 -2");
        // Without wood, clicking the NPC spawns nothing.
        Assert.Null(GameObject.Find("New Game Object"));
        Host.Do("click -2 2");
        Host.Do("click -4 -2");
        // After the wood is picked up, the same click spawns a Cloth pickup and uses up the wood.
        Assert.Equal("Cloth", GameObject.Find("New Game Object").GetComponent<PickupAbleObject>().itemName);
        Assert.Null(Inventory.GetItem("wood"));
    }

    [Fact]
    public void BoatTakesOneNeededItemPerClickThenEndsTheGame()
    {
        Game();
        BoatScript boat = GameObject.Find("Boat").GetComponent<BoatScript>();
        Host.Do("move 1 -1 24");
        Host.Do("click 8 -4");
        // Clicking with an empty inventory adds nothing to the boat.
        Assert.Equal(0, boat.addedItems);
        // Cloth appears twice, so four clicks each add one item and show the matching fixed
        // sprite.
        foreach (string name in new[] { "String", "Cloth", "wood", "Cloth" })
        {
            Inventory.AddItem(new Item { itemName = name });
        }
        for (int i = 0; i < 4; i++)
        {
            Host.Do("click 8 -4");
            Assert.Equal(i + 1, boat.addedItems);
            Assert.True(boat.fixedSprites[i].activeSelf);
        }
        // A fifth click, with all four items added, returns to the menu.
        Host.Do("click 8 -4");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void PauseMenuShowsButtonsPausesRestartsAndExits()
    {
        Game();
        Transform play = Find("Play");
        float hidden = play.position.y;
        Host.Do("key Escape");
        // Escape moves the Play button 1000 units down into view, and a second Escape puts it
        // back.
        Assert.Equal(hidden - 1000, play.position.y, 2);
        Host.Do("key Escape");
        Assert.Equal(hidden, play.position.y, 2);

        Host.Do("move 1 0 6");
        Host.Do("hover Play");
        Assert.Equal(0f, Time.timeScale);
        Host.Do("leave Play");
        Assert.Equal(1f, Time.timeScale);
        Host.Do("press Play");
        Assert.Equal(1f, Time.timeScale);
        Host.Do("wait 1");
        // The player moved right before the press, so being back at x 0 shows that Play restarted
        // the scene.
        Assert.Equal(0f, Player.Instance.transform.position.x);

        Host.Do("hover Exit To Main Menu");
        Host.Do("click 0 0");
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void WeatherFetchFillsTheWordsOrLeavesThemUnset()
    {
        // Subtracting 273.15 from 283.15 kelvin gives 10 degrees Celsius.
        Assert.Equal(10f, new WeatherData().ConvertToCelsius(283.15f), 3);
        Game();
        WeatherData weather = GameObject.Find("Weather").GetComponent<WeatherData>();
        var offline = new GameObject("Offline", typeof(WeatherData)).GetComponent<WeatherData>();
        // A request to port 1 on localhost fails, so this instance's words must stay null while
        // the scene's instance fills in.
        offline.url = "http://localhost:1/weather";
        Host.Do("wait 2");
        Assert.Contains("Groningen", weather.jsonwords);
        Assert.Contains("temp", weather.jsonwords);
        Assert.Null(offline.jsonwords);
    }
}
