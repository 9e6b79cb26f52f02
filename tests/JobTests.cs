/*
 * xUnit tests that drive the game through text commands passed to Program.Run, then check the
 * player's transform, weapon and ammo state, HUD text and the enemies found in Engine.objects.
 * Each test gets a new instance whose constructor captures console output, sets the time scale to
 * 1, calls Program.Start and runs one frame before any command. Parallel runs are turned off
 * because the engine, time scale and console are static and shared. Helper properties find the
 * player, camera, shooting component and enemies by type, tag or name.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Collects all console output so tests can look for lines such as sound: Fire.
    /// </summary>
    readonly StringWriter console = new StringWriter();

    public JobTests()
    {
        Console.SetOut(console);
        // timeScale is static and LoadLevel changes it, so each test starts from 1.
        Time.timeScale = 1;
        Program.Start();
        Engine.Frame();
    }

    static void Run(params string[] lines) { foreach (var line in lines) Program.Run(line); }
    static Shooting Shooting => Object.FindObjectOfType<Shooting>();
    static Transform Player => Object.FindObjectOfType<Player>().transform;
    static Vector3 Look => GameObject.FindGameObjectWithTag("MainCamera").transform.forward;
    static string Ammo => UIManager.instance.ammoText.text;
    static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);
    /// <summary>
    /// Built again on every read, so after an enemy is destroyed the indexes of the rest can shift.
    /// </summary>
    static Enemy[] Enemies => Engine.objects.Select(g => g.GetComponent<Enemy>()).Where(e => e != null).ToArray();

    [Fact]
    public void LookAround()
    {
        Run("Rotate 30 -10");
        // A 30 degree turn gives forward.x = sin 30° = 0.5, and a -10 degree pitch gives look.y =
        // -sin 10°, which is -sin(π/18).
        Assert.Equal(0.5f, Player.forward.x, 3);
        Assert.Equal(-MathF.Sin(MathF.PI / 18), Look.y, 3);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // A +200 pitch is expected to stop at 90°, so the following -5 leaves the view at 85°.
        Run("Rotate 0 200", "Rotate 0 -5");
        Assert.Equal(MathF.Sin(85 * MathF.PI / 180), Look.y, 3);
    }

    [Fact]
    public void WalkCrouchAim()
    {
        Run("Move 0 1 30");
        // Crouching halves the 4 unit walk to 2 and the controller height from 2 to 1; the two
        // aimed moves that follow add 3 units between them.
        Assert.Equal(4f, Player.position.z, 2);
        Run("Crouch 1 0", "Move 1 0 30");
        Assert.Equal(2f, Player.position.x, 2);
        Assert.Equal(1f, Player.GetComponent<CharacterController>().height);
        Run("Aim 1 0", "Move 1 0 30", "Crouch 0 0", "Move 1 0 30");
        Assert.Equal(5f, Player.position.x, 2);
        Assert.Equal(2f, Player.GetComponent<CharacterController>().height);
    }

    [Fact]
    public void JumpAndFall()
    {
        // top keeps the highest y seen over 120 one-frame waits, and a second Jump is sent at
        // frame 30; the player must end at y 1, half the height of 2 above a ground top at 0.
        float top = 0;
        Run("Jump");
        for (int i = 0; i < 120; i++, top = MathF.Max(top, Player.position.y))
            Run(i == 30 ? "Jump" : "wait 1");
        Assert.InRange(top, 3.8f, 4.1f);
        Assert.Equal(1f, Player.position.y, 3);
    }

    [Fact]
    public void TakeAndSwapWeapons()
    {
        Run("TakeWeapon");
        Gun pistol = Shooting.gun;
        Assert.Equal("Pistol", pistol.Name);
        // A held gun is expected on layer 14 with its collider off and its rigid body kinematic;
        // once swapped out, the pistol is back on layer 9 with its collider on, at x 2.
        Assert.Equal((14, false, true), (pistol.gameObject.layer, pistol.GetComponent<Collider>().enabled, pistol.rb.isKinematic));
        Assert.Equal("24 / 0", Ammo);
        Run("Rotate 45 0", "TakeWeapon");
        Assert.Equal("Rifle", Shooting.gun.Name);
        Assert.Equal((9, true, 2f), (pistol.gameObject.layer, pistol.GetComponent<Collider>().enabled, pistol.transform.position.x));
        Run("Rotate -45 0", "TakeWeapon");
        Assert.Equal("Rifle", Shooting.gun.Name);
    }

    [Fact]
    public void PickUpAmmoUpToThreeMagazines()
    {
        Run("Rotate -45 0", "TakeWeapon", "TakeWeapon", "TakeWeapon");
        // calibres[2, 1] is the reserve shown after the slash in Ammo; 72 is three magazines of
        // 24, so further pickups leave it there, and from 60 a pickup brings it back to 72, not
        // 84.
        Assert.Equal(72, Shooting.calibres[2, 1]);
        Run("TakeWeapon");
        Assert.Equal(72, Shooting.calibres[2, 1]);
        Shooting.calibres[2, 1] = 60;
        Run("TakeWeapon");
        Assert.Equal(72, Shooting.calibres[2, 1]);
    }

    [Fact]
    public void Fire()
    {
        var target = Find("Target");
        Run("TakeWeapon", "Shoot");
        // One hit is expected to leave the target at 80 health moving at 0.5 along z, and the view
        // kicks upward.
        Assert.Equal((80f, 0.5f), (target.GetComponent<Target>().health, target.GetComponent<Rigidbody>().velocity.z));
        Assert.Equal("23 / 0", Ammo);
        Assert.Contains("sound: Fire", console.ToString());
        Assert.True(Look.y > 0);
        // More shots destroy the target, which Assert.False sees as a destroyed object.
        Run("Shoot 1 60");
        Assert.False(target);
    }

    [Fact]
    public void FireRateEmptyMagazineAndReloadStopShots()
    {
        // The first Shoot has no gun; then 30 frames of fire spend only 3 rounds, from 24 to 21.
        Run("Shoot", "TakeWeapon", "Shoot 1 30");
        Assert.Equal("21 / 0", Ammo);
        Shooting.calibres[2, 1] = 48;
        // Reload takes 3 of the 48 reserve to refill 21 to 24, leaving 45, and no rounds are fired
        // while the shots that follow are sent.
        Run("Reload", "Shoot 1 100");
        Assert.Equal("24 / 45", Ammo);
        Shooting.gun.currentPatrons = 0;
        Run("Shoot 1 30");
        Assert.Equal(0, Shooting.gun.currentPatrons);
    }

    [Fact]
    public void Reload()
    {
        // The reload finishes between 50 and 70 frames: 23 still shows at 50, and 24 / 47 at 70.
        Run("TakeWeapon", "Shoot");
        Shooting.calibres[2, 1] = 48;
        Run("Reload", "wait 50");
        Assert.Equal(23, Shooting.gun.currentPatrons);
        Run("wait 20");
        Assert.Equal("24 / 47", Ammo);
        Assert.Contains("sound: Reload", console.ToString());
        // The pistol is dropped for the rifle while reloading and is expected to hold 24 once 130
        // frames pass.
        Run("wait 70", "Shoot", "Reload", "Rotate 45 0", "TakeWeapon", "wait 130");
        Assert.Equal(24, Find("Pistol").GetComponent<Gun>().currentPatrons);
    }

    [Theory]
    [InlineData(0, 30, "24 / 6")]
    [InlineData(0, 10, "10 / 0")]
    [InlineData(10, 30, "24 / 16")]
    [InlineData(10, 20, "24 / 6")]
    [InlineData(10, 5, "15 / 0")]
    [InlineData(10, 0, "10 / 0")]
    [InlineData(24, 30, "24 / 30")]
    public void ReloadBranches(int current, int reserve, string shown)
    {
        Run("TakeWeapon");
        Shooting.gun.currentPatrons = current;
        Shooting.calibres[2, 1] = reserve;
        // From (10, 30), 14 rounds fill the magazine to 24, leaving 16; from (10, 5) all 5 move,
        // giving 15 / 0; at 24 nothing moves.
        Run("Reload", "wait 130", "TakeWeapon");
        Assert.Equal(shown, Ammo);
    }

    [Fact]
    public void Hud()
    {
        // A 0.25 second frame is expected to show FPS: 4, that is 1 / 0.25.
        Engine.Frame(0.25f);
        Assert.Equal(("100", "0 / 0", "FPS: 4"), (UIManager.instance.healthText.text, Ammo, Engine.screen.Single()));
    }

    [Fact]
    public void TakeDamageAndRespawn()
    {
        // The first wave exists by now; one enemy is removed and the player is put 1 unit beside
        // the other, which must cost 25 health within 10 frames, and 300 frames later health is
        // 100 again with the player at z 0.
        Run("wait 310");
        Object.Destroy(Enemies[1].gameObject);
        Player.position = Enemies[0].transform.position + Vector3.right;
        Run("wait 10");
        Assert.Equal("75", UIManager.instance.healthText.text);
        Run("wait 300");
        Assert.Equal(("100", 0f), (UIManager.instance.healthText.text, Player.position.z));
    }

    [Fact]
    public void EnemyWaves()
    {
        // No enemies by frame 295; two by 305, each with a parent 5 units from (0, 0, 40); after
        // 300 more, 3 to 6.
        Run("wait 295");
        Assert.Empty(Enemies);
        Run("wait 10");
        Assert.All(Enemies, e => Assert.Equal(5f, Vector3.Distance(e.transform.parent.position, new Vector3(0, 0, 40)), 3));
        Assert.Equal(2, Enemies.Length);
        Run("wait 300");
        Assert.InRange(Enemies.Length, 3, 6);
    }

    [Fact]
    public void EnemyPatrolAndChase()
    {
        Run("wait 310");
        Enemy enemy = Enemies[0];
        string State() => enemy.StateMachine.currentState.GetType().Name;
        // The enemy starts with two patrol points, idles on arrival, heads for point 1 after 125
        // frames, chases a player 5 units away, goes back to moving when the player returns to (0,
        // 1, 0), and 50 damage destroys it.
        Assert.Equal((2, "MoveState"), (enemy.pointsPos.Count, State()));
        for (int i = 0; i < 600 && State() == "MoveState"; i++) Run("wait 1");
        Assert.Equal("IdleState", State());
        Run("wait 125");
        Assert.Equal(("MoveState", 1), (State(), enemy.pointIndex));
        Player.position = enemy.transform.position + new Vector3(5, 0, 0);
        Run("wait 1");
        Assert.Equal("ChaseState", State());
        Player.position = new Vector3(0, 1, 0);
        Run("wait 1");
        Assert.Equal("MoveState", State());
        enemy.GetComponent<Target>().TakeDamage(50);
        Run("wait 1");
        Assert.False(enemy);
    }

    [Fact]
    public void TimedRemoval()
    {
        // The impact left by a shot still exists after 25 frames and is gone by 35.
        Run("TakeWeapon", "Shoot", "wait 25");
        Assert.NotNull(Find("Impact(Clone)"));
        Run("wait 10");
        Assert.Null(Find("Impact(Clone)"));
    }

    [Fact]
    public void LoadLevel()
    {
        Run("TakeWeapon");
        // Loading is expected to reset timeScale to 1 and unlock the cursor; one frame later the
        // cursor is locked and the HUD shows no gun.
        Time.timeScale = 0.5f;
        Run("load 0");
        Assert.Equal((1f, CursorLockMode.None), (Time.timeScale, Cursor.lockState));
        Run("wait 1");
        Assert.Equal(("0 / 0", CursorLockMode.Locked), (Ammo, Cursor.lockState));
    }
}
