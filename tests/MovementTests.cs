/*
 * Tests movement in the Arena: walking and running, the drone's flight, the hero's detached view,
 * and mouse look with the scope. Moved records the position, runs one command and returns the
 * displacement, so each assert measures that command alone.
 */
using System.Linq;
using Photon.Pun;
using UnityEngine;
using Xunit;

public class MovementTests
{
    static Vector3 Moved(Component avatar, string command)
    {
        Vector3 from = avatar.transform.position;
        Play.Run(command);
        return avatar.transform.position - from;
    }

    [Fact]
    public void WalkingFollowsTheFacingAndRunsWithShift()
    {
        AvatarCom avatar = Play.Arena(0);
        // 50 frames of W move the avatar 2 units on z, 0.04 a frame. LeftShift doubles this to 4,
        // and y stays at 0.
        Assert.Equal(2f, Moved(avatar, "frames 50 W").z, 3);
        Assert.Equal(-2f, Moved(avatar, "frames 50 S").z, 3);
        Assert.Equal(4f, Moved(avatar, "frames 50 W LeftShift").z, 3);
        Assert.Equal(2f, Moved(avatar, "frames 50 D").x, 3);
        Assert.Equal(0f, avatar.transform.position.y);
        // On role 0, G leaves Playermovement attached.
        Play.Run("frames 1 G");
        Assert.False(avatar.GetComponent<Playermovement>().detached);
    }

    [Fact]
    public void TheDroneFliesWithQAndE()
    {
        AvatarCom drone = Play.Arena(2);
        // In 10 frames the drone moves 0.2 on one axis per key: Q raises it, E lowers it, W moves
        // it forward on z and A moves it toward negative x.
        Assert.Equal(0.2f, Moved(drone, "frames 10 Q").y, 3);
        Assert.Equal(0.2f, Moved(drone, "frames 10 W").z, 3);
        Assert.Equal(-0.2f, Moved(drone, "frames 10 A").x, 3);
        Assert.Equal(-0.2f, Moved(drone, "frames 10 E").y, 3);
    }

    [Fact]
    public void TheHeroDetachesWithG()
    {
        AvatarCom hero = Play.Arena(3);
        // bob joins and spawns at (0, 3, -30), giving a second avatar whose detached flag must
        // stay false when this player presses G.
        Play.Run("join bob", "spawn bob 0 3 -30", "frames 2");
        ArtilleryMode other = Engine.Objects.Last(g => g.name == "PlayerAvatar(Clone)").GetComponent<ArtilleryMode>();
        other.GetComponent<PhotonView>().RPC("RPC_AddChar", RpcTarget.All, 3); // bob's own, after this copy's Start
        Play.Run("frames 1 G");
        Assert.True(hero.GetComponent<camerafollow>().detached);
        Assert.False(other.detached);
        // Detached, W no longer moves the hero, x reads 359 degrees and ten frames of D turn y to
        // 1 degree. A second G reattaches the hero, zeroes the view's local angles, and W moves it
        // more than 0.3 on z.
        Assert.Equal(Vector3.zero, Moved(hero, "frames 10 W"));
        Assert.Equal(359f, hero.transform.eulerAngles.x, 2);
        Play.Run("frames 10 D");
        Assert.Equal(1f, hero.transform.eulerAngles.y, 2);
        Play.Run("frames 1 G");
        Assert.False(hero.GetComponent<Playermovement>().detached);
        Assert.Equal(Vector3.zero, hero.GetComponent<camerafollow>().PlayerView.transform.localEulerAngles);
        Assert.True(Moved(hero, "frames 10 W").z > 0.3f);
    }

    [Fact]
    public void TheMouseTurnsTheViewAndRightClickCyclesTheScope()
    {
        AvatarCom avatar = Play.Arena(0);
        // MouseX=10 turns y by 20 degrees and MouseY=-30 tilts x to 45. A value that is not a
        // number is logged as No key and leaves the angle as it was.
        Play.Run("frames 1 MouseX=10");
        Assert.Equal(20f, avatar.transform.eulerAngles.y, 2);
        Play.Run("frames 1 MouseY=-30");
        Assert.Contains("No key MouseX=ten", Play.Logged("frames 1 MouseX=ten"));
        Assert.Equal(45f, avatar.transform.eulerAngles.x, 2);

        camerafollow view = avatar.GetComponent<camerafollow>();
        // Each Mouse1 steps the zoom field of view through 15, 10 and 7.5 with the Scope showing,
        // and a fourth press hides it.
        foreach (float fov in new[] { 15f, 10f, 7.5f })
        {
            Play.Run("frames 1 Mouse1", "frames 1");
            Assert.Equal(fov, view.ZoomView.fieldOfView);
            Assert.True(Play.Find("Scope").activeSelf);
        }
        Play.Run("frames 1 Mouse1");
        Assert.False(Play.Find("Scope").activeSelf);
    }
}
