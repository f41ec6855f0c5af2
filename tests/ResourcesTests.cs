using System.IO;
using System.Linq;
using Xunit;

public class ResourcesTests
{
    // Level 1 of each shipped level file, loaded by SaveLoadManager.LoadLevel from Resources (the
    // data folder holds only bought stars, which open the other worlds): its wall and balls appear.
    [Theory]
    [InlineData("Egypt", "Wall_1 (3, 0)", "BallBlue_2 (-1.45, 0)", "BallBlue_4 (1.5, 2)")]
    [InlineData("UnderWater", "Wall_1 (0, 3)", "BallGreen_2 (0, -1.5)", "BallGreen_4 (-2.5, 1)")]
    [InlineData("Ice", "Wall_1 (-3, 0)", "BallBlue_2 (1, -0.45)", "BallBlue_4 (-1, -2.5)")]
    public void ShippedLevelOneLoadsItsObjects(string world, params string[] objects)
    {
        string data = PlayerRun.NewData();
        PlayerRun.WriteProgress(data, "Egypt", (0, "{\"smallsp\":300}"));
        string output = PlayerRun.Play(data, PlayerRun.ToWorld(world).Concat(new[] { "tap 1", "wait 1", "show" }).ToArray());
        Assert.Contains($"log: FileName   {world}LevelEditor", output);
        string scene = PlayerRun.After(output, "> show");
        foreach (string o in objects) Assert.Contains("  " + o, scene);
        // Only Egypt's level 1 has a tutorial: the tutorials follow the world.
        Assert.Equal(world == "Egypt", output.Contains("panel shown: TutorialPanel"));
    }
}
