/*
 * Builds the host's two levels in code instead of scenes. Register stores the builders in
 * Engine.levels, where Engine.Load later runs one, and turns the two ice chunk placeholders into
 * assets. The builders create every object through layered helpers: Make makes a named object at a
 * local position under an optional parent, Box adds a sized collider, Piece adds a held rigidbody,
 * and Sprite adds a coloured renderer. Game then fills the scripts' public fields with the objects
 * they act on, and links paired scripts, such as the two caves and the two cliff triggers, each to
 * the other.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: the two levels, built as their scenes would hold them, and the level tools' assets.
/// The Game level runs along x, ground top at y = 0: the exit at -6, an avalanche at -3, Bjorn at 0, Olaf at 2,
/// a pine tree at 6, caves at 9 and 12, a rock at 15, a ledge with a rope at 18.5-20.5, a cliff's foot at 23
/// below a ledge at 24-26, and thin ice over a pit at 28-31.
/// </summary>
public static class Levels {
    public static void Register() {
        // Only the builder delegates are stored here; nothing is built until Engine.Load calls one
        // by its key.
        Engine.levels["Main Menu"] = MainMenu;
        Engine.levels["Game"] = Game;
        foreach (var name in new[] { "Full Ice Chunk", "Half Ice Chunk" }) {
            // Blank placeholders: an object with one child.
            var chunk = Make(name, Vector3.zero);
            Make("Model", Vector3.zero, chunk.transform);
            // The child must already exist, because AddAsset walks the children at this moment to
            // take them out of the level's component list; a child added later would stay in the
            // level.
            Engine.AddAsset(name, chunk);
        }
    }

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

    static void MainMenu() {
        var menu = Make("Main Menu", Vector3.zero).AddComponent<MainMenu>();
        menu.Logo = Sprite("Logo", new Vector3(0, 2, 0), new Color(1, 1, 1, 1));
        menu.blackground = Sprite("Background", Vector3.zero, new Color(0, 0, 0, 1));
        menu.text = Make("Press Space", new Vector3(0, -2, 0)).AddComponent<TextMesh>();
        menu.text.color = new Color(1, 1, 1, 1);
    }

    static void Game() {
        // Centre x 9 and width 38 span x -10 to 28 with the top at y 0; Far Ground spans 31 to 40,
        // leaving the gap from 28 to 31 whose floor top is at y -4.
        Box("Ground", new Vector3(9, -2, 0), new Vector3(38, 4, 1));
        Box("Far Ground", new Vector3(35.5f, -2, 0), new Vector3(9, 4, 1));
        Box("Pit Floor", new Vector3(29.5f, -4.5f, 0), new Vector3(3, 1, 1));

        // The arguments are x, width and height, then the keys. Bjorn stands at x 0 with his
        // centre at y 0.6, half his height of 1.2.
        var bjorn = Player<PlayerBjorn>("Bjorn", 0, 1, 1.2f, KeyCode.J, KeyCode.L, KeyCode.I, KeyCode.K, KeyCode.O);
        var olaf = Player<PlayerOlaf>("Olaf", 2, 0.6f, 0.8f, KeyCode.A, KeyCode.D, KeyCode.W, KeyCode.S, KeyCode.E);
        Box("Exit", new Vector3(-6, 1, 0), new Vector3(1, 2, 1), true).AddComponent<WinCondition>();

        // The solid collider first, which PineTree disables until the tree is crushed.
        var tree = Box("Pine Tree", new Vector3(6, 1, 0), new Vector3(0.5f, 2, 0.5f));
        // The wider trigger is added after the solid box collider, so GetComponent<Collider> on
        // the tree returns the solid one.
        Collider(tree, new Vector3(1, 2, 1), true);
        tree.AddComponent<Rigidbody>();
        tree.AddComponent<PineTree>();

        var caveA = Cave("Cave A", 9);
        var caveB = Cave("Cave B", 12);
        // Each cave holds the other, so either one can lead to its partner.
        caveA.otherCave = caveB;
        caveB.otherCave = caveA;

        var rock = Box("Rock", new Vector3(15, 0.5f, 0), new Vector3(1, 1, 1));
        rock.AddComponent<Rigidbody>().mass = 100;
        rock.AddComponent<Rock>();

        // Centre 19.5 and width 2 span x 18.5 to 20.5; the top is at y 1.5.
        Box("Rope Ledge", new Vector3(19.5f, 0.75f, 0), new Vector3(2, 1.5f, 1));
        var rope = Make("Rope", new Vector3(19, 2.1f, 0)).AddComponent<Rope>();
        // Offset from the rope at (19, 2.1), the trigger's centre is at (18, 0.9), so it covers x
        // 17.5 to 18.5 and y -0.1 to 1.9, just left of the ledge at ground level.
        Collider(rope.gameObject, new Vector3(1, 2, 1), true).center = new Vector3(-1, -1.2f, 0);
        rope.rope = Make("Rope Line", new Vector3(-1, 0, 0), rope.transform).transform;
        // A y scale of 0 gives the line no length at the start.
        rope.rope.localScale = new Vector3(1, 0, 1);

        var foot = Box("Cliff Foot", new Vector3(23, 0.5f, 0), new Vector3(1, 1, 1), true).AddComponent<Cliff>();
        Box("Cliff Ledge", new Vector3(25, 1, 0), new Vector3(2, 2, 1));
        // The ledge top is at y 2, so this trigger, spanning y 2.0 to 2.8, sits on the ledge above
        // the foot trigger.
        var top = Box("Cliff Top", new Vector3(25, 2.4f, 0), new Vector3(1, 0.8f, 1), true).AddComponent<Cliff>();
        foot.otherCliff = top;
        top.otherCliff = foot;

        var ice = Box("Thin Ice", new Vector3(29.5f, 0, 0), new Vector3(3, 0.6f, 1), true);
        // With height 0.6 and the centre raised 0.3, the trigger spans y 0 to 0.6, just above the
        // ground line over the gap.
        ice.GetComponent<Collider>().center = new Vector3(0, 0.3f, 0);
        var thinIce = ice.AddComponent<ThinIce>();
        // Local x -1, 0 and 1 under the ice place the pieces at x 28.5, 29.5 and 30.5, each 1 wide
        // with its top at y 0, filling the gap; gravity is off for them.
        thinIce.thinIcePieces = Enumerable.Range(0, 3).Select(i => Piece("Ice " + (i + 1), new Vector3(i - 1, -0.25f, 0), new Vector3(1, 0.5f, 1), ice.transform, false)).ToArray();
        thinIce.snowSfx = Make("Snow", new Vector3(0, 0.5f, 0), ice.transform).AddComponent<ParticleSystem>();
        thinIce.snowSfx.gameObject.SetActive(false);
        // Spans y -4 to -3, just above the pit floor's top at -4.
        Box("Pit", new Vector3(29.5f, -3.5f, 0), new Vector3(3, 1, 1), true).AddComponent<DefeatCondition>();

        var avalanche = Box("Avalanche", new Vector3(-3, 1, 0), new Vector3(1, 2, 1), true);
        avalanche.AddComponent<AudioSource>().clip = Clip("avalanche");
        avalanche.AddComponent<Avalanche>().snowChunks = Enumerable.Range(0, 4)
            .Select(i => Piece("Snow Chunk " + (i + 1), new Vector3(-4.5f + i, 6, 0), new Vector3(0.8f, 0.8f, 0.8f), null, true).transform).ToArray();

        var ui = Make("Game UI", new Vector3(0, 3, 0)).AddComponent<GameUI>();
        ui.victorySprite = Sprite("Victory", Vector3.zero, new Color(1, 1, 1, 1), ui.transform);
        ui.defeatSprite = Sprite("Defeat", Vector3.zero, new Color(1, 0, 0, 1), ui.transform);
        ui.pausePanel = Sprite("Pause Panel", Vector3.zero, new Color(0, 0, 0, 0.5f), ui.transform).transform;
        foreach (var banner in new[] { ui.victorySprite.gameObject, ui.defeatSprite.gameObject, ui.pausePanel.gameObject }) {
            banner.transform.localScale = new Vector3(4, 2, 1);
            banner.SetActive(false);
        }

        // x 1 lies halfway between Bjorn at 0 and Olaf at 2.
        var camera = Make("Camera", new Vector3(1, 0.5f, 0)).AddComponent<CameraFollow>();
        camera.targetA = olaf.transform;
        camera.targetB = bjorn.transform;

        var sound = Make("Sound Manager", Vector3.zero);
        sound.AddComponent<AudioSource>();
        sound.AddComponent<AudioSource>();
        var manager = sound.AddComponent<SoundManagerScript>();
        manager.wind = Clip("wind");
        manager.eagle = Clip("eagle");
    }

    // A player of width w and height h standing on the ground, with his keys: left, right, up, down, action.
    static T Player<T>(string name, float x, float w, float h, params KeyCode[] keys) where T : PlayerController, new() {
        // Raised by half the height so the feet rest at y 0; the depth reuses the width.
        var go = Box(name, new Vector3(x, h / 2, 0), new Vector3(w, h, w));
        var player = go.AddComponent<T>();
        // Box added the solid collider first, so this lookup returns it and not the interaction
        // trigger added below.
        player.physicsCollider = go.GetComponent<Collider>();
        player.interactionCollider = Collider(go, new Vector3(w, h, w), true);
        player.model = Make(name + " Model", Vector3.zero, go.transform).transform;
        player.anim = go.AddComponent<Animation>();
        player.rigidbody = go.AddComponent<Rigidbody>();
        player.movementSpeed = 30;
        player.jumpSpeed = 420;
        player.footstepsClip = Clip("footsteps");
        player.equipmentClip = Clip("equipment");
        go.AddComponent<AudioSource>();
        go.AddComponent<AudioSource>();
        player.controls = keys;
        return player;
    }

    static Cave Cave(string name, float x) {
        // y 0.7 with height 1.4 spans y 0 to 1.4, standing on the ground.
        var cave = Box(name, new Vector3(x, 0.7f, 0), new Vector3(1, 1.4f, 1), true);
        cave.AddComponent<AudioSource>().clip = Clip("cave");
        return cave.AddComponent<Cave>();
    }

    // A solid box held still until its script lets it fall.
    static Rigidbody Piece(string name, Vector3 position, Vector3 size, Transform parent, bool gravity) {
        var body = Box(name, position, size, false, parent).AddComponent<Rigidbody>();
        // Held kinematic, the gravity flag has no effect until a script clears isKinematic.
        body.isKinematic = true;
        body.useGravity = gravity;
        return body;
    }

    static SpriteRenderer Sprite(string name, Vector3 position, Color color, Transform parent = null) {
        var sprite = Make(name, position, parent).AddComponent<SpriteRenderer>();
        sprite.color = color;
        return sprite;
    }

    static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger = false, Transform parent = null) {
        var go = Make(name, position, parent);
        Collider(go, size, trigger);
        return go;
    }

    static Collider Collider(GameObject go, Vector3 size, bool trigger) {
        var collider = go.AddComponent<Collider>();
        collider.size = size;
        collider.isTrigger = trigger;
        return collider;
    }

    static GameObject Make(string name, Vector3 localPosition, Transform parent = null) {
        var go = new GameObject { name = name };
        // localPosition is relative to this parent; for example, Rope Line at (-1, 0, 0) under the
        // rope at (19, 2.1) sits at (18, 2.1).
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>
    /// Each call makes a new clip holding only a name, which AudioSource prints when it plays.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };
}
