// The start: does the engine's part. It builds the level, runs frames at 60 a second, takes typed
// commands and prints the screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the level in code: each object gets its components and field values first, and only the
/// roots listed at the end are put into play, so every Awake sees the finished setup.
/// </summary>
public static class Level
{
    public static void Build()
    {
        var managers = new GameObject("Managers");
        managers.AddComponent<InputManager>();
        managers.AddComponent<LevelManager>();
        var ui = managers.AddComponent<UIManager>();
        ui.healthText = Make("HealthText", Vector3.zero, managers).AddComponent<Text>();
        ui.ammoText = Make("AmmoText", Vector3.zero, managers).AddComponent<Text>();
        managers.AddComponent<AudioManager>().sounds = new[] {
            Make("Fire", Vector3.zero, managers).AddComponent<AudioSource>(),
            Make("Reload", Vector3.zero, managers).AddComponent<AudioSource>() };
        managers.AddComponent<FPS>();

        // The ground's 1-unit-thick box is centred at y -0.5, so its top face is at y 0. Its layer
        // 8 is the bit that groundMask and hitMask below both set.
        var ground = Make("Ground", new Vector3(0, -0.5f, 0), layer: 8);
        ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);

        var player = Make("Player", new Vector3(0, 1, 0), tag: "Player");
        player.AddComponent<CharacterController>();
        var movement = player.AddComponent<PlayerMovement>();
        // The checker sits 1 unit below the player's centre at y 1, so it ends at y 0, level with
        // the ground's top.
        movement.groundChecker = Make("GroundChecker", new Vector3(0, -1, 0), player).transform;
        movement.groundMask = 1 << 8;
        player.AddComponent<Player>().maxHealth = 100;
        player.AddComponent<CheckPlayer>();
        var shooting = player.AddComponent<Shooting>();
        // Recoil pitches this holder, which is a separate object from the camera that carries
        // CameraRotate.
        var holder = Make("CameraHolder", new Vector3(0, 0.6f, 0), player);
        holder.AddComponent<Recoil>();
        // Print finds the camera by this MainCamera tag.
        var camera = Make("Camera", Vector3.zero, holder, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraRotate>().mouseSensitivity = 1;
        var weaponPos = Make("WeaponPos", new Vector3(0.3f, -0.3f, 0.5f), camera);
        weaponPos.AddComponent<Animator>();
        shooting.weaponPos = weaponPos.transform;
        shooting.takeWeaponRange = 3;
        // Each mask sets the bit of a layer used here: 9 for guns, 10 for the ammo box, and for
        // hits 0, the layer the target and enemies keep, plus 8 for the ground.
        shooting.weaponMask = 1 << 9;
        shooting.ammoMask = 1 << 10;
        shooting.hitMask = 1 << 0 | 1 << 8;

        // Impact is made without Make and is left out of the Play list, so it never runs itself.
        // It only serves as each gun's impactEffect, and Print counts objects named Impact(Clone).
        var impact = new GameObject("Impact");
        impact.AddComponent<AutoDestroyer>().timeOut = 0.5f;
        // Guns are children of the table, so their positions are local: the pistol ends at (0,
        // 1.6, 2) and the rifle at (2, 1.6, 2).
        var table = Make("WeaponsTable", new Vector3(0, 1, 2), tag: "Weapons");
        MakeGun("Pistol", "9mm", 24, 20, 5, new Vector3(0, 0.6f, 0), table, impact);
        MakeGun("Rifle", "5.45mm", 60, 10, 10, new Vector3(2, 0.6f, 0), table, impact);
        var ammo = Make("AmmoBox", new Vector3(-2, 1.6f, 2), layer: 10);
        ammo.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        // The 9mm caliber matches the pistol, not the rifle.
        ammo.AddComponent<Ammo>().CaliberName = "9mm";
        var target = Make("Target", new Vector3(0, 1.6f, 10));
        target.AddComponent<BoxCollider>();
        target.AddComponent<Rigidbody>();
        target.AddComponent<Target>().health = 100;

        // Like Impact, the enemy group is never put into play itself; it only goes into the
        // spawner's enemy field, together with its two Point children 6 units to either side.
        var group = new GameObject("EnemyGroup");
        group.AddComponent<TakePoints>();
        var enemy = Make("Enemy", new Vector3(0, 1, 0), group);
        enemy.AddComponent<Animator>();
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<Target>();
        enemy.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        enemy.AddComponent<Enemy>();
        Make("Point", new Vector3(6, 0, 0), group, "Point");
        Make("Point", new Vector3(-6, 0, 0), group, "Point");
        var spawn = Make("EnemySpawner", new Vector3(0, 0, 40)).AddComponent<EnemySpawn>();
        spawn.enemy = group;
        spawn.timeOut = 5;
        spawn.radiusSpawn = 5;

        // Managers is played first, so UIManager and AudioManager set their instances in Awake
        // before any later root wakes. Each Play call wakes one whole hierarchy.
        foreach (var root in new[] { managers, ground, player, table, ammo, target, spawn.gameObject }) Engine.Play(root);
    }

    /// <summary>
    /// Makes a gun on layer 9 under the table, with a kinematic body and a Model child that holds
    /// its Animator.
    /// </summary>
    static void MakeGun(string name, string caliber, int patrons, int damage, float fireRate, Vector3 position, GameObject table, GameObject impact)
    {
        var gun = Make(name, position, table, layer: 9);
        gun.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        gun.AddComponent<Rigidbody>().isKinematic = true;
        Make("Model", Vector3.zero, gun).AddComponent<Animator>();
        // patrons fills both maxPatrons and currentPatrons, so each gun starts full: the pistol
        // has 24 rounds at damage 20.
        var g = gun.AddComponent<Gun>();
        (g.Name, g.Caliber, g.maxPatrons, g.currentPatrons, g.damage, g.fireRate) = (name, caliber, patrons, patrons, damage, fireRate);
        (g.impactForce, g.range, g.reloadTime, g.impactEffect) = (30, 100, 2, impact);
    }

    /// <summary>
    /// Parents without keeping the world position, so position is local to the parent, or a world
    /// position when parent is null.
    /// </summary>
    static GameObject Make(string name, Vector3 position, GameObject parent = null, string tag = "Untagged", int layer = 0)
    {
        var g = new GameObject(name) { tag = tag, layer = layer };
        g.transform.SetParent(parent?.transform, false);
        g.transform.localPosition = position;
        return g;
    }
}

public static class Program
{
    /// <summary>
    /// Sets the invariant culture before any number is parsed or printed, so 1.5 reads and prints
    /// with a point. It then clears the scene list, so a repeated Start still has Level.Build as
    /// the only scene 0, and loads that scene.
    /// </summary>
    public static void Start()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.scenes.Clear();
        Engine.scenes.Add(Level.Build);
        Engine.Load(0);
    }

    static void Main()
    {
        Start();
        // One frame runs Start on each behaviour and fills the screen through OnGUI before the
        // first Print.
        Frames(1);
        Print();
        // Reads commands until input ends and prints the state after each one.
        for (string line; (line = Console.ReadLine()) != null; Print()) Run(line);
    }

    /// <summary>
    /// wait N runs N frames, and load N asks LevelManager for level N and then runs one frame. Any
    /// other first word is the name of an action whose value is held for some frames.
    /// </summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Every word after the first is parsed as a float, so a word that is not a number throws
        // from float.Parse.
        var n = words.Skip(1).Select(float.Parse).ToArray();
        if (words[0] == "wait") Frames((int)n[0]);
        else if (words[0] == "load") { LevelManager.instance.LoadLevel((int)n[0]); Frames(1); }
        else
        {
            // Move and Rotate read two numbers into the vector and need both. Other actions read
            // one number into x, or 1 if none is given.
            int values = words[0] == "Move" || words[0] == "Rotate" ? 2 : 1;
            var value = values == 2 ? new Vector2(n[0], n[1]) : new Vector2(n.Length > 0 ? n[0] : 1, 0);
            // A number after the values is the frame count, 1 by default. For example, Move 0 1 30
            // holds (0, 1) for 30 frames, and Jump alone presses (1, 0) for one frame.
            int frames = n.Length > values ? (int)n[values] : 1;
            InputAction.Set(words[0], value);
            Frames(frames);
            // Releasing the action lets the next identical command be a fresh press that raises
            // performed again. A count of 0, as in Shoot 1 0, leaves the action held.
            if (frames > 0) InputAction.Set(words[0], new Vector2(0, 0));
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    static void Print()
    {
        var player = Object.FindObjectOfType<Player>().transform;
        var gun = Object.FindObjectOfType<Shooting>().gun;
        // The target is found by name among the played objects; once it is destroyed it leaves
        // Engine.objects, and the line says target gone.
        var target = Engine.objects.FirstOrDefault(g => g.name == "Target");
        // Yaw and pitch come from the two forward vectors. A body forward of (1, 0, 0) gives yaw
        // 90, and a camera looking down has negative y and so gives a positive pitch.
        Vector3 body = player.forward, look = GameObject.FindGameObjectWithTag("MainCamera").transform.forward;
        Console.WriteLine($"[health {UIManager.instance.healthText.text} | ammo {UIManager.instance.ammoText.text} | {string.Join(" ", Engine.screen)} | cursor {Cursor.lockState}]");
        Console.WriteLine($"gun {(gun ? gun.Name : "none")} | player {player.position} yaw {MathF.Atan2(body.x, body.z) * 180 / MathF.PI:F1}" +
            $" pitch {-MathF.Asin(look.y) * 180 / MathF.PI:F1} height {player.GetComponent<CharacterController>().height}");
        foreach (var enemy in Engine.objects.Select(g => g.GetComponent<Enemy>()).Where(e => e != null))
            Console.WriteLine($"enemy {enemy.StateMachine.currentState?.GetType().Name ?? "new"} {enemy.transform.position}");
        Console.WriteLine((target ? $"target {target.GetComponent<Target>().health} velocity {target.GetComponent<Rigidbody>().velocity}" : "target gone") +
            $" | impact effects {Engine.objects.Count(g => g.name == "Impact(Clone)")}");
    }
}
