// The scene builders: the host's part that the engine's scene files would play. Each builds its
// scene's objects and wires the game's components as their fields and GetChild indices expect.
// Positions of nodes and zones are placeholders and art is blank.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// SceneManager.LoadScene and the command line both look scenes up by these names, so a scene
    /// missing here cannot be loaded.
    /// </summary>
    public static void Register()
    {
        EngineLoop.Builders["MenuScene"] = MenuScene;
        EngineLoop.Builders["DiceScene"] = DiceScene;
        EngineLoop.Builders["WormholeScene"] = WormholeScene;
        EngineLoop.Builders["InceptionScene"] = InceptionScene;
    }

    /// <summary>
    /// The object is parented before its position is set, so x, y and z are local to the parent;
    /// with no parent they are world coordinates.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject o = new GameObject(name);
        if (parent != null)
        {
            o.transform.SetParent(parent);
        }
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject MainCamera()
    {
        // Placed 30 up and 30 back and pitched 45 degrees down, the camera's forward axis passes
        // through the origin, where the arena's centre is made.
        GameObject cam = Make("Main Camera", null, 0f, 30f, -30f);
        cam.AddComponent<Camera>();
        cam.transform.eulerAngles = new Vector3(45f, 0f, 0f);
        return cam;
    }

    // A key-binding button: child 0 the highlight image, child 1 the label.
    static Text KeyButton(string name)
    {
        GameObject button = Make(name);
        // Highlight is made first so that it becomes child 0 and the label child 1.
        Make("Highlight", button.transform).AddComponent<Image>().color = new Color32(199, 212, 226, 255);
        return Label("Label", button.transform, "");
    }

    public static void MenuScene()
    {
        MainCamera();
        GameObject menu = Make("Menu");
        menu.AddComponent<MainMenu>();
        menu.AddComponent<SelecMenuController>();
        // The two buttons go to fields named after the binds PlayerController reads from
        // KeyBind.Keys, KnockbackKey and SprintKey.
        KeyBindController keys = Make("KeyBinding").AddComponent<KeyBindController>();
        keys.knockback = KeyButton("KnockbackKey");
        keys.sprint = KeyButton("SprintKey");
    }

    // What the three battle scenes share: the fail text, the player, AI1 to AI8 with their marks,
    // the dice markers over them, the dice sprites, the camera and the chaser with its attacks.
    class Arena
    {
        public GameObject cam;
        public GameObject text;
        public GameObject center;
        /// <summary>
        /// Index 0 is the player and 1 to 8 are AI1 to AI8; d follows the same indices, while sp
        /// holds the eight dice faces with no slot for the player.
        /// </summary>
        public GameObject[] chara = new GameObject[9];
        public GameObject[] d = new GameObject[9];
        public Sprite[] sp = new Sprite[8];
        public GameObject chaser;
    }

    static Arena Fighters(string failText)
    {
        Arena a = new Arena();
        a.cam = MainCamera();
        // The centre keeps the collider's default size, so it is a small box at the origin.
        a.center = Make("Center");
        a.center.AddComponent<BoxCollider>();
        // The fail label sits at the root and serves as the player's self text; each AI gets its
        // own fail mark instead.
        a.text = Label("Text", null, failText).gameObject;
        for (int i = 0; i < 8; i++)
        {
            // Sprites are named 1 to 8, so sp[0] is the face called 1.
            a.sp[i] = new Sprite { name = (i + 1).ToString() };
        }

        // Creation order fixes the child indices: Body is child 0 of every character, the AIs'
        // FailMark and Marker follow as 1 and 2, and the dice marker comes last, child 3 of an AI
        // but child 1 of the player.
        for (int i = 0; i < 9; i++)
        {
            GameObject chara = Make(i == 0 ? "Player" : "AI" + i);
            chara.AddComponent<Animator>();
            chara.AddComponent<CapsuleCollider>();
            Make("Body", chara.transform).AddComponent<SkinnedMeshRenderer>();
            if (i == 0)
            {
                PlayerController player = chara.AddComponent<PlayerController>();
                player.selfText = a.text;
                // The player turns with twice the smoothing time of the AIs, 0.1 seconds against
                // 0.05.
                player.turnSmoothTime = 0.1f;
            }
            else
            {
                // Child 1 is the fail mark, child 2 the marker that the visibility option hides.
                AIController ai = chara.AddComponent<AIController>();
                ai.center = a.center.transform;
                ai.selfText = Mark("FailMark", chara.transform, a.cam.transform, 2.5f);
                ai.turnSmoothTime = 0.05f;
                Mark("Marker", chara.transform, a.cam.transform, 2f);
            }
            a.chara[i] = chara;

            // Each dice marker floats 3 units over its character and is hidden until enabled.
            a.d[i] = Make("Dice" + i, chara.transform, 0f, 3f, 0f);
            SpriteRenderer dice = a.d[i].AddComponent<SpriteRenderer>();
            // AI i shows the face sp[i - 1], so AI3 shows the sprite named 3; the player's marker
            // has no sprite.
            dice.sprite = i > 0 ? a.sp[i - 1] : null;
            dice.enabled = false;
            a.d[i].AddComponent<DiceScript>().cam = a.cam.transform;
        }

        ChaserController chaser = Make("Chaser").AddComponent<ChaserController>();
        chaser.gameObject.AddComponent<MeshRenderer>();
        // The chaser starts inactive, and its two attacks are wired to it below.
        chaser.gameObject.SetActive(false);
        a.chaser = chaser.gameObject;

        GameObject odd = Zone("OddAttack");
        // A 12 by 12 square around the origin; Zone has already hidden it and given it a Mesh
        // child.
        odd.AddComponent<MeshCollider>().size = new Vector3(12f, 1f, 12f);
        odd.AddComponent<OddAttackController>().player = a.chara[0];
        chaser.oddAttack = odd;

        // Unlike the zones, the even attack carries its renderer on itself rather than on a Mesh
        // child, and its box is a bar 6 wide and 50 long.
        GameObject even = Make("EvenAttack");
        even.AddComponent<MeshRenderer>();
        even.AddComponent<BoxCollider>().size = new Vector3(6f, 1f, 50f);
        even.AddComponent<EvenAttackController>().player = a.chara[0];
        even.SetActive(false);
        chaser.evenAttack = even;
        return a;
    }

    static GameObject Mark(string name, Transform chara, Transform cam, float height)
    {
        // The marks hang over the character at the given height: the fail mark at 2.5, the marker
        // at 2.
        GameObject mark = Make(name, chara, 0f, height, 0f);
        mark.AddComponent<SpriteRenderer>();
        mark.AddComponent<MarkScript>().cam = cam;
        return mark;
    }

    // An attack zone, hidden until its attack: child 0 holds the mesh that fades.
    static GameObject Zone(string name, Transform parent = null, float x = 0f, float z = 0f)
    {
        // Only the zone is deactivated, not its Mesh child, so activating the zone shows the mesh
        // again.
        GameObject zone = Make(name, parent, x, 0f, z);
        Make("Mesh", zone.transform).AddComponent<MeshRenderer>();
        zone.SetActive(false);
        return zone;
    }

    // A group of AI nodes, each a small trigger, laid on a ring around the centre.
    static GameObject Nodes(string name, Transform parent, int count, float radius, float startAngle)
    {
        GameObject group = Make(name, parent);
        for (int i = 0; i < count; i++)
        {
            // Angles run from +z toward +x, since x takes the sine and z the cosine; four WayTo
            // nodes at radius 6 from 22.5 degrees land at 22.5, 112.5, 202.5 and 292.5 degrees,
            // the first near (2.30, 0, 5.54).
            float angle = (startAngle + 360f * i / count) * Mathf.Deg2Rad;
            // Each node is named after its group and index, such as WayTo0, and keeps a
            // default-size box.
            Make(name + i, group.transform, radius * Mathf.Sin(angle), 0f, radius * Mathf.Cos(angle)).AddComponent<BoxCollider>();
        }
        return group;
    }

    // Option buttons, such as DiceButton1 to DiceButton9, in the order of the controller's array.
    static GameObject[] Buttons(params (string name, int count)[] groups)
    {
        // Groups run in the order given and each counts from 1, so ("Dice", 9), ("Visibility", 2)
        // gives DiceButton1 to DiceButton9 at indices 0 to 8 and VisibilityButton1 and
        // VisibilityButton2 at 9 and 10.
        List<GameObject> buttons = new List<GameObject>();
        foreach ((string name, int count) in groups)
        {
            for (int i = 1; i <= count; i++)
            {
                GameObject button = Make(name + "Button" + i);
                button.AddComponent<Image>();
                buttons.Add(button);
            }
        }
        return buttons.ToArray();
    }

    public static void DiceScene()
    {
        Arena a = Fighters("Failed");
        BattleController battle = Make("BattleController").AddComponent<BattleController>();
        battle.chara = a.chara;
        battle.d = a.d;
        battle.sp = a.sp;
        battle.chaser = a.chaser;
        battle.text = a.text;

        // Blasters 0 to 7 stand round the arena, 8 in the centre.
        battle.blasters = Make("Blasters");
        for (int i = 0; i < 9; i++)
        {
            // Steps of 45 degrees put blasters 0 to 7 on a ring of radius 14, blaster 2 at about
            // (14, 0, 0); blaster 8's angle is 360 but its radius is 0, which puts it in the
            // centre.
            float angle = i * 45f * Mathf.Deg2Rad;
            float radius = i < 8 ? 14f : 0f;
            GameObject blaster = Zone("Blaster" + i, battle.blasters.transform, radius * Mathf.Sin(angle), radius * Mathf.Cos(angle));
            // Zone hides each blaster, so it is switched back on here and the blasters are shown
            // from the start.
            blaster.SetActive(true);
            // A capsule collider is used, but the loop reads its size as a 10 by 10 box like every
            // other collider.
            blaster.AddComponent<CapsuleCollider>().size = new Vector3(10f, 1f, 10f);
            DamageZoneController zone = blaster.AddComponent<DamageZoneController>();
            zone.player = a.chara[0];
            zone.text = a.text;
        }

        battle.AINodes = Make("AINodes");
        Nodes("WayTo", battle.AINodes.transform, 4, 6f, 22.5f);
        Nodes("Wait", battle.AINodes.transform, 8, 8f, 22.5f);
        Nodes("OnCenter", battle.AINodes.transform, 8, 2f, 0f);
        Nodes("Odd", battle.AINodes.transform, 8, 4f, -10f);
        Nodes("Even", battle.AINodes.transform, 8, 4f, 10f);

        battle.buttons = Buttons(("Dice", 9), ("Visibility", 2));
    }

    // Alexander with its two holy crosses, bars across the arena.
    static GameObject Alexander(Arena a)
    {
        // Alexander stands 20 units along +z from the centre.
        AlexanderController alexander = Make("Alexander", null, 0f, 0f, 20f).AddComponent<AlexanderController>();
        alexander.gameObject.AddComponent<MeshRenderer>();
        alexander.holyCross = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Cross 0 lies at (0, 0, -12) along x; cross 1 at (12, 0, 0) is turned 90 degrees, so
            // its 30 by 4 box runs along z instead, covering x from 10 to 14.
            GameObject cross = Make("HolyCross" + i, null, i == 0 ? 0f : 12f, 0f, i == 0 ? -12f : 0f);
            cross.transform.eulerAngles = new Vector3(0f, 90f * i, 0f);
            cross.AddComponent<MeshRenderer>();
            cross.AddComponent<BoxCollider>().size = new Vector3(30f, 1f, 4f);
            cross.AddComponent<HolyCrossController>().player = a.chara[0];
            cross.SetActive(false);
            alexander.holyCross[i] = cross;
        }
        return alexander.gameObject;
    }

    // Justice with the landing zone of its super jump, its ray and the camera it shakes.
    static GameObject Justice(Arena a)
    {
        JusticeController justice = Make("Justice").AddComponent<JusticeController>();
        justice.gameObject.AddComponent<MeshRenderer>();
        justice.cameraT = a.cam.transform;
        justice.shakeMagnitude = 0.1f;
        justice.shakeTime = 0.5f;

        justice.jumpAttack = Zone("JumpAttack");
        // The landing zone is 10 by 10 and the ray below a 6 by 80 bar, both hidden by Zone and
        // centred on the origin.
        justice.jumpAttack.AddComponent<MeshCollider>().size = new Vector3(10f, 1f, 10f);
        justice.jumpAttack.AddComponent<JumpAttackController>().player = a.chara[0];

        justice.rayAttack = Zone("RayAttack");
        justice.rayAttack.AddComponent<MeshCollider>().size = new Vector3(6f, 1f, 80f);
        justice.rayAttack.AddComponent<RayAttack>().player = a.chara[0];
        return justice.gameObject;
    }

    // A cast bar: the skill's name, its background and the gauge that grows.
    static GameObject CastBar(int index)
    {
        // Bars are stacked 100 units apart in y, cast 0 lowest; the name label, background and
        // gauge follow as children 0, 1 and 2.
        CastingController bar = Make("Cast" + index, null, 0f, 100f * index, 0f).AddComponent<CastingController>();
        bar.t = Label("Name", bar.transform, "");
        bar.background = Make("Background", bar.transform);
        bar.background.AddComponent<Image>();
        bar.gauge = Make("Gauge", bar.transform);
        bar.gauge.AddComponent<Image>();
        bar.gauge.AddComponent<RectTransform>();
        return bar.gameObject;
    }

    public static void WormholeScene()
    {
        Arena a = Fighters("Failed");
        WormholeController wormhole = Make("WormholeController").AddComponent<WormholeController>();
        wormhole.chara = a.chara;
        wormhole.d = a.d;
        wormhole.sp = a.sp;
        wormhole.chaser = a.chaser;
        wormhole.center = a.center;
        wormhole.text = a.text;
        // Text2 is a second label, reading Clear, kept apart from the shared fail label.
        wormhole.text2 = Label("Text2", null, "Clear").gameObject;
        wormhole.alexander = Alexander(a);
        wormhole.justice = Justice(a);

        wormhole.chakrams = new GameObject[2];
        wormhole.voids = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            ChakramController chakram = Make("Chakram" + i).AddComponent<ChakramController>();
            chakram.gameObject.AddComponent<MeshRenderer>();
            chakram.chakramAttack = Make("ChakramAttack" + i);
            chakram.chakramAttack.AddComponent<MeshRenderer>();
            // Each chakram's attack is a hidden 5 by 50 bar reporting to the player.
            chakram.chakramAttack.AddComponent<BoxCollider>().size = new Vector3(5f, 1f, 50f);
            chakram.chakramAttack.AddComponent<ChakramAttackController>().player = a.chara[0];
            chakram.chakramAttack.SetActive(false);
            wormhole.chakrams[i] = chakram.gameObject;

            // The void's box is scaled by its localScale: about 8.8 units across at full size.
            VoidController hole = Make("Void" + i).AddComponent<VoidController>();
            hole.gameObject.AddComponent<MeshRenderer>();
            hole.gameObject.AddComponent<MeshCollider>().size = new Vector3(40f, 1f, 40f);
            // As a child of the void, the explosion's 60 by 60 box is scaled by the void's scale
            // too.
            hole.explosion = Zone("Explosion" + i, hole.transform);
            hole.explosion.AddComponent<MeshCollider>().size = new Vector3(60f, 1f, 60f);
            hole.explosion.AddComponent<VoidExplosionAttack>().player = a.chara[0];
            wormhole.voids[i] = hole.gameObject;
        }

        // Void targets 0 and 1 stand in the voids of void case 1, 2 and 3 in those of case 2.
        wormhole.AINodes = Make("AINodes");
        Nodes("Init", wormhole.AINodes.transform, 8, 6f, 0f);
        // The four corners pair up as opposites: targets 0 and 1 sit at (12.45, 5.21) and (-12.45,
        // -5.21), targets 2 and 3 at (-12.45, 5.21) and (12.45, -5.21).
        float[] x = { 12.45f, -12.45f, -12.45f, 12.45f };
        float[] z = { 5.21f, -5.21f, 5.21f, -5.21f };
        // The three groups VoidTarget1 to VoidTarget3 share these four positions, with children
        // named such as VoidTarget2-3.
        for (int n = 1; n <= 3; n++)
        {
            GameObject targets = Make("VoidTarget" + n, wormhole.AINodes.transform);
            for (int i = 0; i < 4; i++)
            {
                Make("VoidTarget" + n + "-" + i, targets.transform, x[i], 0f, z[i]).AddComponent<BoxCollider>();
            }
        }
        Nodes("VoidWait", wormhole.AINodes.transform, 2, 8f, 0f);
        Nodes("WayTo", wormhole.AINodes.transform, 4, 10f, 45f);
        Nodes("AfterJump", wormhole.AINodes.transform, 2, 6f, 90f);
        Nodes("AfterAll", wormhole.AINodes.transform, 2, 4f, 0f);

        wormhole.casting = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            wormhole.casting[i] = CastBar(i);
        }
        // Seventeen buttons: dice at 0 to 8, boss at 9 to 11, void at 12 to 14 and visibility at
        // 15 and 16.
        wormhole.buttons = Buttons(("Dice", 9), ("Boss", 3), ("Void", 3), ("Visibility", 2));
    }

    public static void InceptionScene()
    {
        Arena a = Fighters("Failed");
        InceptionController inception = Make("InceptionController").AddComponent<InceptionController>();
        inception.chara = a.chara;
        inception.d = a.d;
        inception.sp = a.sp;
        inception.chaser = a.chaser;
        inception.center = a.center;
        inception.text = a.text;
        inception.alexander = Alexander(a);
        inception.justice = Justice(a);
        // These objects get no components or positions here, and the scene has no AI nodes and no
        // option buttons.
        inception.balls = new[] { Make("Ball0"), Make("Ball1") };
        inception.crystals = new[] { Make("Crystal0"), Make("Crystal1") };
        inception.heart = Make("Heart");
        inception.shanoa = Make("Shanoa");
        inception.AINodes = Make("AINodes");
        inception.buttons = new GameObject[0];

        // The tether joins the player and AI3.
        inception.line = Make("Tether");
        inception.line.AddComponent<LineRenderer>();
        LineScript tether = inception.line.AddComponent<LineScript>();
        // target2 is chara[3], which is AI3.
        tether.target1 = a.chara[0];
        tether.target2 = a.chara[3];
    }
}
