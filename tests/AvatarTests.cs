/*
 * Checks the avatar each role gets in the Arena: its spawn point and team, its stats, components
 * and model, the HUD and match timer, the pause and bracket keys, the testing keys and the
 * spectator. Every test starts from Play.Arena, which loads the Menu afresh, clicks the role and
 * Start and runs two frames. The Avatar property and AssertSpawn read the last matching entries of
 * Engine.Objects, so a second player's objects do not hide the one under test.
 */
using System.Linq;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AvatarTests
{
    /// <summary>
    /// The last entry of Engine.Objects tagged Avatar is taken as the avatar under test, and LINQ's
    /// Last throws if nothing carries that tag.
    /// </summary>
    static GameObject Avatar => Engine.Objects.Last(g => g.tag == "Avatar");

    // the first player in the room, or the next one (its PhotonNetworkPlayer made as Phoom makes each player's)
    static void AssertSpawn(int role, bool next, string point)
    {
        Play.Arena(role);
        // The two frames that follow let the extra player and its avatar be made before the
        // position and the team are read.
        if (next) Phoom.room.GetComponent<PhotonView>().RPC("RPC_CreatePlayer", RpcTarget.All);
        Play.Run("frames 2");
        Assert.Equal(Play.Find(point).transform.position, Avatar.transform.position);
        // The team is read from the newest PhotonNetworkPlayer: 1 when the player is alone, 2 when
        // it is the next one.
        Assert.Equal(next ? 2 : 1, Engine.Objects.Last(g => g.name == "PhotonNetworkPlayer(Clone)").GetComponent<PhotonPlayer>().myTeam);
    }

    [Fact]
    public void TeamsSpawnAtTheirPoints()
    {
        // The point depends on the role and on whether a player came before. Role 0 alone spawns
        // at OtherSPP0 but as the next player at SPP0, and role 6 spawns at Missilo0 or Missilo1.
        AssertSpawn(0, false, "OtherSPP0");
        AssertSpawn(2, false, "OtherSPP1");
        AssertSpawn(6, false, "Missilo0");
        AssertSpawn(4, false, "OtherSPP0");
        AssertSpawn(0, true, "SPP0");
        AssertSpawn(2, true, "SPP1");
        AssertSpawn(6, true, "Missilo1");
        AssertSpawn(5, true, "SPP0");
        // Role 7 spawns at SPP0, and the next line checks that it is a Spectator rather than a
        // PlayerAvatar.
        AssertSpawn(7, false, "SPP0");
        Assert.Equal("Spectator(Clone)", Avatar.name);
        Play.Run("join bob");
        // bob's PhotonNetworkPlayer is made remotely under bob's name, and one frame runs so that
        // it exists before its RPC is sent.
        PhotonView bobs = PhotonNetwork.RemoteInstantiate("bob", "PhotonPrefabs/PhotonNetworkPlayer", Vector3.zero, Quaternion.identity).GetComponent<PhotonView>();
        Play.Run("frames 1");
        bobs.RPC("RPC_Team", RpcTarget.MasterClient); // bob's client asks the master for a team
        Play.Run("frames 2");
        // Exactly one Spectator clone may exist after bob's team request.
        Assert.Single(Engine.Objects, g => g.name == "Spectator(Clone)");
    }

    [Fact]
    public void EachRoleGetsItsCharacter()
    {
        // Each tuple is indexed by role: HP (also checked as maxHP through an int cast), ammo,
        // cooldown limit, controller radius, whether Playermovement and Dronemove are enabled, and
        // the model number. Role 7 has limit -1 and neither mover, and roles 5 and 6 share model
        // 5.
        var roles = new (double hp, int ammo, int limit, float radius, bool walks, bool flies, int model)[]
        {
            (200, 0, 240, 0.3f, true, false, 0), (200, 0, 240, 0.3f, true, false, 1), (100, 500, 240, 0.3f, false, true, 2),
            (300, 0, 300, 0.9375f, true, false, 3), (500, 0, 240, 1f, true, false, 4), (150, 0, 240, 0.3f, true, false, 5),
            (1000, 10, 240, 0.3f, false, false, 5), (100, 0, -1, 0.3f, false, false, 6),
        };
        for (int role = 0; role < roles.Length; role++)
        {
            var r = roles[role];
            Play.Arena(role);
            GameObject avatar = Avatar;
            AvatarSetup setup = avatar.GetComponent<AvatarSetup>();
            // HP is compared as a double and maxHP as its int cast, so role 4 expects 500.0 and
            // 500.
            Assert.Equal((r.hp, (int)r.hp, r.ammo, r.limit), (setup.HP, setup.maxHP, setup.Ammo, setup.CooldownLimit));
            Assert.Equal(r.radius, avatar.GetComponent<CharacterController>().radius);
            Assert.Equal((r.walks, r.flies), (avatar.GetComponent<Playermovement>().enabled, avatar.GetComponent<Dronemove>().enabled));
            // Only role 3 enables ArtilleryMode, and only role 4 has an EngineeringSphere set.
            Assert.Equal(role == 3, avatar.GetComponent<ArtilleryMode>().enabled);
            Assert.Equal(role == 4, setup.EngineeringSphere != null);
            // The model must be the avatar's last child, named Model plus the role's number, for
            // example Model4(Clone) for role 4.
            Transform model = avatar.transform.GetChild(avatar.transform.childCount - 1);
            Assert.Equal("Model" + r.model + "(Clone)", model.name);
            if (role == 0) Assert.Equal("Mine", model.GetComponent<MeshRenderer>().sharedMaterial.name);
        }
    }

    [Fact]
    public void TheHudCountsAndTheMatchEndsAfter424Seconds()
    {
        Play.Arena(0);
        Assert.Equal(("200", "0", "0", "5"), (Play.Text("HP"), Play.Text("Ammo"), Play.Text("Heat"), Play.Text("Game")));
        Play.Run("frames 100");
        int timer = int.Parse(Play.Text("Timer"));
        // After 100 frames the timer reads 421 to 423, and 150 more frames take it down by exactly
        // 3, so the asserts assume 50 frames a second.
        Assert.InRange(timer, 421, 423);
        Play.Run("frames 150");
        Assert.Equal("", Play.Text("Game"));
        Assert.Equal(timer - 3, int.Parse(Play.Text("Timer")));
        // 21000 frames, 420 seconds at that rate, run the timer out so the end message shows. 500
        // more frames then bring back the Menu with no room.
        Play.Run("frames 21000");
        Assert.StartsWith("Time up, Blue won. Diconnecting in ", Play.Text("Game"));
        Play.Run("frames 500");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.False(PhotonNetwork.IsConnected && PhotonNetwork.CurrentRoom != null);
        Assert.True(Play.Find("Start").activeSelf);
    }

    [Fact]
    public void EscapePausesAndTheBracketsReload()
    {
        Play.Arena(0);
        // Escape shows Pause and frees the cursor. One plain frame separates it from the second
        // Escape that hides Pause.
        Play.Run("frames 1 Escape");
        Assert.True(Play.Find("Pause").activeSelf);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Play.Run("frames 1", "frames 1 Escape");
        Assert.False(Play.Find("Pause").activeSelf);

        GameObject first = Avatar;
        // A lone RightBracket leaves the avatar in place. After LeftBracket, then LeftBracket with
        // RightBracket, the first avatar is destroyed and a new PlayerAvatar exists.
        Play.Run("frames 1 RightBracket", "frames 2");
        // Unity's overloaded != reports a destroyed object as null, so these asserts see the
        // destruction.
        Assert.True(first != null);
        Play.Run("frames 1 LeftBracket", "frames 1 LeftBracket RightBracket", "frames 2");
        Assert.True(first == null);
        Assert.NotNull(Play.Find("PlayerAvatar(Clone)"));

        // Disconnect is clicked on the pause screen that Escape opens, and one frame later the
        // Menu is active.
        Play.Run("frames 1 Escape", "click Disconnect", "frames 1");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TestingKeysGiveAmmoHealthAndPower()
    {
        AvatarCom avatar = Play.Arena(0);
        // N sets doubledamage. V then leaves ammo 150 and health 190, and P with L raise ammo,
        // maxHP and cooldownPerSecond to 1000.
        Play.Run("frames 1 N");
        Assert.True(avatar.doubledamage);
        Play.Run("frames 1 V");
        Assert.Equal((150, 190.0), (avatar.SetupAmmo, avatar.currentHealth));
        Play.Run("frames 1 P L");
        Assert.Equal((1000, 1000, 1000f), (avatar.SetupAmmo, avatar.GetComponent<AvatarSetup>().maxHP, avatar.cooldownPerSecond));
    }

    [Fact]
    public void TheSpectatorSeesItsHud()
    {
        Play.Arena(7);
        // The spectator has no AvatarCom, yet its HUD still reads HP 100 and Ammo 0.
        Assert.Null(Avatar.GetComponent<AvatarCom>());
        Assert.Equal(("100", "0"), (Play.Text("HP"), Play.Text("Ammo")));
    }
}
