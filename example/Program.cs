// The example plays the Unity engine's part: it builds the objects each scene would hold (engine
// scenes are not written), runs frames and feeds the scripts typed input, one command a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Loads MainMenu, then runs each input line as one command until input ends or the quit flag
    /// is set. A command that throws prints "error: " and its message, and the loop goes on. Logs
    /// are flushed after every line, so output follows the command that caused it.
    /// </summary>
    public static void Main()
    {
        Register();
        SceneManager.LoadScene("MainMenu");
        Flush();
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            Flush();
        }
    }

    static void Flush()
    {
        Debug.logged.ForEach(Console.WriteLine);
        Debug.logged.Clear();
    }

    /// <summary>
    /// The first word picks the command. A blank line falls to the unknown-command error, and a
    /// missing argument throws, which Main reports. "click Player BtnMove 1" sends BtnMove to every
    /// script on Player with the string "1", which MonoBehaviour.Call converts to the parameter's
    /// type.
    /// </summary>
    public static void Run(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case "frames":
                // Each frame is 0.02 s before timeScale, so "frames 50" is one second of game
                // time.
                for (int i = int.Parse(w[1]); i > 0; i--)
                    Host.Step(0.02f);
                break;
            case "key":
                // Host.Step clears keys after every frame, so a key counts as pressed for the next
                // frame only.
                Input.keys.Add(Enum.Parse<KeyCode>(w[1]));
                break;
            case "axis":
                Input.axes[w[1]] = float.Parse(w[2], CultureInfo.InvariantCulture);
                break;
            case "click":
                Find(w[1]).SendMessage(w[2], w.ElementAtOrDefault(3));
                break;
            case "load":
                SceneManager.LoadScene(w[1]);
                break;
            case "touch":
            case "leave":
                Contact(Find(w[1]), Find(w[2]), w[0] == "touch");
                break;
            case "show":
                Show(Find(w[1]));
                break;
            default:
                throw new ArgumentException("unknown command: " + line);
        }
    }

    /// <summary>
    /// Unlike GameObject.Find, this also finds inactive objects and takes the first of several with
    /// one name; no match throws rather than giving null.
    /// </summary>
    public static GameObject Find(string name) =>
        Host.objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object named " + name);

    // As the physics engine does: a trigger message where either collider is a trigger, else a collision, to both.
    static void Contact(GameObject a, GameObject b, bool begin)
    {
        // Both objects need a Collider2D, since GetComponent gives null otherwise.
        Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
        bool trigger = ca.isTrigger || cb.isTrigger;
        string message = "On" + (trigger ? "Trigger" : "Collision") + (begin ? "Enter" : "Exit") + "2D";
        a.SendMessage(message, trigger ? (object)cb : new Collision2D { gameObject = b });
        b.SendMessage(message, trigger ? (object)ca : new Collision2D { gameObject = a });
    }

    // The inspector's view: the transform, then each public or [SerializeField] field.
    static void Show(GameObject g)
    {
        var t = g.transform;
        Console.WriteLine($"{g.name}: active {g.activeSelf}, position {t.position}, rotation {t.rotation}, scale {t.localScale}, parent {t.parent}");
        // DeclaredOnly keeps fields inherited from the engine's base classes, such as name and
        // gameObject, out of the listing.
        foreach (var c in g.components)
            foreach (var f in c.GetType().GetFields(Flags | BindingFlags.DeclaredOnly).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeFieldAttribute))))
            {
                var v = f.GetValue(c);
                Console.WriteLine($"  {c.GetType().Name}.{f.Name} = " + (v is IEnumerable e && !(v is string) ? "[" + string.Join(", ", e.Cast<object>()) + "]" : v ?? "null"));
            }
    }

    const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    public static FieldInfo Field(object target, string name) => target.GetType().GetField(name, Flags);

    // Sets inspector fields as a scene file does, private [SerializeField] ones too: name, value, name, value...
    static void Set(object target, params object[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2)
            Field(target, (string)pairs[i]).SetValue(target, pairs[i + 1]);
    }

    /// <summary>
    /// Parenting first makes x and y world coordinates, stored as an offset from the parent. GunTip
    /// at 0.6 under the player at the origin keeps offset 0.6, so flipping the player's
    /// localScale.x to -1 puts the tip at x = -0.6.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// AddComponent runs a script's Awake at once, so fields that the scene builders set afterwards
    /// are seen by Start, which runs in the first frame, but not by Awake.
    /// </summary>
    static T Add<T>(string name, float x = 0, float y = 0, GameObject parent = null) where T : Component, new() =>
        Make(name, x, y, parent).AddComponent<T>();

    static GameObject Trigger(GameObject g, string tag = "Untagged")
    {
        g.tag = tag;
        g.AddComponent<Collider2D>().isTrigger = true;
        return g;
    }

    // A prefab stays out of the scene until Instantiate copies it in.
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        var g = Trigger(new GameObject(name), tag);
        // The GameObject constructor lists every new object in Host.objects; taking the prefab out
        // keeps it out of frames, Find and scene loads.
        Host.objects.Remove(g);
        return g;
    }

    /// <summary>
    /// LoadScene looks names up here, so this must run first. LevelSelect builds nothing, so
    /// loading it only clears the objects that are not kept.
    /// </summary>
    public static void Register()
    {
        SceneManager.scenes["MainMenu"] = MainMenu;
        SceneManager.scenes["LevelSelect"] = () => { };
        SceneManager.scenes["Level1"] = Level1;
    }

    public static void MainMenu()
    {
        Add<GameManager>("GameManager");
        Add<AudioSource>("MenuMusic").gameObject.AddComponent<MenuMusic>();
        Add<myAdController>("AdController").pingce = false;
        var menu = Add<MainMenuButtons>("Canvas");
        menu.soundButton = Add<Image>("SoundButton", 0, 0, menu.gameObject);
        menu.soundOn = new Sprite { name = "SoundOn" };
        menu.soundOff = new Sprite { name = "SoundOff" };
        menu.soundBtn = menu.soundButton.gameObject;
        menu.noAdsBtn = Make("NoAdsButton", 0, 0, menu.gameObject);
    }

    public static void Level1()
    {
        foreach (var sound in new[] { "GameMusic", "FireSound", "HurtSound", "DieSound" })
            Add<AudioSource>(sound);
        // A 40 by 1 box centred at (0, -1) on layer 8, so its top edge lies at y = -0.5.
        var ground = Add<Collider2D>("Ground", 0, -1);
        ground.size = new Vector2(40, 1);
        ground.gameObject.layer = 8;

        var player = Add<Rigidbody2D>("Player").gameObject;
        player.tag = "Player";
        player.AddComponent<Animator>();
        player.AddComponent<Collider2D>();
        var my = player.AddComponent<MyPlayer>();
        my.bullet = Prefab("Bullet", "PlayerBullet");
        my.healthAmount = Add<Text>("HealthText");
        my.healthSlider = Add<Slider>("HealthSlider");
        my.damageScreen = Add<Image>("DamageScreen");
        my.deathMenu = Make("DeathMenu");
        my.deathMenu.SetActive(false);
        // whatIsGround 1 << 8 = 256 selects only the ground's layer. The ground points sit at y =
        // -0.5 on the ground's top edge, at box distance 0, within groundRadius 0.2.
        Set(my, "movementSpeed", 5f, "jumpForce", 10f, "fireRate", 0.2f, "fullHealth", 100f, "groundRadius", 0.2f,
            "whatIsGround", (LayerMask)(1 << 8), "gunTip", Make("GunTip", 0.6f, 0, player).transform,
            "groundPoints", new[] { -0.4f, 0, 0.4f }.Select(x => Make("GroundPoint", x, -0.5f, player).transform).ToArray());

        // PointA and PointB are 4 units apart on y = 1, and the platform starts on PointA.
        var route = Add<MovingPlatform>("PlatformRoute");
        route.platform = Make("Platform", 5, 1);
        route.platform.tag = "MovingPlatform";
        route.platform.AddComponent<Collider2D>();
        route.pointA = Make("PointA", 5, 1).transform;
        route.pointB = Make("PointB", 9, 1).transform;
        route.speed = 2;

        // The rotator is a child of Hazard at the same point, so removing Hazard removes it too.
        var rotator = Add<OuterRotator>("Rotator", -6, -1, Make("Hazard", -6, -1));
        Trigger(rotator.gameObject);
        rotator.rotSpeed = 90;
        rotator.damage = 20;
        rotator.damageRate = 1;
        rotator.pushBackForce = 5;
        rotator.bloodSpillFX = Prefab("BloodSpill");
        rotator.devilDieFX = Prefab("DevilDie");

        // Starts between the Edge triggers at x = 6 and x = 10.
        var enemy = Add<Enemy>("Enemy", 8, 0);
        Trigger(enemy.gameObject);
        enemy.projectile = Prefab("Knife");
        Set(enemy, "movementSpeed", 1f, "throwRange", 10f);
        Trigger(Make("EdgeLeft", 6, 0), "Edge");
        Trigger(Make("EdgeRight", 10, 0), "Edge");

        var pause = Add<PauseMenu>("PauseMenu");
        pause.pauseMenuScreen = Make("PauseScreen");
        pause.pauseMenuScreen.SetActive(false);
        Set(pause, "leftButton", Make("LeftButton"), "rightButton", Make("RightButton"), "pauseButton", Make("PauseButton"),
            "jumpButton", Make("JumpButton"), "fireButton", Make("FireButton"), "currentLevel", "Level1");
    }
}
