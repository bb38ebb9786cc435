using System.IO;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    [Fact]
    public void RoleChoiceIsKeptAcrossRuns()
    {
        Play.Start();
        File.Delete(PlayerPrefs.file);
        Play.Run("frames 1");
        Assert.Equal(0, Playerinfo.PI.role);
        Assert.True(PlayerPrefs.HasKey("MyChar"));

        Play.Run("click Role3");
        Assert.Equal(3, Playerinfo.PI.role);
        Assert.Equal(3, PlayerPrefs.GetInt("MyChar"));

        Play.Start();
        Play.Run("frames 1");
        Assert.Equal(3, Playerinfo.PI.role);
    }
}
