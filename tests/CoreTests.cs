/*
 * Drives the game through PlayerRun with scripted commands and reads its text output. One test
 * checks how a level pack on the Egypt world screen opens, closes and opens again over time. The
 * other checks Messenger's broadcast rules directly in this process.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class CoreTests
{
    // The open job runs its buttons' jobs one after another from level 10 down (a button shows
    // once its job starts); the pack closes on a tap and a second tap opens it again.
    [Fact]
    public void LevelPackOpensItsButtonsInOrderAndOpensAgainAfterClosing()
    {
        string output = PlayerRun.Play(PlayerRun.NewData(), "wait 0.5", "tap PlayButton", "wait 0.5", "tap EgyptWorldButton",
            "wait 1.5", "show", "wait 4.5", "tap LevelPack_1/LevelPackButton", "wait 6", "show",
            "tap LevelPack_1/LevelPackButton", "wait 1.2", "show", "wait 5", "show");
        // Each of the four `show` commands prints one line for the pack. The first comes before
        // any tap on the pack, so the pack is already opening by then.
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
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, so no other "engine" test touches
    /// these static tables mid-run.
    /// </summary>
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
        // With both listeners removed the event has none left, so a plain broadcast throws instead
        // of doing nothing.
        Assert.Throws<BroadcastException>(() => Messenger.Broadcast("CoreTests.Event"));
        Messenger.Broadcast("CoreTests.Event", MessengerMode.DONT_REQUIRE_LISTENER);
        Assert.Throws<BroadcastException>(() => Messenger<World>.Broadcast("CoreTests.Event", World.Ice));
        Messenger<World>.Broadcast("CoreTests.Event", World.Ice, MessengerMode.DONT_REQUIRE_LISTENER);
        // Neither suppressed broadcast reached a listener: the list still holds only the two
        // entries from the first broadcast.
        Assert.Equal(2, heard.Count);
    }
}
