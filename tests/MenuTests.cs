/*
 * Plays the menus end to end through PlayerRun: pause and retry, the level complete and level fail
 * panels, the next-level rules, star totals that open worlds and packs, purchases and credits.
 * Tests first seed the data folder with level files and progress lines. Afterwards they read both
 * the printed output and the saved progress files. PurchaseTests instead builds the Main scene in
 * this process and raises store receipts itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests
{
    // One blue ball: the level never ends by itself; a turn past 10 degrees fails it.
    internal const string Ball = "{\"BallBlue_1\":{\"position\":[-2,0,0],\"eulerAngles\":[0,0,0],\"localScale\":[1,1,1]},\"rotateSensor\":10}";
    // Drags the round field a quarter turn (turns the scene camera).
    static readonly string[] Drag = { "point 700 384", "press", "point 690 450", "wait 0.3", "release", "wait 0.3" };

    /// <summary>
    /// Splices command arrays and single commands into one list, in order: Cmds(Drag, "tap 7")
    /// gives the six drag steps, then "tap 7". Any other kind of part fails the string cast.
    /// </summary>
    static string[] Cmds(params object[] parts) =>
        parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();

    // The star packs' store ids, as InApp holds them.
    internal static readonly string[] Skus = new[] { "smallsp", "mediumsp", "largesp", "blackholessp" }
        .Select(f => (string)typeof(InApp).GetField(f, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).ToArray();

    /// <summary>
    /// The line at index n of a world's LevelData file holds level n. Index 0 holds the world-wide
    /// record, such as bought star counts or the Completed tally.
    /// </summary>
    internal static string Line(string data, string world, int n) => File.ReadAllLines(Path.Combine(data, world + "LevelData.txt"))[n];

    [Fact]
    public void PauseShowsThePauseMenuAndRetryReloadsTheLevel()
    {
        string data = PlayerRun.NewData();
        PlayerRun.WriteLevels(data, "Egypt", (2, Ball));
        // The ball is moved to (3, 3) while paused, so finding it back at (-2, 0) after Retry
        // shows the level was read again from its file.
        string output = PlayerRun.Play(data, Cmds(PlayerRun.ToWorld("Egypt"), "tap 2", "wait 1", "tap PauseButton", "show",
            "move BallBlue_1 3 3", "tap PausePanel/RetryButton", "wait 1", "show"));
        string paused = PlayerRun.After(output, "> tap PauseButton");
        Assert.Contains("panel hidden: InGamePanel", paused);
        Assert.Contains("panel PausePanel: buttons BackButton RetryButton MainMenuButton SelectLevelButton NextLevelButton", paused);
        string retried = PlayerRun.After(output, "> tap PausePanel/RetryButton");
        Assert.Contains("panel shown: InGamePanel", retried);
        Assert.Contains("panel hidden: PausePanel", retried);
        Assert.Contains("BallBlue_1 (-2, 0)", retried);
    }

    [Fact]
    public void LevelCompleteShowsScoreTimeAndStarsOneByOneAndSavesProgress()
    {
        string data = PlayerRun.NewData();
        // The Ice record starts at 10 finished levels, so the finish below is the 11th.
        PlayerRun.WriteLevels(data, "Egypt", (7, "{\"TimerStars\":{\"1\":9,\"2\":9,\"3\":9,\"4\":0,\"5\":0}}"));
        // Level 8 already has a best time of 1 s, which the later run must not replace.
        PlayerRun.WriteProgress(data, "Egypt", (8, "{\"Time\":1,\"Stars\":3}"));
        PlayerRun.WriteProgress(data, "Ice", (0, "{\"Completed\":10}"));
        // Sixteen waits of 0.25 s cover 4 s in small steps, so the output can be split per step to
        // see when each star appears.
        string output = PlayerRun.Play(data, Cmds(PlayerRun.ToWorld("Egypt"), "tap 7", Enumerable.Repeat("wait 0.25", 16).ToArray(), "show",
            "tap CloseTapjoyBannerButton", "tap LevelCompleteBestPanel/RetryButton", "wait 4.5",
            "tap NextLevelButton", "wait 4", "show", "tap LevelCompletePanel/SelectLevelButton", "wait 0.5"));
        // The 11th finished level: the Tapjoy banner instead of an ad; a new best time; 3 stars in time.
        string first = output.Substring(0, output.IndexOf("> tap CloseTapjoyBannerButton"));
        Assert.Contains("panel shown: TapjoyBannerPanel", first);
        Assert.Contains("panel hidden: InGamePanel", first);
        Assert.DoesNotContain("ad: interstitial", first);
        Assert.Matches("panel LevelCompleteBestPanel: score=\"75\" time=\"0:0[12]\"", first);
        string[] waits = first.Split("> wait 0.25");
        // Each quarter-second chunk holds at most one star line, so the stars never appear
        // together.
        Assert.All(waits, w => Assert.True(Regex.Matches(w, "panel shown: Star_").Count <= 1));
        // Joining the star digits in output order gives "123": stars 1, 2 and 3, in that order and
        // no others.
        Assert.Equal("123", string.Concat(Regex.Matches(first, "panel shown: Star_(\\d)").Select(m => m.Groups[1].Value)));
        Assert.Contains("panel hidden: TapjoyBannerPanel", output);
        // Retry plays it again, the 12th: an ad. Next level plays level 8, whose best (1 s) stays.
        string retry = PlayerRun.After(output, "> tap LevelCompleteBestPanel/RetryButton");
        Assert.Matches("panel shown: InGamePanel(.|\n)*ad: interstitial(.|\n)*panel shown: LevelComplete(Best)?Panel(.|\n)*> tap NextLevelButton", retry);
        // Level 8's new time is 1 or 2 s, so its best stays at 0:01.
        Assert.Matches("panel LevelCompletePanel: score=\"125\" time=\"0:0[12]\" score_best=\"125\" time_best=\"0:01\"", PlayerRun.After(retry, "> tap NextLevelButton"));
        Assert.Contains("panel shown: SelectLevelPanel", PlayerRun.After(output, "> tap LevelCompletePanel/SelectLevelButton"));
        Assert.Matches("{\"Time\":[12],\"Stars\":3}", Line(data, "Egypt", 7));
        // Level 8 keeps its 1 s time while its stars rise from 3 to 5.
        Assert.Equal("{\"Time\":1,\"Stars\":5}", Line(data, "Egypt", 8));
        // Three finishes (level 7, its retry, level 8) take the count from 10 to 13.
        Assert.Equal("{\"Completed\":13}", Line(data, "Ice", 0));
    }

    [Fact]
    public void NextLevelGoesToTheLevelScreenWhenTheNextPackIsLockedAndAfterLevel30()
    {
        string data = PlayerRun.NewData(), data30 = PlayerRun.NewData();
        PlayerRun.WriteLevels(data, "Egypt");
        // No progress is written, so finishing level 10 meets a locked next pack.
        string locked = PlayerRun.Play(data, Cmds(PlayerRun.ToWorld("Egypt"), "tap 10", "wait 3",
            "tap LevelCompleteBestPanel/NextLevelButton", "wait 1"));
        PlayerRun.WriteLevels(data30, "Egypt");
        PlayerRun.WriteProgress(data30, "Egypt", (1, "{\"Time\":2,\"Stars\":5}"), (2, "{\"Time\":2,\"Stars\":5}"), (3, "{\"Time\":2,\"Stars\":5}"), (4, "{\"Time\":2,\"Stars\":5}"));
        // Level 30 is the last level, reached through pack 3.
        string last = PlayerRun.Play(data30, Cmds(PlayerRun.ToWorld("Egypt"), "tap LevelPack_3/LevelPackButton", "wait 7", "tap 30", "wait 1",
            "tap TutorialPanel/CloseButton", "wait 3", "tap LevelCompleteBestPanel/NextLevelButton", "wait 1"));
        foreach (string o in new[] { locked, last })
        {
            string next = PlayerRun.After(o, "> tap LevelCompleteBestPanel/NextLevelButton");
            Assert.Contains("panel shown: SelectLevelPanel", next);
            // No InGamePanel line after Next level means no level was started.
            Assert.DoesNotContain("InGamePanel", next);
        }
        // Level 30's result was saved, so the run did finish it before Next level fell back.
        Assert.Equal("{\"Time\":2,\"Stars\":5}", Line(data30, "Egypt", 30));
    }

    [Fact]
    public void LevelFailOffersRetrySelectLevelAndNextLevel()
    {
        string data = PlayerRun.NewData();
        PlayerRun.WriteLevels(data, "Egypt", (7, Ball));
        string output = PlayerRun.Play(data, Cmds(PlayerRun.ToWorld("Egypt"), "tap 7", "wait 1", Drag,
            "tap LevelFailPanel/RetryButton", "wait 1", "show", Drag,
            "tap LevelFailPanel/SelectLevelButton", "wait 3", "tap 7", "wait 1", Drag,
            "tap LevelFailPanel/NextLevelButton", "wait 4"));
        Assert.Equal(3, Regex.Matches(output, "panel shown: LevelFailPanel").Count);
        string retry = PlayerRun.After(output, "> tap LevelFailPanel/RetryButton");
        Assert.Contains("panel hidden: LevelFailPanel", retry);
        // The cut ends at the next pointer command, so the ball is checked at its start before the
        // second drag can move it.
        Assert.Contains("BallBlue_1 (-2, 0)", retry.Substring(0, retry.IndexOf("> point")));
        Assert.Contains("panel shown: SelectLevelPanel", PlayerRun.After(output, "> tap LevelFailPanel/SelectLevelButton"));
        // Next level from the fail panel plays level 8 through to its end panel, and its result is
        // saved.
        Assert.Contains("panel shown: LevelCompleteBestPanel", PlayerRun.After(output, "> tap LevelFailPanel/NextLevelButton"));
        Assert.Matches("{\"Time\":[12],\"Stars\":5}", Line(data, "Egypt", 8));
    }

    [Fact]
    public void EarnedAndBoughtStarsOpenWorldsAndPacksAndLastAcrossARestart()
    {
        string data = PlayerRun.NewData();
        PlayerRun.WriteLevels(data, "Egypt");
        // 30 bought stars in Egypt's record plus five Ice levels at 5 stars make the 55 shown
        // first.
        PlayerRun.WriteProgress(data, "Egypt", (0, "{\"smallsp\":30}"));
        PlayerRun.WriteProgress(data, "Ice", Enumerable.Range(1, 5).Select(i => (i, "{\"Time\":9,\"Stars\":5}")).ToArray());
        string first = PlayerRun.Play(data, "wait 0.5", "tap PlayButton", "wait 0.5", "show", "tap EgyptWorldButton", "wait 6",
            "tap 2", "wait 4", "tap LevelCompleteBestPanel/SelectLevelButton", "wait 0.5", "tap SelectLevelPanel/BackButton", "wait 0.5", "show");
        Assert.Contains("totalStarsInAllWorld=\"55\"", first);
        // At 55 stars the UnderWater button is disabled. Finishing Egypt level 2 brings the total
        // to 60, which enables it.
        Assert.Contains("UnderWaterWorldButton(disabled)", first.Substring(0, first.IndexOf("> tap EgyptWorldButton")));
        string again = PlayerRun.Play(data, "wait 0.5", "tap PlayButton", "wait 0.5", "show", "tap UnderWaterWorldButton", "wait 6", "show",
            "tap 2", "wait 3");
        // The same checks hold right after the win and in a second run on the same data folder, so
        // the stars were saved.
        foreach (string o in new[] { PlayerRun.After(first, "> tap SelectLevelPanel/BackButton"), again })
        {
            Assert.Contains("totalStarsInAllWorld=\"60\"", o);
            Assert.Contains("UnderWaterWorldButton IceWorldButton(disabled)", o);
        }
        // UnderWater's first pack is open with no stars; later packs list their star costs.
        Assert.Contains("LevelPack_1: levels 1-10, at Point_0, opened, stars 0, buttons", again);
        Assert.Contains("locked (100 stars)", again);
        Assert.Contains("locked (125 stars)", again);
        // In UnderWater the end panel comes straight from the model, once.
        Assert.Single(Regex.Matches(again, "panel shown: LevelCompleteBestPanel"));
    }

    [Fact]
    public void UnpaidPurchasesGrantNothing()
    {
        string data = PlayerRun.NewData();
        string output = PlayerRun.Play(data, "wait 0.5", "tap PlayButton", "wait 0.5", "tap InAppButton", "wait 0.5",
            "tap SmallSPButton", "tap MediumSPButton", "tap LargeSPButton", "tap BlackHolesSPButton", "tap InAppPanel/BackButton", "wait 0.5", "show");
        // Each tapped pack fails without payment, one line per store id.
        foreach (string sku in Skus)
            Assert.Contains("purchase failed: " + sku, output);
        Assert.Contains("totalStarsInAllWorld=\"0\"", PlayerRun.After(output, "> tap InAppPanel/BackButton"));
        // A failed purchase writes no Egypt data file at all.
        Assert.False(File.Exists(Path.Combine(data, "EgyptLevelData.txt")));
    }

    [Fact]
    public void CreditsShowAndBackReturnsToTheMainMenu()
    {
        string output = PlayerRun.Play(PlayerRun.NewData(), "wait 0.5", "tap CreditsButton", "wait 0.5", "show", "tap CreditsPanel/BackButton", "wait 0.5");
        Assert.Contains("panel hidden: MainMenuPanel", PlayerRun.After(output, "> tap CreditsButton"));
        Assert.Contains("panel CreditsPanel: CreditsText=", output);
        string back = PlayerRun.After(output, "> tap CreditsPanel/BackButton");
        Assert.Contains("panel shown: MainMenuPanel", back);
        Assert.Contains("panel hidden: CreditsPanel", back);
    }
}

// The paid receipt can't come from a player command: the Main scene is built here and the test raises it.
[Collection("engine")]
public class PurchaseTests
{
    [Fact]
    public void PaidReceiptsGrantStarsAndBlackHoleDeletes()
    {
        string data = PlayerRun.NewData();
        // Drops Ball's opening brace so its blue ball and rotateSensor join the black hole in one
        // object.
        PlayerRun.WriteLevels(data, "Egypt", (2, "{\"BallBlackHole_1\":{\"position\":[2,0,0],\"eulerAngles\":[0,0,0],\"localScale\":[1,1,1]},"
            + MenuTests.Ball.Substring(1)));
        var output = new System.Text.StringBuilder();
        // Commands and asserts run inside the in-process engine, which writes into output, so
        // output can be read and cleared between steps.
        PlayerRun.InProcess(data, output, () =>
        {
            foreach (string c in PlayerRun.ToWorld("Egypt").Append("tap 2").Append("wait 1")) Commands.Do(c);
            foreach (string sku in MenuTests.Skus)
                AmazonIAPManager.RaisePurchaseSuccessful(new AmazonReceipt(sku));
            // The Egypt record at index 0 now holds each pack's grant and the black-hole click
            // count.
            Assert.Equal("{\"smallsp\":30,\"mediumsp\":60,\"largesp\":100,\"blackholessp\":15,\"blackholessp_click\":10}", MenuTests.Line(data, "Egypt", 0));
            Commands.Do("show");
            Assert.Contains("clicksToDeleteBlackHoles=\"10\"", output.ToString());
            Assert.Contains("BallBlackHole_1", output.ToString());
            // One tap spends a click: the count falls from 10 to 9 in the panel and the saved
            // record, and the black hole goes while the blue ball stays.
            Commands.Do("tap DeleteBlackHolesButton");
            Commands.Do("wait 1");
            // Earlier show output still names the black hole, so it is cleared and the checks
            // below see only the new show.
            output.Clear();
            Commands.Do("show");
            Assert.Contains("clicksToDeleteBlackHoles=\"9\"", output.ToString());
            Assert.DoesNotContain("BallBlackHole_1", output.ToString());
            Assert.Contains("BallBlue_1", output.ToString());
            Assert.Contains("\"blackholessp_click\":9", MenuTests.Line(data, "Egypt", 0));
        });
    }
}
