/*
 * Tests the Menu-to-Arena flow over Photon: joining and spawning, cancelling, the delayed-start
 * countdown as others join and leave, a full room, the saved role choice, the singletons after
 * disconnecting, and the chat texts. DelayedRoom turns on delayStart in the shared
 * MultiplayerSettings before Start is clicked, so the player waits in a room in the Menu instead
 * of loading the Arena.
 */
using System.IO;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LobbyTests
{
    static string Scene => SceneManager.GetActiveScene().name;

    static void DelayedRoom()
    {
        Play.Start();
        // delayStart is set after Play.Start loads the Menu but before the click, so the room
        // joined by Start waits for a countdown.
        MultiplayerSettings.multiplayerSetting.delayStart = true;
        Play.Run("frames 1", "click Start", "frames 1");
    }

    [Fact]
    public void ConnectAndPlayPutsTheAvatarAtItsSpawnPoint()
    {
        AvatarCom avatar = Play.Arena(0);
        Assert.Equal("Arena", Scene);
        Assert.StartsWith("Room", PhotonNetwork.CurrentRoom.Name);
        // The lone first player is on team 1, and teamnum already reads 2.
        Assert.Equal(1, Play.Get<PhotonPlayer>("PhotonNetworkPlayer(Clone)").myTeam);
        Assert.Equal(2, gamesetup.GS.teamnum);
        Assert.Equal(Play.Find("OtherSPP0").transform.position, avatar.transform.position);
        Assert.Equal("200", Play.Text("HP"));
    }

    [Fact]
    public void CancelLeavesTheRoom()
    {
        DelayedRoom();
        Assert.NotNull(PhotonNetwork.CurrentRoom);
        Assert.False(Play.Find("Start").activeSelf);
        Play.Run("click Cancel");
        Assert.Null(PhotonNetwork.CurrentRoom);
        Assert.True(Play.Find("Start").activeSelf);
        Assert.False(Play.Find("Cancel").activeSelf);
    }

    [Fact]
    public void DelayedStartCountsDownOnceASecondPlayerComes()
    {
        DelayedRoom();
        // Alone, with carol joining for 200 frames and leaving, the room stays in the Menu. With
        // bob, 490 frames still leave it in the Menu, but 15 more load the Arena and close the
        // room.
        Play.Run("frames 600", "join carol", "frames 200", "leave carol", "frames 600");
        Assert.Equal("Menu", Scene);
        Play.Run("join bob", "frames 490");
        Assert.Equal("Menu", Scene);
        Play.Run("frames 15");
        Assert.Equal("Arena", Scene);
        Assert.False(PhotonNetwork.CurrentRoom.IsOpen);

        // bob leaving after the start is logged as his name followed by ragequit.
        Assert.Contains("bobragequit.", Play.Logged("leave bob"));
    }

    [Fact]
    public void AFullRoomRunsTheSixSecondCountdown()
    {
        DelayedRoom();
        // Five joins make six players, which closes the room at once. The Arena loads between 290
        // and 305 frames, six seconds at 50 frames a second.
        Play.Run("join p2", "join p3", "join p4", "join p5", "join p6");
        Assert.False(PhotonNetwork.CurrentRoom.IsOpen);
        Play.Run("frames 290");
        Assert.Equal("Menu", Scene);
        Play.Run("frames 15");
        Assert.Equal("Arena", Scene);
    }

    [Fact]
    public void RoleChoiceIsKeptAcrossRuns()
    {
        Play.Start();
        // Without the prefs file the role falls back to 0, and the first frame already writes
        // MyChar.
        File.Delete(PlayerPrefs.file);
        Play.Run("frames 1");
        Assert.Equal(0, Playerinfo.PI.role);
        Assert.True(PlayerPrefs.HasKey("MyChar"));

        Play.Run("click Role3");
        Assert.Equal(3, Playerinfo.PI.role);
        Assert.Equal(3, PlayerPrefs.GetInt("MyChar"));

        // A fresh start reads MyChar back, so clicking Start with no role click gives role 3's 300
        // HP.
        Play.Start();
        Play.Run("frames 1", "click Start", "frames 2");
        Assert.Equal(300, Play.Get<AvatarSetup>("PlayerAvatar(Clone)").HP);
    }

    [Fact]
    public void SingletonsSurviveTheWayBackToTheMenu()
    {
        Play.Arena(0);
        MultiplayerSettings settings = MultiplayerSettings.multiplayerSetting;
        Phoom room = Phoom.room;
        Playerinfo info = Playerinfo.PI;
        Play.Run("frames 1 Escape", "click Disconnect", "frames 3");
        Assert.Equal("Menu", Scene);
        // MultiplayerSettings stays one and the same object across the return, while Phoom and
        // Playerinfo are replaced by new objects.
        Assert.Single(Engine.Objects, g => g.GetComponent<MultiplayerSettings>() != null);
        Assert.Same(settings, MultiplayerSettings.multiplayerSetting);
        Assert.NotSame(room, Phoom.room);
        Assert.NotSame(info, Playerinfo.PI);
        Assert.True(Play.Find("Start").activeSelf);
        Play.Run("click Start", "frames 2");
        Assert.Equal("Arena", Scene);
    }

    [Fact]
    public void ChatPartsShowTheChannelAndTheAppIdWarning()
    {
        Play.Start();
        Play.Run("frames 1", "click General");
        Assert.Equal("General", Play.Text("ChatWindow"));
        Assert.StartsWith("<Color=Red>WARNING:</Color>", Play.Text("ChatWarning"));
        // Once AppIdChat has a value, the warning text is empty on the next frame.
        PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat = "an-app-id";
        Play.Run("frames 1");
        Assert.Equal("", Play.Text("ChatWarning"));
    }
}
