/*
 * Builds a small level in code for the loop to play. Load hands Build to PlayerLoop.Load, which
 * clears the old scene and runs Build while loading is set, so AddComponent defers Awake and every
 * field set here is in place before any Awake, OnEnable or Start; objects left inactive are not
 * awakened then. Box, Circle and Text make the repeated objects, and Set fills non-public fields
 * by reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using MainGame;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Workshop;

// The level that Unity's scene would hold, made in code: every script of src/Assets on an object, with the fields that the scene sets.
public static class Level
{
    /// <summary>
    /// Masks built from it are 1 &lt;&lt; 6 = 64, and the physics casts match a collider when its
    /// layer's bit is in the mask.
    /// </summary>
    public const int GroundLayer = 6;

    public static void Load()
    {
        PlayerLoop.Load(Build);
    }

    static void Build()
    {
        // Ground from x = -4 to 14, its top at y = 0, with a pit on each side.
        GameObject ground = Box("Ground", 5, -0.5f, 18, 1, false);
        ground.tag = "Ground";
        ground.layer = GroundLayer;
        GameObject spawnPoint = new GameObject("SpawnPoint");
        // At y = 0.25 a 0.5-high player box rests with its bottom on the ground's top at y = 0,
        // which matches the player's start below.
        spawnPoint.transform.position = new Vector3(0, 0.25f);
        Box("Checkpoint", -2, 0.5f, 0.3f, 1, true).tag = "Spawn";

        GameObject blackScreen = new GameObject("BlackScreen");
        // Inactive from the start, so Load does not wake it and GameObject.Find does not return it
        // until something activates it.
        blackScreen.SetActive(false);
        new GameObject("Curseur").AddComponent<RectTransform>().anchoredPosition = new Vector2(0, -200);
        GameObject[] slots = new GameObject[4];
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i] = new GameObject("Slot" + i);
            slots[i].AddComponent<RawImage>();
        }

        GameObject player = Box("Player", 0, 0.25f, 0.3f, 0.5f, false);
        player.tag = "Player";
        new GameObject("PlayerSprite").AddComponent<SpriteRenderer>();
        Rigidbody2D body = player.AddComponent<Rigidbody2D>();
        PlayerControlScript control = player.AddComponent<PlayerControlScript>();
        control.speed = 3;
        control.acceleration = 10;
        control.decceleration = 10;
        control.velocityPower = 1;
        control.fallThreshold = -0.1f;
        control.frictionAmount = 0.2f;
        control.groundLayerMask = 1 << GroundLayer;
        control.boxSize = new Vector2(0.28f, 0.1f);
        control.castDistance = 0.35f;
        control.gravityMultiplier = 1.5f;
        control.jumpForce = 5;
        control.jumpCutMultiplier = 0.5f;
        control.coyoteTime = 0.1f;
        control.dashTime = 12;
        control.dashForce = 8;
        control.coolDown = 0.5f;
        control.superDashMultiplier = 1.5f;
        PlayerAnimationManager animation = player.AddComponent<PlayerAnimationManager>();
        PlayerSpawnManager spawn = player.AddComponent<PlayerSpawnManager>();
        spawn.spawnPoint = spawnPoint.transform;
        spawn.actualSpawnPoint = spawnPoint.transform;
        animation.playerTransform = player.transform;
        animation.playerCS = control;
        animation.spawnManager = spawn;
        animation.blackScreen = blackScreen;
        // This is the collider that Box already put on the player.
        animation.boxCol = player.GetComponent<BoxCollider2D>();
        animation.animator = player.AddComponent<Animator>();
        animation.sprite = player.AddComponent<SpriteRenderer>();
        Inventory inventory = player.AddComponent<Inventory>();
        // Set is needed because these fields are not public; the array holds the four Slot objects
        // made above.
        Set(inventory, "imageItemUI", slots);
        Set(inventory, "itemList", new List<Item>());

        GameObject camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Animator>();
        camera.AddComponent<CameraFollow>().player = player.transform;

        GameManager gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        gameManager.scoreText = Text<TextMeshProUGUI>("ScoreText", "0");
        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        audio.musicSource_Orin_Theme = audio.gameObject.AddComponent<AudioSource>();
        audio.musicSource_Orin_Theme.clip = new AudioClip { name = "Orin Theme" };
        audio.sfxSource = audio.gameObject.AddComponent<AudioSource>();
        audio.death = new AudioClip { name = "death" };
        audio.death_meow = new AudioClip { name = "death_meow" };

        Box("Coin1", 1, 0.25f, 0.2f, 0.2f, true).AddComponent<CoinScript>();
        Box("Coin2", 1.6f, 0.25f, 0.2f, 0.2f, true).AddComponent<CoinScript>();
        Box("Goal", 12, 0.5f, 0.5f, 1, true).AddComponent<Goal_Script>().victoryTxt = Text<TextMeshProUGUI>("VictoryText", "Victoire !");

        // The NPC, its talk zone from x = 4.5 to 7.5 and the zone from 6.6 to 7.4 where it takes circles.
        Pnj pnj = new GameObject("Pnj").AddComponent<Pnj>();
        pnj.transform.position = new Vector3(7, 0.25f);
        pnj.dialogueText = Text<TextMeshPro>("DialogueText", "...");
        pnj.textUI = new GameObject("TalkHint");
        pnj.timePerText = 0.5f;
        pnj.speedText = 0.05f;
        pnj.readingTime = 1;
        pnj.trigger = Box("TalkZone", 6, 0.5f, 3, 1, true).AddComponent<Trigger>();
        pnj.trigger.pnj = pnj;
        Box("CollectZone", 7, 0.5f, 0.8f, 1, true).AddComponent<CollectItem>().pnj = pnj;
        // Both circles lie between the spawn and the talk zone, at x = 2.4 and 3, left of the
        // zone's start at 4.5.
        pnj.allItems = new[] { Circle("Rouge", 2.4f), Circle("Bleu", 3) };

        GameObject goomba = new GameObject("Goomba");
        // At x = -4.5 the goomba starts past the ground's left end at -4.
        goomba.transform.position = new Vector3(-4.5f, -0.1f);
        // The cast to LayerMask happens before boxing because FieldInfo.SetValue applies no
        // user-defined conversion, so a boxed int would not fit a LayerMask field.
        Set(goomba.AddComponent<GoomBaBehavior>(), "groundLayerMask", (LayerMask)(1 << GroundLayer));
        Bloc_Reference bloc = new GameObject("BlocReference").AddComponent<Bloc_Reference>();
        bloc.ref_1 = new GameObject("Ref1").transform;
        bloc.ref_2 = new GameObject("Ref2").transform;
        bloc.ref_2.position = new Vector3(0.8f, 0.32f);
        DrawGizmos rooms = new GameObject("Rooms").AddComponent<DrawGizmos>();
        rooms.roomX = 3.2f;
        rooms.roomY = 1.8f;
        rooms.roomNumer = 3;
    }

    /// <summary>
    /// Centres a collider of the given size on (x, y): Coin1 at 1, 0.25 with size 0.2 spans x from
    /// 0.9 to 1.1 and y from 0.15 to 0.35. A trigger box stops no body and yields only trigger
    /// messages.
    /// </summary>
    static GameObject Box(string name, float x, float y, float width, float height, bool trigger)
    {
        GameObject box = new GameObject(name);
        box.transform.position = new Vector3(x, y);
        BoxCollider2D collider = box.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = trigger;
        return box;
    }

    // A circle that the player picks up, with an icon of its own; a body carries it into the NPC's zone.
    static GameObject Circle(string name, float x)
    {
        GameObject circle = Box(name, x, 0.25f, 0.2f, 0.2f, true);
        // Gravity scale 0 keeps the circle from falling, and as a trigger it is never stopped by
        // the ground either.
        circle.AddComponent<Rigidbody2D>().gravityScale = 0;
        circle.AddComponent<ItemData>();
        Set(circle.AddComponent<Item>(), "icone", new Sprite { name = name, texture = new Texture2D { name = name } });
        return circle;
    }

    /// <summary>
    /// The new() constraint is there because AddComponent&lt;T&gt; demands it.
    /// </summary>
    static T Text<T>(string name, string text) where T : TMP_Text, new()
    {
        T component = new GameObject(name).AddComponent<T>();
        component.text = text;
        return component;
    }

    // Sets a [SerializeField] field, as Unity's loader does.
    static void Set(object component, string field, object value)
    {
        // Only non-public instance fields are searched, and private ones only on the runtime type
        // itself; a public, base-class private or misspelled name makes GetField return null, so
        // the call throws NullReferenceException.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }
}
