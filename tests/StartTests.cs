/*
 * Checks the Main scene's start, menus, world select, level packs, exit dialog and review reward
 * by running the player as a separate process with scripted commands and searching what it prints.
 * Most checks cut the output at a command's echo ("> tap ...") with PlayerRun.After or Between, so
 * each assertion sees only what followed that step. Progress files are written before a run to
 * give chosen levels their stars. The last two classes instead drive the engine inside the test
 * process and share the xunit "engine" collection, so they never run at the same time as each
 * other.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsMainMenuAndPlaysMusic()
    {
        string output = PlayerRun.Play(PlayerRun.NewData(), "wait 1", "show");
        Assert.Contains("panel shown: MainMenuPanel", output);
        Assert.Contains("music: egypt_music", output);
        Assert.DoesNotContain("error:", output);
    }
}

// The menus of the Main scene, each job through the player.
public class MenuStartTests
{
    // A data folder whose Egypt progress holds 5 stars on each of its first `levels` levels.
    static string DataWithStars(int levels)
    {
        string data = PlayerRun.NewData();
        PlayerRun.WriteProgress(data, "Egypt", Enumerable.Range(1, levels).Select(i => (i, "{\"Time\":30,\"Stars\":5}")).ToArray());
        return data;
    }

    [Fact]
    public void SoundToggleTurnsSoundAndMusicOffAndOn()
    {
        string output = PlayerRun.Play(PlayerRun.NewData(), "wait 0.5", "tap SoundButton", "tap PlayButton", "tap BackButton", "show", "tap SoundButton", "tap PlayButton");
        // This spans from the first PlayButton echo to the last SoundButton echo, the stretch
        // played with sound off: no "sound:" line may appear in it, and the toggle shows index 1.
        string off = PlayerRun.Between(output, "> tap PlayButton", "> tap SoundButton");
        Assert.DoesNotContain("sound:", off);
        Assert.Contains("SoundButton[1]", off);
        // After the second SoundButton tap the sound is on again, so the music restarts and the
        // next tap plays its click.
        string on = PlayerRun.After(output, "> tap SoundButton");
        Assert.Contains("music: egypt_music", on);
        Assert.Contains("sound: button_click", on);
    }

    [Fact]
    public void PlayShowsWorldStarsAndLocksAndBackReturns()
    {
        string output = PlayerRun.Play(DataWithStars(13), "wait 0.5", "tap PlayButton", "wait 0.5", "show", "tap IceWorldButton", "wait 0.5", "tap BackButton", "wait 0.5", "show");
        // Ice is listed as disabled and no other world has stars; the total score of 1625 is 65 ×
        // 25.
        Assert.Contains("panel WorldSelectPanel: EgyptWorldButton/stars=\"65\" UnderWaterWorldButton/stars=\"0\" IceWorldButton/stars=\"0\" totalStarsInAllWorld=\"65\" totalScoreInAllWorld=\"1625\" | buttons EgyptWorldButton UnderWaterWorldButton IceWorldButton(disabled)", output);
        string back = PlayerRun.After(output, "> tap BackButton");
        // Removing the text that follows the back tap leaves only what the disabled Ice tap
        // printed, and nothing in it may mention loading.
        Assert.DoesNotContain("loading", PlayerRun.After(output, "> tap IceWorldButton").Replace(back, ""));
        Assert.Contains("panel shown: MainMenuPanel", back);
        Assert.Contains("panel hidden: WorldSelectPanel", back);
        Assert.Contains("panel MainMenuPanel:", PlayerRun.After(back, "> show"));
    }

    [Fact]
    public void WorldButtonLoadsItsBackgroundAndPacksAndBackReturns()
    {
        string output = PlayerRun.Play(DataWithStars(13), "wait 0.5", "tap PlayButton", "wait 0.5", "tap UnderWaterWorldButton", "wait 6", "show", "tap BackButton", "wait 0.5", "show");
        string load = PlayerRun.After(output, "> tap UnderWaterWorldButton");
        // The loading screen must show before it hides while the UnderWater world loads its
        // background and packs.
        Assert.True(load.IndexOf("loading shown: Loading ...") < load.IndexOf("loading hidden"));
        Assert.DoesNotContain("error:", load);
        Assert.Contains("scene: UnderWatertBackGround, camera", load);
        // With no UnderWater stars only pack 1 is open at Point_0; packs 2 and 3 float locked,
        // showing the star counts printed with them.
        Assert.Contains("pack LevelPack_1: levels 1-10, at Point_0, opened, stars 0, buttons: 1 2 3 4 5 6 7 8 9 10", load);
        Assert.Contains("pack LevelPack_2: levels 11-20, at Point_1, floating, stars 0, locked (100 stars)", load);
        Assert.Contains("pack LevelPack_3: levels 21-30, at Point_2, floating, stars 0, locked (125 stars)", load);
        Assert.Contains("panel WorldSelectPanel:", PlayerRun.After(output, "> tap BackButton"));
    }

    [Fact]
    public void TapOnOpenPackOpensItAndOnLockedPackDoesNothing()
    {
        // Three levels at 5 stars give Egypt 15 stars: pack 3 stays locked and pack 2 opens, and
        // the long wait lets the packs settle before the last show.
        string output = PlayerRun.Play(DataWithStars(3), PlayerRun.ToWorld("Egypt").Concat(new[] {
            "show", "tap LevelPack_3/All/LevelPackButton", "wait 1", "show", "tap LevelPack_2/All/LevelPackButton", "wait 12", "show" }).ToArray());
        // Each finished level shows its stars after its number, as "1(5*)"; levels without
        // progress show the number alone.
        Assert.Contains("pack LevelPack_1: levels 1-10, at Point_0, opened, stars 15, buttons: 1(5*) 2(5*) 3(5*) 4 5 6 7 8 9 10", output);
        string locked = PlayerRun.After(output, "> tap LevelPack_3/All/LevelPackButton");
        Assert.Contains("pack LevelPack_1: levels 1-10, at Point_0, opened", locked);
        Assert.Contains("pack LevelPack_3: levels 21-30, at Point_2, floating, stars 0, locked (20 stars)", locked);
        string opened = PlayerRun.After(output, "> tap LevelPack_2/All/LevelPackButton");
        // Opening pack 2 moves it to Point_0, and pack 1 moves to Point_2 and floats.
        Assert.Contains("pack LevelPack_2: levels 11-20, at Point_0, opened, stars 0, buttons: 11 12 13 14 15 16 17 18 19 20", opened);
        Assert.Contains("pack LevelPack_1: levels 1-10, at Point_2, floating", opened);
    }

    [Fact]
    public void EscapeAsksToExitNoKeepsPlayingYesQuits()
    {
        string output = PlayerRun.Play(PlayerRun.NewData(), "wait 0.5", "key Escape 0.1", "answer No", "tap PlayButton", "key Escape 0.1", "answer Yes", "show");
        // Splitting on the dialog text gives one more piece than it has matches, so the dialog
        // appeared exactly twice.
        Assert.Equal(2, output.Split("dialog: Exit | Exit from game? | Yes / No").Length - 1);
        Assert.Contains("panel shown: WorldSelectPanel", PlayerRun.After(output, "> answer No"));
        string yes = PlayerRun.After(output, "> answer Yes");
        Assert.Contains("quit", yes);
        // Answering Yes ends the player, so the following show command is never echoed.
        Assert.DoesNotContain("> show", yes);
    }

    [Fact]
    public void AcceptedReviewGivesFifteenBoughtStars()
    {
        string data = PlayerRun.NewData();
        string output = PlayerRun.Play(data, "wait 0.5", "review", "tap PlayButton", "wait 0.5", "show");
        Assert.Contains("totalStarsInAllWorld=\"15\"", PlayerRun.After(output, "> show"));
        Assert.Equal("{\"smallsp\":15}", File.ReadLines(Path.Combine(data, "EgyptLevelData.txt")).First());
    }
}

// Ortho2dCamera would make one world unit one screen pixel: half the screen's 768 pixels.
[Collection("engine")]
public class Ortho2dCameraTests
{
    [Fact]
    public void AwakeMakesCameraOrthographicWithHalfPixelHeight()
    {
        // Reset gives the engine a clean state before the camera object is made.
        EngineHost.Reset();
        GameObject go = new GameObject("Camera");
        Camera camera = go.AddComponent<Camera>();
        camera.orthographic = false;
        // Ortho2dCamera is looked up by name in Model's assembly; adding it runs its Awake, which
        // sets the camera's projection and size.
        go.AddComponent(typeof(Model).Assembly.GetType("Ortho2dCamera"));
        Assert.True(camera.orthographic);
        Assert.Equal(384f, camera.orthographicSize);
    }
}

// The Main scene loaded a second time, as on a return to it: the game's statics start afresh.
[Collection("engine")]
public class MainAgainTests
{
    [Fact]
    public void MainLoadedAgainReadsProgressAgainAndKeepsOnlyItsLevelPacks()
    {
        string data = PlayerRun.NewData();
        var output = new System.Text.StringBuilder();
        PlayerRun.InProcess(data, output, () =>
        {
            EngineHost.Run(1);
            // Ice progress is written only after the first scene has run, so the count of 3 can
            // come only from a fresh read when Main loads again.
            PlayerRun.WriteProgress(data, "Ice", (0, "{\"Completed\":3}"));
            Application.LoadLevel("Main");
            EngineHost.Run(1);
            Assert.DoesNotContain("error:", output.ToString());
            Assert.Equal(3, SaveLoadManager.GetCompletedLevels());
            Assert.Equal(3, LevelPack.levelPack_array.Count);
            // Exactly three packs remain in the static list, and Unity's bool check fails for any
            // destroyed one, so none are left from the first load.
            Assert.All(LevelPack.levelPack_array, lp => Assert.True(lp));
        });
    }
}
