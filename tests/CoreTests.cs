using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Levels that the tests write as Egypt level 2 (no tutorial), played from the level screen.
static class Lv
{
    public static string Obj(string name, float x, float y, string extra = "") =>
        $"\"{name}\":{{\"position\":[{F(x)},{F(y)},0],\"eulerAngles\":[0,0,0],\"localScale\":[1,1,1]{extra}}}";

    // Two yellow balls apart: a colour that never groups, so the level keeps running.
    public static readonly string[] Keep = { Obj("BallYellow_90", -5, 3), Obj("BallYellow_91", 5, 3) };

    public static string Play(string[] objs, params string[] commands)
    {
        string data = PlayerRun.NewData();
        PlayerRun.WriteLevels(data, "Egypt", (2, "{" + string.Join(",", objs) + "}"));
        return PlayerRun.Play(data, PlayerRun.ToWorld("Egypt").Concat(new[] { "tap 2", "wait 1" }).Concat(commands).ToArray());
    }

    // Where the last `show` put the scene object (a name prefix: cannon balls end in their id).
    public static (float x, float y) Pos(string output, string name)
    {
        var m = Regex.Matches(output, "^  " + name + @"\S* \((\S+), (\S+)\)", RegexOptions.Multiline).Last();
        return (float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture));
    }

    public static string F(float f) => f.ToString(CultureInfo.InvariantCulture);
}

public class CoreTests
{
    [Fact]
    public void TouchingBallsOfOneColourBlinkAndGo_GroupWithOneApartStays()
    {
        string output = Lv.Play(new[] {
            Lv.Obj("BallBlue_1", -3, 0), Lv.Obj("BallBlue_2", -2.1f, 0), Lv.Obj("BallBlue_3", -2.55f, 0.8f),
            Lv.Obj("BallRed_4", 1, 0), Lv.Obj("BallRed_5", 1.9f, 0), Lv.Obj("BallRed_6", 3, 3) },
            "show", "wait 2", "show");
        Assert.Contains("sound: balls_glowing", output);
        Assert.Contains("  BallBlue_3 (", output);
        string after = PlayerRun.After(output, "> wait 2");
        Assert.Contains("sound: balls_actived", after);
        Assert.DoesNotContain("BallBlue", after);
        foreach (string red in new[] { "BallRed_4 (1, 0)", "BallRed_5 (1.9, 0)", "BallRed_6 (3, 3)" }) Assert.Contains(red, after);
    }

    // The open job runs its buttons' jobs one after another from level 10 down (a button shows
    // once its job starts); the pack closes on a tap and a second tap opens it again.
    [Fact]
    public void LevelPackOpensItsButtonsInOrderAndOpensAgainAfterClosing()
    {
        string output = PlayerRun.Play(PlayerRun.NewData(), "wait 0.5", "tap PlayButton", "wait 0.5", "tap EgyptWorldButton",
            "wait 1.5", "show", "wait 4.5", "tap LevelPack_1/LevelPackButton", "wait 6", "show",
            "tap LevelPack_1/LevelPackButton", "wait 1.2", "show", "wait 5", "show");
        string[] packs = output.Split('\n').Where(l => l.StartsWith("pack LevelPack_1")).ToArray();
        Assert.Equal(4, packs.Length);
        Assert.EndsWith("opening, stars 0, buttons: 9 10", packs[0]);
        Assert.EndsWith("floating, stars 0", packs[1]);
        Assert.EndsWith("opening, stars 0, buttons: 9 10", packs[2]);
        Assert.EndsWith("opened, stars 0, buttons: 1 2 3 4 5 6 7 8 9 10", packs[3]);
    }
}

// In-process: Messenger's tables are static.
[Collection("engine")]
public class MessengerTests
{
    [Fact]
    public void BroadcastThatNobodyHearsFailsUnlessDontRequireListener()
    {
        var heard = new System.Collections.Generic.List<string>();
        Callback first = () => heard.Add("first"), second = () => heard.Add("second");
        Messenger.AddListener("CoreTests.Event", first);
        Messenger.AddListener("CoreTests.Event", second);
        Messenger.Broadcast("CoreTests.Event");
        Assert.Equal(new[] { "first", "second" }, heard);
        Messenger.RemoveListener("CoreTests.Event", first);
        Messenger.RemoveListener("CoreTests.Event", second);
        Assert.Throws<BroadcastException>(() => Messenger.Broadcast("CoreTests.Event"));
        Messenger.Broadcast("CoreTests.Event", MessengerMode.DONT_REQUIRE_LISTENER);
        Assert.Throws<BroadcastException>(() => Messenger<World>.Broadcast("CoreTests.Event", World.Ice));
        Messenger<World>.Broadcast("CoreTests.Event", World.Ice, MessengerMode.DONT_REQUIRE_LISTENER);
        Assert.Equal(2, heard.Count);
    }
}
