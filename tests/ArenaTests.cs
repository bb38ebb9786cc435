/*
 * Runs xUnit tests on the arena. Each test starts from Play.Arena with a role number, advances the
 * game with command strings in the form Program.Run reads, and asserts on health, label texts,
 * colours, ammo and positions. WalkTo turns a target point into frames commands with the movement
 * keys. Hit drops a bullet prefab onto a named object with a chosen AD and an optional tag, then
 * plays one frame. Remote players come and go through join, spawn and leave, the Photon host
 * calls.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Photon.Pun;
using UnityEngine;
using Xunit;

public class ArenaTests
{
    // walks the avatar there, along x first or along z first, at 0.04 m a frame
    static void WalkTo(Component avatar, float x, float z, bool xFirst)
    {
        foreach (bool alongX in new[] { xFirst, !xFirst })
        {
            Vector3 at = avatar.transform.position;
            // Measured after the previous leg; at 0.04 m a frame, a 10 m leg is 250 frames, and a
            // zero distance sends frames 0, which plays nothing.
            float d = alongX ? x - at.x : z - at.z;
            string key = alongX ? (d > 0 ? "D" : "A") : (d > 0 ? "W" : "S");
            Play.Run("frames " + (int)Math.Round(Math.Abs(d) / 0.04) + " " + key);
        }
    }

    static void Hit(string target, string prefab, int ad, string tag = null)
    {
        // Spawned right at the target with velocity (0, 0, 5) along +z; a given tag replaces the
        // prefab's own.
        GameObject bullet = UnityEngine.Object.Instantiate((GameObject)Resources.Load(prefab), Play.Find(target).transform.position, Quaternion.identity);
        bullet.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);
        bullet.GetComponent<bulletinfo>().AD = ad;
        if (tag != null) bullet.tag = tag;
        Play.Run("frames 1");
    }

    [Fact]
    public void StationsFallBeforeTheirBaseAndTheBaseEndsTheGame()
    {
        AvatarCom avatar = Play.Arena(0);
        Play.Run("frames 260");
        Base station = Play.Get<Base>("BlueStation"), home = Play.Get<Base>("BlueBase");
        Hit("BlueStationPlate", "17mm", 10);
        Assert.Equal(1990, station.basehealth);
        // AD 100 from 42mm takes 200 on the plate (1990 to 1790) and 300 on the bottom (1790 to
        // 1490), after the AD 10 hit left 1990.
        Hit("BlueStationPlate", "42mm", 100);
        Assert.Equal(1790, station.basehealth);
        Assert.DoesNotContain(Engine.Objects, g => g.name == "42mm(Clone)");
        Hit("BlueStationBottom", "42mm", 100);
        Assert.Equal(1490, station.basehealth);
        // While the station stands, even a mycan-tagged hit leaves the base at 5000, labelled
        // Invulnerable.
        Hit("BlueBasePlate", "17mm", 10, "mycan");
        Assert.Equal(5000, home.basehealth);
        Assert.Equal("Invulnerable", Play.Text("BlueBaseHealth"));

        // mycan-tagged hits take 1250 each: 1490 to 240 here, and four bring the base from 5000 to
        // 0.
        Hit("BlueStationPlate", "17mm", 10, "mycan");
        Assert.Equal(240, station.basehealth);
        Hit("BlueStationPlate", "17mm", 10, "mycan");
        Play.Run("frames 1");
        Assert.Equal("5000", Play.Text("BlueBaseHealth"));
        for (int i = 0; i < 4; i++) Hit("BlueBasePlate", "17mm", 10, "mycan");
        Assert.Equal(("0", "Game over."), (Play.Text("BlueBaseHealth"), Play.Text("Game")));
        Hit("BlueBasePlate", "17mm", 10);
        Assert.Equal("*_*", Play.Text("BlueBaseHealth"));
        Assert.Equal("Invulnerable", Play.Text("RedBaseHealth"));
        WalkTo(avatar, 0, -48.5f, true);
        Assert.NotNull(avatar.GetComponent<CharacterController>());
    }

    [Fact]
    public void TheClockCountsFiveThenThreeThenSevenMinutes()
    {
        Play.Arena(0);
        TextMesh clock = Play.Get<TextMesh>("Clock");
        Assert.Equal(("5", Color.red), (clock.text, clock.color));
        Play.Run("frames 260");
        Assert.Equal(("180", Color.white), (clock.text, clock.color));
        Play.Run("frames 9000");
        Assert.Equal("420", clock.text);
    }

    [Fact]
    public void FiveHitsOnTheGreenRuneGiveDoubleDamage()
    {
        AvatarCom avatar = Play.Arena(0);
        Play.Run("frames 5");
        powerunemain rune = Play.Get<powerunemain>("PowerRune");
        Hit(rune.powerunes.First(r => r.GetComponent<MeshRenderer>().material.color == Color.white).name, "17mm", 10);
        Assert.Equal(0, rune.howmanyhit());
        for (int hit = 1; hit <= 5; hit++)
        {
            // Colours are reread each round to find the single green rune; once hit, it turns red
            // and the count rises by one, unchecked after the fifth hit.
            var runes = rune.powerunes.Select(r => r.GetComponent<MeshRenderer>().material).ToList();
            GameObject green = rune.powerunes[runes.FindIndex(m => m.color == Color.green)];
            Hit(green.name, "17mm", 10);
            Assert.Equal(Color.red, green.GetComponent<MeshRenderer>().material.color);
            if (hit < 5) Assert.Equal(hit, rune.howmanyhit());
            if (hit < 5) Assert.Single(runes, m => m.color == Color.green);
        }
        Assert.True(avatar.doubledamage);
        // Double damage ends within 3000 frames, and within 200 more a rune is green again.
        Play.Run("frames 3000");
        Assert.False(avatar.doubledamage);
        Play.Run("frames 200");
        Assert.Single(rune.powerunes, r => r.GetComponent<MeshRenderer>().material.color == Color.green);
    }

    [Fact]
    public void TheSentryPatrolsShootsTheClosestAndIsHealedByItsHits()
    {
        AvatarCom avatar = Play.Arena(0);
        GameObject sentry = Play.Find("Sentry");
        railspherecombat combat = sentry.GetComponent<railspherecombat>();
        // min starts at 0 and max at -10, so the first frame replaces max and any x below the
        // current min lowers it; the patrol must span about -3.3 to 0.5 on x.
        float min = 0, max = -10;
        for (int i = 0; i < 500; i++)
        {
            Play.Run("frames 1");
            min = Math.Min(min, sentry.transform.position.x);
            max = Math.Max(max, sentry.transform.position.x);
        }
        Assert.InRange(min, -3.4f, -3.2f);
        Assert.InRange(max, 0.4f, 0.6f);
        Assert.DoesNotContain(Engine.Objects, g => g.tag == "railspherebullets");

        Hit("Sentry", "17mm", 50);
        Assert.Equal("550", Play.Text("SentryHP"));
        // Walking z first to the origin: within 20 frames there the avatar loses health and the
        // sentry climbs back above 550.
        WalkTo(avatar, 0, 0, false);
        Play.Run("frames 20");
        Assert.True(avatar.currentHealth < 200);
        Assert.True(combat.currentHealth > 550);

        Play.Run("join bob", "spawn bob 0 -1.4 6", "frames 2");
        // bob's copy comes from RemoteInstantiate with bob as owner, so IsMine is false for it,
        // unlike the local avatar.
        GameObject other = Engine.Objects.Single(g => g.name == "PlayerAvatar(Clone)" && !g.GetComponent<PhotonView>().IsMine);
        // Both are unit vectors, so a distance under 0.01 means bulletorg faces bob.
        Vector3 aim = sentry.GetComponent<betterrailscript>().bulletorg.forward, toOther = (other.transform.position - sentry.transform.position).normalized;
        Assert.True(Vector3.Distance(aim, toOther) < 0.01f);
        string log = Play.Logged("frames 20");
        Assert.True(Regex.Matches(log, "Regen\\?").Count > Regex.Matches(log, "oooooof").Count);

        // Leaving destroys bob's avatar; 100 frames of S then take the avatar 4 m back along -z,
        // and 160 frames later no sentry bullets remain.
        Play.Run("leave bob");
        Play.Run("frames 100 S", "frames 160");
        Assert.DoesNotContain(Engine.Objects, g => g.tag == "railspherebullets");
        Hit("Sentry", "17mm", 600);
        Assert.Equal("*_*", Play.Text("SentryHP"));
        Play.Run("frames 100 W", "frames 20");
        Assert.DoesNotContain(Engine.Objects, g => g.tag == "railspherebullets");
    }

    [Fact]
    public void RegenHealsAndStocksAmmoForRolesOneAndFive()
    {
        AvatarCom avatar = Play.Arena(1);
        Play.Run("frames 5 V");
        WalkTo(avatar, 10, -20, false);
        double health = avatar.currentHealth;
        Play.Run("frames 25");
        Assert.Equal(health + 10, avatar.currentHealth);
        Assert.Equal("\n Press O to stock some ammo", Play.Text("Runic"));
        int ammo = avatar.SetupAmmo;
        // Ammo is unchanged 240 frames after O and 500 higher 20 frames later, when health is back
        // at 200; a fresh role 0 arena gets none there.
        Play.Run("frames 1 O", "frames 240");
        Assert.Equal(ammo, avatar.SetupAmmo);
        Play.Run("frames 20");
        Assert.Equal(ammo + 500, avatar.SetupAmmo);
        Assert.Equal(200, avatar.currentHealth);

        AvatarCom other = Play.Arena(0);
        WalkTo(other, 10, -20, false);
        Play.Run("frames 1 O", "frames 300");
        Assert.Equal(0, other.SetupAmmo);
    }

    [Fact]
    public void CooldownArtilleryAndSupplyZones()
    {
        AvatarCom avatar = Play.Arena(0);
        WalkTo(avatar, -10, -20, false);
        // 200 over 40 is the x5 the label shows at (-10, -20); at (0, -20) the label is empty.
        Assert.Equal((200f, "Cooldown x5\n"), (avatar.cooldownPerSecond, Play.Text("Runic")));
        WalkTo(avatar, 0, -20, true);
        Assert.Equal((40f, ""), (avatar.cooldownPerSecond, Play.Text("Runic")));
        WalkTo(avatar, 10, -10, false);
        Assert.Equal(3, avatar.SetupAmmo);

        AvatarCom hero = Play.Arena(3);
        Play.Run("frames 1 V");
        WalkTo(hero, -10, -10, false);
        Play.Run("frames 1 Mouse0");
        Assert.Equal(250, Engine.Objects.Last(g => g.name == "42mm(Clone)").GetComponent<bulletinfo>().AD);
    }

    [Fact]
    public void TheIslandLiftTakesTheEngineerUpAndTheTopGivesAmmo()
    {
        AvatarCom engineer = Play.Arena(4);
        WalkTo(engineer, 20, 0, true);
        Play.Run("frames 1 U");
        Assert.StartsWith("Just imagine it's going up.", Play.Text("Game"));
        Play.Run("frames 360");
        Assert.Equal(Play.Find("IslandTop").transform.position, engineer.transform.position);
        // A loose 17mm is dropped on the engineer, and two more frames, one with U, must log no
        // errors.
        UnityEngine.Object.Instantiate((GameObject)Resources.Load("17mm"), engineer.transform.position, Quaternion.identity);
        Assert.Equal("", Play.Errors("frames 1", "frames 1 U"));
        Play.Run("frames 151");
        // Ammo at the top rises by 8 per 150 frames, 8 after 151 and 16 after 301, and stays 16
        // through 300 frames off the top at (20, 15).
        Assert.Equal(8, engineer.SetupAmmo);
        Play.Run("frames 150");
        Assert.Equal(16, engineer.SetupAmmo);
        WalkTo(engineer, 20, 15, true);
        Play.Run("frames 300");
        Assert.Equal(16, engineer.SetupAmmo);

        engineer = Play.Arena(4);
        WalkTo(engineer, 20, 0, true);
        // Walking off with S while the lift runs keeps the engineer from the top, and role 0 never
        // gets there.
        Play.Run("frames 1 U", "frames 100 S", "frames 400");
        Assert.NotEqual(Play.Find("IslandTop").transform.position, engineer.transform.position);

        AvatarCom other = Play.Arena(0);
        WalkTo(other, 20, 0, true);
        Play.Run("frames 1 U", "frames 400");
        Assert.NotEqual(Play.Find("IslandTop").transform.position, other.transform.position);
    }

    [Fact]
    public void TheEngineersSphereOffersAmmo()
    {
        AvatarCom engineer = Play.Arena(4);
        Play.Run("frames 260");
        // Before bob joins, spawn fails with the message Program.Spawn prints for an unknown
        // nickname.
        Assert.Equal("bob is not in the room.", Play.Logged("spawn bob 0 0 -29").Trim());
        Play.Run("join bob", "spawn bob 0 0 -29", "frames 2");
        Assert.Equal("Pres U to give bullets", Play.Text("Game"));
        Play.Run("frames 1 U");
        Assert.NotNull(Play.Find("Cube(Clone)"));
        Play.Run("frames 15");
        Assert.Null(Play.Find("Cube(Clone)"));
        Play.Run("frames 100 D");
        Assert.Equal("", Play.Text("Game"));
    }

    [Fact]
    public void ThePlayerNumberShowsTheNickname()
    {
        Play.Arena(0);
        Assert.Equal("1", Play.Text("PlayerNumber"));
        Assert.InRange(Play.Get<PhotonView>("PlayerNumber").ViewID, 350, 449);
    }

    [Fact]
    public void TheMasterZoneSeesTheAvatar()
    {
        AvatarCom avatar = Play.Arena(0);
        WalkTo(avatar, -20, -3, true);
        Assert.DoesNotContain("Yeet", Play.Logged("frames 1"));
        Assert.Contains("Yeet", Play.Logged("frames 30 W"));
    }

    [Fact]
    public void TheDecorMoves()
    {
        Play.Arena(0);
        Transform orbiter = Play.Find("Orbiter").transform, centre = Play.Find("OrbitCentre").transform, spinner = Play.Find("Spinner").transform;
        Vector3 from = orbiter.position;
        Quaternion spun = spinner.rotation;
        Play.Run("frames 100");
        Assert.NotEqual(from, orbiter.position);
        // The orbiter leaves its start yet stays 3 from OrbitCentre at height 10, both to 3
        // decimals.
        Assert.Equal(3f, Vector3.Distance(orbiter.position, centre.position), 3);
        Assert.Equal(10f, orbiter.position.y, 3);
        Assert.NotEqual(spun, spinner.rotation);
    }
}
