/*
 * Tests the Training scene: a timed game started with Star that counts hits and shots into a
 * score, shooting capacity shown on a slider, and the ball's movement with a missile. A hit is
 * made by placing a 17mm bullet right on a target, and lmao's counters are then read directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TrainingTests
{
    static int Count(string name) => Engine.Objects.Count(g => g.name == name + "(Clone)");

    [Fact]
    public void AFifteenSecondGameCountsHitsAndShots()
    {
        Play.Start("Training");
        Play.Run("click Star", "frames 1");
        Assert.False(Play.Find("Star").activeSelf);
        lmao range = Play.Get<lmao>("Range");
        GameObject target = Play.Find("Target1");
        Vector3 was = target.transform.position;
        // Within one frame the bullet counts as a hit. The target moves to a new spot within 5 of
        // the origin on x and z, with y from -2 up to just under 2.
        GameObject bullet = Object.Instantiate((GameObject)Resources.Load("17mm"), was, Quaternion.identity);
        Play.Run("frames 1");
        Assert.Equal(1, range.boxhit);
        Vector3 now = target.transform.position;
        Assert.NotEqual(was, now);
        Assert.True(Mathf.Abs(now.x) <= 5 && Mathf.Abs(now.z) <= 5 && now.y >= -2 && now.y < 2);

        Play.Run("frames 1 Mouse0", "frames 10", "frames 1 Mouse0");
        Assert.Equal(2, range.totalbullets);
        // With two shots and one hit, Star shows again after 760 frames and the text ends with
        // accuracy 50% and score 50 times 1, which is 50.
        Play.Run("frames 760");
        Assert.True(Play.Find("Star").activeSelf);
        Assert.EndsWith("\n Accuracy: " + 100f * range.boxhit / 2 + "% \n Score: (Accuracy * boxes hit) = " + 100f * range.boxhit / 2 * range.boxhit, Play.Text("Score"));

        Play.Run("click Star", "frames 800");
        // After a second game and 800 frames, the score text holds no accuracy.
        Assert.DoesNotContain("Accuracy", Play.Text("Score"));
    }

    [Fact]
    public void ShootingCostsCapacityThatRefills()
    {
        Play.Start("Training");
        Slider capacity = Play.Get<Slider>("Capacity");
        Play.Run("frames 1 Mouse0", "frames 1");
        // One Mouse0 leaves the slider at 230 with one 17mm. Space then fires a second one with
        // the slider still at 230, and F fires a 42mm.
        Assert.Equal((230f, 1), (capacity.value, Count("17mm")));
        Play.Run("frames 10", "frames 1 Space", "frames 1");
        Assert.Equal((230f, 2), (capacity.value, Count("17mm")));
        Play.Run("frames 10", "frames 1 F");
        Assert.Equal(1, Count("42mm"));

        // With the Camera's Bullets cooldownLimit set to 0, Mouse0 fires again, and 30 frames
        // later the slider reads 40.
        Play.Get<Bullets>("Camera").cooldownLimit = 0;
        Play.Run("frames 10", "frames 1 Mouse0");
        Assert.Equal(2, Count("17mm"));
        Play.Run("frames 30");
        Assert.Equal(40f, capacity.value);
    }

    [Fact]
    public void TheBallRollsAndMissilesHitTheWall()
    {
        Play.Start("Training");
        Transform ball = Play.Find("Ball").transform;
        // Ten frames of W roll the ball 0.4 on z and ten of A roll it 0.4 toward negative x. Space
        // lifts it to 0.04, and P turns it to 180 degrees.
        Play.Run("frames 10 W");
        Assert.Equal(0.4f, ball.position.z, 3);
        Play.Run("frames 10 A");
        Assert.Equal(-0.4f, ball.position.x, 3);
        Play.Run("frames 1 Space");
        Assert.Equal(0.04f, ball.position.y, 3);
        Play.Run("frames 1 P");
        Assert.Equal(180f, ball.eulerAngles.y, 2);

        // L fires a missile whose velocity points along its forward axis. Sixty frames later it is
        // gone, which Unity's == reports as null.
        Play.Run("frames 1 L", "frames 1");
        GameObject missile = Play.Find("MIsil(Clone)");
        Vector3 flight = missile.GetComponent<Rigidbody>().velocity.normalized;
        Assert.True(Vector3.Distance(flight, missile.transform.forward) < 0.001f);
        Play.Run("frames 60");
        Assert.True(missile == null);
    }
}
