/*
 * Builds small levels from JSON object entries, plays them as Egypt level 2 and checks the printed
 * output for each scriptable object: cannon, basket, door, stop ball, magnet, moving ball, and a
 * save round trip through the level editor. Lv holds the shared pieces: balls that keep a level
 * running, a reader for positions printed by `show`, and a number formatter. Tests match sound,
 * panel and position lines, often only in the part of the output after a given command.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Level objects of the tests, played as Egypt level 2 (no tutorial).
static class Lv
{
    // Two yellow balls apart: a colour that never groups, so the level keeps running.
    public static readonly string[] Keep = { PlayerRun.Obj("BallYellow_90", -5, 3), PlayerRun.Obj("BallYellow_91", 5, 3) };

    // Where the last `show` put the scene object (a name prefix: cannon balls end in their id).
    public static (float x, float y) Pos(string output, string name)
    {
        // Top-level objects print at two spaces of indent and nested parts at four, so nested
        // lines never match. The last match wins, so the newest `show` counts; with no match
        // LINQ's Last throws.
        var m = Regex.Matches(output, "^  " + name + @"\S* \((\S+), (\S+)\)", RegexOptions.Multiline).Last();
        return (float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture));
    }

    public static string Play(string[] objs, params string[] commands) => PlayerRun.PlayLevel(2, string.Join(",", objs), commands);

    /// <summary>
    /// InvariantCulture keeps a decimal point, so 0.2 is written as 0.2 and the JSON stays valid in
    /// any locale.
    /// </summary>
    public static string F(float f) => f.ToString(CultureInfo.InvariantCulture);
}

public class LevelObjectTests
{
    /// <summary>
    /// The save test compares a saved line character for character, so this key order is part of
    /// what it expects.
    /// </summary>
    const string Phys = ",\"RotationSpeed\":0,\"isDestroyable\":false,\"isDestroyThrough\":false";

    // A cannon at (0, -3) pointing up; a shot ball leaves 1.5 above it at shootForce * 50 * 0.02 a second.
    static string Cannon(float force, int count, string types) => PlayerRun.Obj("Cannon_1", 0, -3, extra: Phys +
        $",\"shootForce\":{Lv.F(force)},\"shootCount\":{count},\"shootInterval\":0.2,\"cannonRotationSpeed\":0,\"isRandomShoot\":false,\"shootBallsType\":[{types}]");

    [Fact]
    public void CannonFiresItsCountOfBallsOfTheListedTypes()
    {
        // Force 5 gives 5 units a second and the shots are 0.2 s apart, so after 2 s both balls
        // have left the muzzle at -1.5 (-3 + 1.5).
        string output = Lv.Play(Lv.Keep.Append(Cannon(5, 2, "\"BallRed\",\"BallGreen\"")).ToArray(), "wait 2", "show");
        Assert.Equal(2, Regex.Matches(output, "sound: gun_shoot").Count);
        Assert.Equal(2, Regex.Matches(output, @"^  Ball(Red|Green)_-?\d+ ", RegexOptions.Multiline).Count);
        // Red is listed first and so fired first: at the same speed it has flown longer and is
        // higher.
        Assert.True(Lv.Pos(output, "BallRed_").y > Lv.Pos(output, "BallGreen_").y);
        Assert.True(Lv.Pos(output, "BallGreen_").y > -1.5f);
    }

    // A ball that leaves the basket is let go: it is full only when it holds two at once.
    [Fact]
    public void RollUpLevelCompletesWhenItsBasketIsFull()
    {
        // Blue 2 goes in and back out, then blue 3 goes in alone. Only when blue 2 comes back do
        // two sit in the basket at once.
        string output = Lv.Play(new[] { PlayerRun.Obj("Basket_1", 0, -3, extra: Phys + ",\"basketBallTypeString\":\"BallBlue\",\"basketBallCount\":2,\"MiddlePartCount\":0"),
            PlayerRun.Obj("BallBlue_2", 3, 3), PlayerRun.Obj("BallBlue_3", -3, 3) }, "wait 2", "move BallBlue_2 0 -2.6", "wait 0.5", "move BallBlue_2 3 3", "wait 0.5",
            "move BallBlue_3 0 -2.6", "wait 1.5", "move BallBlue_2 0.1 -2.5", "wait 1.5");
        string before = PlayerRun.After(output, "> tap 2").Split("> move BallBlue_2 0.1")[0];
        Assert.Contains("sound: ball_in_cont", before);
        Assert.Contains("sound: ball_out_cont", before);
        Assert.DoesNotContain("panel shown: LevelComplete", before);
        string after = PlayerRun.After(output, "> move BallBlue_2 0.1");
        Assert.Contains("sound: ball_in_cont", after);
        Assert.Contains("panel shown: LevelComplete", after);
    }

    [Fact]
    public void TappedDoorWingsSlideToTheArrowsAndBack()
    {
        // The wings sit 0.75 either side of the door and their arrows 2.25. A timeToOpen of 0.5 is
        // shorter than each 1 s wait, so every slide has ended by the next show.
        string output = Lv.Play(Lv.Keep.Append(PlayerRun.Obj("Door_1", 0, 2, extra: Phys + "," + PlayerRun.Obj("Left", -0.75f, 2) + "," + PlayerRun.Obj("LeftArrow", -2.25f, 2) + ","
            + PlayerRun.Obj("Right", 0.75f, 2) + "," + PlayerRun.Obj("RightArrow", 2.25f, 2) + ",\"doorOpen\":false,\"timeToOpen\":0.5")).ToArray(),
            "tap Door_1/Left", "wait 1", "show", "tap Door_1/Left", "wait 1", "show");
        Assert.Equal(2, Regex.Matches(output, "sound: door_onoff").Count);
        string[] shows = output.Split("> show").Skip(1).ToArray();
        // The wings print as nested lines at four spaces, Left then Right. The first tap puts them
        // on the arrows; the second brings them back.
        Assert.Contains("    Left (-2.25, 2)\n    Right (2.25, 2)", shows[0]);
        Assert.Contains("    Left (-0.75, 2)\n    Right (0.75, 2)", shows[1]);
    }

    // The stop ball is fired slowly from a cannon (0.2 a second) and pressed where it flies.
    [Fact]
    public void PressedStopBallStaysWhereItIs()
    {
        // At 48 pixels a unit around the centre (512, 384), pixel (512, 326) is about (0, -1.2).
        // After 1 s at 0.2 a second the ball is near -1.3, so the press lands on it.
        string output = Lv.Play(Lv.Keep.Append(Cannon(0.2f, 1, "\"BallStop\"")).ToArray(),
            "wait 1", "show", "point 512 326", "press", "release", "show", "wait 2", "show");
        Assert.Contains("sound: stop_onoff", output);
        string[] shows = output.Split("> show").Skip(1).ToArray();
        Assert.True(Lv.Pos(shows[1], "BallStop_").y > Lv.Pos(shows[0], "BallStop_").y);
        // shows[1] is taken right after the release and shows[2] 2 s later. Equal positions mean
        // the ball no longer moves.
        Assert.Equal(Lv.Pos(shows[1], "BallStop_"), Lv.Pos(shows[2], "BallStop_"));
    }

    [Fact]
    public void MagnetThatIsOnPullsAMetalBallCloser()
    {
        string output = Lv.Play(Lv.Keep.Concat(new[] { PlayerRun.Obj("BallMagnet_1", 0, 0, extra: Phys + ",\"isFree\":false"), PlayerRun.Obj("BallMetall_2", 3, 0) }).ToArray(),
            "wait 0.5", "show", "tap BallMagnet_1", "wait 0.3", "show");
        Assert.Contains("sound: magnet_on", output);
        // Before the tap the metal ball is still exactly at its start, so the magnet pulls nothing
        // until it is on.
        Assert.Equal((3f, 0f), Lv.Pos(PlayerRun.After(output, "> wait 0.5").Split("> tap")[0], "BallMetall_2"));
        var (x, y) = Lv.Pos(output, "BallMetall_2");
        // After 0.3 s the ball has moved toward the magnet at x = 0 but not reached it. Both lie
        // on y = 0, so y stays 0.
        Assert.InRange(x, 0.5f, 2.9f);
        Assert.Equal(0f, y);
    }

    [Fact]
    public void MovingBallFollowsThePointerWhileHeld()
    {
        // Screen (608, 432) is the scene's (2, 1): 48 pixels a unit around the centre.
        string output = Lv.Play(Lv.Keep.Append(PlayerRun.Obj("BallMove_1", 0, 0)).ToArray(),
            "press BallMove_1", "point 608 432", "wait 0.2", "show", "release", "point 512 384", "wait 0.2", "show");
        Assert.Contains("sound: moveball_actived", output);
        Assert.Contains("sound: moveball_on_off", output);
        string[] shows = output.Split("> show").Skip(1).ToArray();
        Assert.Equal((2f, 1f), Lv.Pos(shows[0], "BallMove_1"));
        // The second show comes after the release and a pointer move to the centre, (0, 0). The
        // ball stays at (2, 1), so it follows only while held.
        Assert.Equal((2f, 1f), Lv.Pos(shows[1], "BallMove_1"));
    }

    // All six loaded in the editor and saved back by its Test level button: the same line.
    [Fact]
    public void LevelWithAllSixSavesAndLoadsBackTheSame()
    {
        string plain = ",\"eulerAngles\":[0,0,0],\"localScale\":[1,1,1]";
        string level = "{" + string.Join(",",
            "\"Cannon_1\":{\"position\":[-3,-3,0],\"eulerAngles\":[0,0,90],\"localScale\":[1,1,1]" + Phys + ",\"shootForce\":2.5,\"shootCount\":3,\"shootInterval\":0.5,\"cannonRotationSpeed\":10,\"isRandomShoot\":false,\"shootBallsType\":[\"BallRed\",\"BallGreen\"]}",
            "\"Basket_2\":{\"position\":[3,-3,0]" + plain + Phys + ",\"basketBallTypeString\":\"BallRed\",\"basketBallCount\":2,\"MiddlePartCount\":2}",
            "\"Door_3\":{\"position\":[0,3,0]" + plain + Phys + ",\"Left\":{\"position\":[-0.75,3,0]" + plain + "},\"LeftArrow\":{\"position\":[-2.5,3,0]" + plain
                + "},\"Right\":{\"position\":[0.75,3,0]" + plain + "},\"RightArrow\":{\"position\":[2.5,3,0]" + plain + "},\"doorOpen\":true,\"timeToOpen\":1.5}",
            "\"BallStop_4\":{\"position\":[-1,0,0]" + plain + Phys + ",\"isFree\":true}",
            "\"BallMagnet_5\":{\"position\":[1,0,0]" + plain + Phys + ",\"isFree\":false}",
            "\"BallMove_6\":{\"position\":[0,-1.5,0]" + plain + Phys + "}",
            "\"BGColor\":{\"Red\":255,\"Green\":255,\"Blue\":255},\"TimerStars\":{\"1\":100,\"2\":80,\"3\":60,\"4\":50,\"5\":40},\"rotateSensor\":0") + "}";
        string data = PlayerRun.NewData();
        PlayerRun.WriteLevels(data, "Egypt", (2, level));
        // The `show` comes before the Test level tap, so the object lines checked next come from
        // the editor's loaded copy.
        string output = PlayerRun.Play(data, PlayerRun.ToWorld("Egypt").Concat(new[] { "tap EditorModeCheckBox", "tap 2", "wait 1", "show", "tap TestLevelButton", "wait 0.5" }).ToArray());
        foreach (string o in new[] { "Cannon_1 (-3, -3) 90°", "Basket_2 (3, -3)", "Door_3 (0, 3)", "BallStop_4 (-1, 0)", "BallMagnet_5 (1, 0)", "BallMove_6 (0, -1.5)" })
            Assert.Contains(o, output);
        // The editor file's line at index 2 holds level 2. Matching the input exactly means key
        // order and number forms such as -0.75 and 2.5 must come back unchanged.
        Assert.Equal(level, File.ReadAllLines(Path.Combine(data, "EgyptLevelEditor.txt"))[2]);
    }
}
