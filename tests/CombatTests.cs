/*
 * Tests shooting and damage in the Arena: ammo and cooldown limit per shot for each role, firing
 * without ammo, overheating damage and cooling, hits, and the five-second wait after death. Shots
 * counts bullets by their clone names. ShootAt places a 17mm bullet one unit ahead of the target
 * on z, moving back toward it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
    /// <summary>
    /// Clones come back in Engine.Objects order, so Skip(before) leaves only those made after the
    /// count was taken.
    /// </summary>
    static List<GameObject> Shots(string name) => Engine.Objects.Where(g => g.name == name + "(Clone)").ToList();

    // a bullet placed on the avatar's path, as a shot from ahead
    public static void ShootAt(Component target, float speed, int ad = 10)
    {
        // The bullet starts one unit ahead of the target on z with its velocity pointing down z.
        // At speed 10 it reaches the target within five frames, while the speed 3 shot in the hit
        // test leaves health unchanged.
        GameObject bullet = Object.Instantiate((GameObject)Resources.Load("17mm"), target.transform.position + new Vector3(0, 0, 1), Quaternion.identity);
        bullet.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -speed);
        bullet.GetComponent<bulletinfo>().AD = ad;
    }

    [Fact]
    public void Role0FiresFromAlternatingBarrels()
    {
        AvatarCom avatar = Play.Arena(0);
        // V gives ammo and 50 frames pass before firing. Then 20 frames of Mouse0 make four shots,
        // take ammo from 150 to 146 and leave cooldownLimit at 40.
        Play.Run("frames 1 V", "frames 50");
        int before = Shots("17mm").Count;
        Play.Run("frames 20 Mouse0");
        List<GameObject> shots = Shots("17mm").Skip(before).ToList();
        Assert.Equal(4, shots.Count);
        Assert.Equal((146, 40f), (avatar.SetupAmmo, avatar.cooldownLimit));
        float x = avatar.transform.position.x;
        // Offsets from the avatar's x are rounded to two places and alternate between +0.1 and
        // -0.1, starting with +0.1.
        Assert.Equal(new[] { 0.1f, -0.1f, 0.1f, -0.1f }, shots.Select(s => (float)System.Math.Round(s.transform.position.x - x, 2)));
    }

    [Fact]
    public void EachRoleShootsItsWay()
    {
        AvatarCom drone = Play.Arena(2);
        Play.Run("frames 50", "frames 1 Space");
        // Space on the drone uses one of its 500 rounds and leaves cooldownLimit at 0.
        Assert.Equal((499, 0f), (drone.SetupAmmo, drone.cooldownLimit));

        AvatarCom hero = Play.Arena(3);
        Play.Run("frames 1 V", "frames 1 Mouse0");
        Assert.Single(Shots("42mm"));
        Assert.Equal((149, 100f), (hero.SetupAmmo, hero.cooldownLimit));
        // After F, a second Mouse0 costs one more round and raises cooldownLimit from 100 to 110,
        // yet only one 42mm clone exists.
        Play.Run("frames 2 F", "frames 1 Mouse0");
        Assert.Equal((148, 110f), (hero.SetupAmmo, hero.cooldownLimit));
        Assert.Single(Shots("42mm"));

        AvatarCom launcher = Play.Arena(6);
        // A second click two frames after the first makes no missile. After 100 more frames a
        // click makes one, and SetupAmmo stays at its starting 10.
        Play.Run("frames 50", "frames 1 Mouse0", "frames 1", "frames 1 Mouse0");
        Assert.Single(Shots("MIsil"));
        Play.Run("frames 100", "frames 1 Mouse0");
        Assert.Equal(2, Shots("MIsil").Count);
        Assert.Equal(10, launcher.SetupAmmo);
    }

    [Fact]
    public void NoAmmoNoBullet()
    {
        AvatarCom avatar = Play.Arena(0);
        Play.Run("frames 50");
        int before = Shots("17mm").Count;
        Play.Run("frames 20 Mouse0");
        Assert.Equal(before, Shots("17mm").Count);
        // Without V ammo is 0, so holding Mouse0 makes no bullet and cooldownLimit stays 0.
        Assert.Equal((0, 0f), (avatar.SetupAmmo, avatar.cooldownLimit));
    }

    [Fact]
    public void HeatCoolsAndOverheatingCostsHealth()
    {
        AvatarCom avatar = Play.Arena(0);
        Play.Run("frames 50");
        // At 250, health drops from 200 to 192 in one frame and to 184 after five more. Fifty
        // frames later the limit has cooled to 210, health stops dropping and OverheatTakeDamage
        // is no longer invoked.
        avatar.cooldownLimit = 250;
        Play.Run("frames 1");
        Assert.Equal(192, avatar.currentHealth, 3);
        Play.Run("frames 5");
        Assert.Equal(184, avatar.currentHealth, 3);
        Play.Run("frames 50");
        Assert.Equal(210f, avatar.cooldownLimit);
        double cooled = avatar.currentHealth;
        Play.Run("frames 20");
        Assert.Equal(cooled, avatar.currentHealth);
        Assert.False(avatar.IsInvoking("OverheatTakeDamage"));

        // At 600, a single frame costs 96 health.
        avatar.cooldownLimit = 600;
        double health = avatar.currentHealth;
        Play.Run("frames 1");
        Assert.Equal(health - 96, avatar.currentHealth, 3);

        // Starting from 20, fifty frames cool the limit to 0 and not below.
        avatar.cooldownLimit = 20;
        Play.Run("frames 50");
        Assert.Equal(0f, avatar.cooldownLimit);
    }

    [Fact]
    public void HitsHurtAndDeathWaitsFiveSeconds()
    {
        AvatarCom avatar = Play.Arena(0);
        // After 260 frames, a speed 3 bullet leaves health at 200. A speed 10 bullet with the
        // default 10 takes it to 190, shows Damage and swaps in the Hit material for less than 20
        // frames.
        Play.Run("frames 260");
        ShootAt(avatar, 3);
        Play.Run("frames 10");
        Assert.Equal(200, avatar.currentHealth);

        ShootAt(avatar, 10);
        Play.Run("frames 5");
        Assert.Equal(190, avatar.currentHealth);
        Assert.True(Play.Find("Damage").activeSelf);
        MeshRenderer model = avatar.transform.GetChild(avatar.transform.childCount - 1).GetComponent<MeshRenderer>();
        Assert.Equal("Hit", model.sharedMaterial.name);
        Play.Run("frames 15");
        Assert.False(Play.Find("Damage").activeSelf);

        // With health at 190, passing 190 kills the avatar: the model turns black, W no longer
        // moves it and the message counts down from 5 seconds. 250 frames later health is back at
        // 200, and W moves the avatar again.
        ShootAt(avatar, 10, 190);
        Play.Run("frames 5");
        Assert.True(avatar.ded);
        Assert.Equal(Color.black, model.material.color);
        Assert.Equal("0 Health, wait for 5 seconds", Play.Text("Game"));
        Vector3 at = avatar.transform.position;
        Play.Run("frames 50 W");
        Assert.Equal(at, avatar.transform.position);
        Assert.Equal("0 Health, wait for 4 seconds", Play.Text("Game"));
        Play.Run("frames 200 W");
        Assert.Equal("", Play.Text("Game"));
        Assert.Equal(200, avatar.currentHealth);
        Play.Run("frames 10 W");
        Assert.NotEqual(at, avatar.transform.position);

        AvatarCom drone = Play.Arena(2);
        // The same hit leaves the drone's 100 health unchanged.
        ShootAt(drone, 10);
        Play.Run("frames 5");
        Assert.Equal(100, drone.currentHealth);
    }
}
