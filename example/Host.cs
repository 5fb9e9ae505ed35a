// The example host: plays the Unity player's part on the engine stand-in. It builds the Menu and
// game scenes in code when they load, then runs frames on commands typed one a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Runs before Main's first statement, so Build is already listening when the Menu load
    /// completes at the end of the first frame.
    /// </summary>
    static Host() => SceneManager.sceneLoaded += Build;

    public static void Main()
    {
        // The frame run by Load carries out the load, so Build fills the Menu before any command
        // is read.
        Load("Menu");
        string line;
        // ReadLine gives null at end of input, which ends the loop; each command's answer is
        // written before the next line is read.
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Do(line));
        }
    }

    /// <summary>Asks for the scene and runs the frame at whose end it is built.</summary>
    public static void Load(string scene)
    {
        // LoadScene only records the request. SceneManager.EndFrame performs it at the end of the
        // next frame: it removes every object and then raises sceneLoaded.
        SceneManager.LoadScene(scene);
        // Without this frame the scene stays unloaded, and its objects unbuilt, until a later
        // command runs a frame.
        Engine.Frame();
    }

    /// <summary>Runs one typed command and answers with the status line, or says what is wrong.</summary>
    public static string Do(string line)
    {
        // Empty entries are dropped, so extra spaces don't matter; a blank line leaves command
        // empty, and it falls to the default case.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault() ?? "";
        string rest = string.Join(" ", words.Skip(1));
        // The count of numbers that must follow the command: move takes horizontal axis, vertical
        // axis and frame count; click takes a world x and y; wait takes a frame count; other
        // commands read none.
        int needed = command == "move" ? 3 : command == "click" ? 2 : command == "wait" ? 1 : 0;
        float[] n = new float[needed];
        for (int i = 0; i < needed; i++)
        {
            // Numbers are read with the invariant culture, so the decimal mark is a dot. A missing
            // or unreadable number stops the command before any frame runs: "move 1 0" answers
            // "move needs 3 numbers", and "wait" answers "wait needs 1 number".
            if (i + 1 >= words.Length || !float.TryParse(words[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i]))
            {
                return $"{command} needs {needed} number{(needed > 1 ? "s" : "")}";
            }
        }
        string shown = "";
        switch (command)
        {
            case "move":
                // The axes hold for every frame of the move and are cleared after it, so later
                // frames read 0 from GetAxisRaw. "move 1 0 30" holds Horizontal at 1 for 30
                // frames.
                Input.axes["Horizontal"] = n[0];
                Input.axes["Vertical"] = n[1];
                // The cast drops any fraction, and a count of zero or less runs no frame.
                Frames((int)n[2]);
                Input.axes.Clear();
                break;
            case "click":
                // Click takes world coordinates and turns them into screen pixels, so the frame's
                // ScreenToWorldPoint gets the same point back. With the camera at (0, 0, -10),
                // "click 1 2" gives the screen point (460, 420). With no main camera, the numbers
                // are used as pixels.
                Camera camera = Camera.main;
                Vector3 point = new Vector3(n[0], n[1]);
                Input.mousePosition = camera ? camera.WorldToScreenPoint(point) : point;
                Input.PressMouseButton();
                Frames(1);
                break;
            case "key":
                // Enum.TryParse is case-sensitive in this form, so the name must be written as the
                // KeyCode member is, for example Escape.
                if (!Enum.TryParse(rest, out KeyCode key))
                {
                    return $"unknown key: {rest}";
                }
                Input.PressKey(key);
                Frames(1);
                break;
            case "hover":
            case "leave":
            case "press":
                // Find skips inactive objects, so a hidden button or panel can't be hovered, left
                // or pressed.
                GameObject target = GameObject.Find(rest);
                if (!target)
                {
                    return $"no active object named {rest}";
                }
                // The message goes straight to the target's behaviours, before any frame runs:
                // hover and press send enter, and leave sends exit.
                target.SendMessage(command == "leave" ? "OnPointerExit" : "OnPointerEnter", new PointerEventData());
                if (command == "press")
                {
                    // The button counts as down during the next frame, at whatever mouse position
                    // is already set; the click message is delivered before that frame.
                    Input.PressMouseButton();
                    target.SendMessage("OnPointerClick", new PointerEventData());
                }
                Frames(1);
                break;
            case "wait":
                Frames((int)n[0]);
                break;
            case "look":
                // Each of Render's lines ends with a line break, so the status line follows the
                // listing on its own line.
                shown = Engine.Render();
                break;
            default:
                return $"unknown command: {line}";
        }
        // Gives "none" when the instance converts to false, as it does with no live player.
        // Positions print with two decimals, from the stub Vector3's ToString.
        string player = Player.Instance ? Player.Instance.transform.position.ToString() : "none";
        return shown + $"scene {SceneManager.GetActiveScene().name}, player {player}, timeScale {Time.timeScale.ToString(CultureInfo.InvariantCulture)}";
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Only these two scene names get objects; any other scene loads empty.
    /// </summary>
    public static void Build(Scene scene)
    {
        if (scene.name == "Menu")
        {
            BuildMenu();
        }
        else if (scene.name == "Controller_Development")
        {
            BuildGame();
        }
    }

    static void BuildMenu()
    {
        // Camera.main looks for the MainCamera tag, and both the click command and the frame's
        // mouse test go through Camera.main.
        Make("Main Camera", 0, 0, null, null, typeof(Camera)).tag = "MainCamera";
        Make("Start Game", 0, 1, null, Art("start button", 50), typeof(Button), typeof(SceneSwitcher));
        GameObject loader = Make("Load Game", 0, -1, null, Art("load button", 50), typeof(Button), typeof(SceneLoader));
        // For the game to be built after this load, the name must match the one tested in Build.
        loader.GetComponent<SceneLoader>().sceneName = "Controller_Development";
    }

    static void BuildGame()
    {
        GameObject camera = Make("Main Camera", 0, 0, null, null, typeof(Camera), typeof(CameraMover));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);

        GameObject player = Make("Player", 0, 0, null, Art("player", 25), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AudioSource), typeof(Animator), typeof(Player));
        player.GetComponent<BoxCollider2D>().size = new Vector2(0.9f, 0.9f);
        Player script = player.GetComponent<Player>();
        // Prefabs are inactive objects; Instantiate's clones are active.
        script.wood = Pickup("wood", 0, 0, player);
        script.wood.SetActive(false);
        GameObject particles = Make("Collision Particles", 0, 0, null, null, typeof(ParticleSystem));
        particles.SetActive(false);
        // Set finds private fields by name. If Player has no such field, GetField gives null and
        // the call throws.
        Set(script, "collisionParticles", particles.GetComponent<ParticleSystem>());
        Set(script, "collisionAudio", new[] { new AudioClip { name = "bump" }, new AudioClip { name = "thud" } });

        foreach (Vector2 at in new[] { new Vector2(4, 0), new Vector2(-6, 4) })
        {
            GameObject tree = Make("Tree", at.x, at.y, null, null, typeof(BoxCollider2D), typeof(AdaptiveSprite));
            // The curve rises from 1 to 1.2 at its midpoint and falls back to 1. The stub
            // interpolates linearly, so Evaluate(0.25) gives 1.1.
            tree.GetComponent<AdaptiveSprite>().bounceCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1.2f), new Keyframe(1, 1));
            Make("Tree Sprite", 0, 0, tree.transform, Art("tree", 50));
        }

        // The inventory hangs under the camera, so that its slots stay in view.
        GameObject inventory = Make("Inventory", 0, 0, camera.transform, null, typeof(Canvas), typeof(InventoryScript));
        inventory.tag = "InvCon";
        InventoryScript items = inventory.GetComponent<InventoryScript>();
        items.inventoryCanvas = inventory.GetComponent<Canvas>();
        // Both panels sit at the inventory's position; the other one starts hidden, and this hides
        // its slots too.
        items.thisInventory = Make("Inventory Panel", 0, 0, inventory.transform, null);
        items.otherInventory = Make("Other Inventory", 0, 0, inventory.transform, null);
        items.otherInventory.SetActive(false);
        items.inventorySlots = Slots(items.thisInventory);
        items.otherSlots = Slots(items.otherInventory);
        // The image arrays follow slot order, so inventoryImages[i] is the renderer of slot i.
        items.inventoryImages = items.inventorySlots.Select(s => s.GetComponent<SpriteRenderer>()).ToArray();
        items.otherImages = items.otherSlots.Select(s => s.GetComponent<SpriteRenderer>()).ToArray();

        NPCScript npc = Make("NPC", -4, -2, null, Art("npc", 50), typeof(NPCScript)).GetComponent<NPCScript>();
        npc.parent = npc.gameObject;
        npc.playerInv = items;
        npc.player = player;
        npc.itemsItWants = "wood";
        npc.itemName = "Cloth";
        npc.itemSprite = Art("cloth", 50);

        // These names match the NPC's wanted and given items, "wood" and "Cloth"; the strings are
        // compared case and all.
        Pickup("wood", 2, -2, player);
        Pickup("wood", -2, 2, player);
        Pickup("Cloth", 0, -3, player);
        Pickup("String", -2, -6, player);

        BoatScript boat = Make("Boat", 8, -4, null, Art("boat", 150), typeof(BoatScript)).GetComponent<BoatScript>();
        boat.playerInv = items;
        boat.player = player;
        boat.parent = boat.gameObject;
        // Four parts, in the order wood, cloth, cloth, string. They sit one unit apart, from x =
        // -1.5 to 1.5 relative to the boat, and are named Boat Part 1 to 4. All start hidden.
        boat.fixedSprites = new[] { "wood", "cloth", "cloth", "string" }.Select((part, i) => Make("Boat Part " + (i + 1), i - 1.5f, 0, boat.transform, Art("fixed " + part, 50))).ToArray();
        foreach (GameObject part in boat.fixedSprites)
        {
            part.SetActive(false);
        }

        GameObject sign = Make("Sign", 0, 4, null, Art("sign", 50), typeof(TextMeshPro), typeof(AdaptiveText));
        Set(sign.GetComponent<AdaptiveText>(), "text", "Bring wood, cloth and string to the boat");

        Make("Cloud", -5, 6, null, Art("cloud", 50), typeof(Cloud));
        Make("Cloud", 5, 7, null, Art("cloud", 50), typeof(Cloud));

        string[] names = { "Settings", "Pause", "Music Off", "Music On", "Play", "Exit To Main Menu" };
        // x = 2i - 5 puts the six buttons at -5, -3, -1, 1, 3 and 5, at y = 3, under the camera so
        // they move with it. The indexes below depend on this order: 4 is Play and 5 is Exit To
        // Main Menu.
        GameObject[] buttons = names.Select((name, i) => Make(name, 2 * i - 5, 3, camera.transform, Art(name.ToLower() + " button", 50), typeof(Button))).ToArray();
        buttons[4].AddComponent<GoToPauseMenu>();
        buttons[5].AddComponent<ReturnToMain>();

        // The weather service's stand-in: its reply, in a file beside the program.
        Make("Weather", 0, 0, null, null, typeof(WeatherData)).GetComponent<WeatherData>().url = "file://" + Path.Combine(AppContext.BaseDirectory, "weather.json");
    }

    static GameObject Make(string name, float x, float y, Transform parent, Sprite art, params Type[] components)
    {
        var thing = new GameObject(name, components);
        // The parent is set first so that x and y below are taken relative to it; a null parent
        // makes them world coordinates.
        thing.transform.parent = parent;
        thing.transform.localPosition = new Vector3(x, y);
        // Only objects given art get a SpriteRenderer, so only they show a sprite in Render's
        // listing.
        if (art != null)
        {
            thing.AddComponent<SpriteRenderer>().sprite = art;
        }
        return thing;
    }

    static GameObject Pickup(string itemName, float x, float y, GameObject player)
    {
        // The art is named after the lower-cased item name, so "Cloth" shows the sprite cloth.
        PickupAbleObject pickup = Make(itemName, x, y, null, Art(itemName.ToLower(), 50), typeof(PickupAbleObject)).GetComponent<PickupAbleObject>();
        pickup.parent = pickup.gameObject;
        pickup.player = player;
        pickup.itemName = itemName;
        return pickup.gameObject;
    }

    static GameObject[] Slots(GameObject panel)
    {
        // Fifteen slots in five columns and three rows. x = 2(i % 5) - 4 runs from -4 to 4, and y
        // = 2 - 2(i / 5) gives 2, 0 or -2, so slot 7 sits at (0, 0). Listing RectTransform makes
        // the constructor give each slot a RectTransform.
        return Enumerable.Range(0, 15).Select(i => Make(panel.name + " Slot " + i, 2 * (i % 5) - 4, 2 - 2 * (i / 5), panel.transform, null, typeof(RectTransform), typeof(SpriteRenderer))).ToArray();
    }

    /// <summary>Blank placeholder art: a blank texture whose sprite is named after what it shows.</summary>
    static Sprite Art(string name, int width)
    {
        // The sprite covers the whole square texture, with its pivot at the centre; width sets
        // both sides in pixels.
        Sprite sprite = Sprite.Create(new Texture2D(width, width), new Rect(0, 0, width, width), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    /// <summary>Fills a private serialized field, as Unity's inspector does.</summary>
    static void Set(object target, string field, object value)
    {
        // With these flags GetField finds the non-public instance fields of the target's type, but
        // not private fields declared in base classes.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
