/*
 * Drives the level editor end to end through the scripted player, checking either the printed
 * scene dumps or the editor's saved text file. Each test makes a fresh data folder and replays one
 * command list. The list first goes through the world screen into the Egypt editor with level 1
 * loaded, then runs the shorthand steps that C expands. Saved files are written only when Test
 * level is tapped, so any test that reads them must tap TestLevelButton before the run ends.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The level editor, each job through the player. Objects are placed and picked at
// clear spots of the field (the level pack screen's buttons stay in front of the rest).
public class EditorTests
{
    // Commands split at ';'. "+NAME" is one step of a held Minus/Plus; "place OBJ" drops an
    // object from the scroll at pixel (600,300); "pick X Y" presses and releases there.
    static string[] C(string s) => s.Split(';').Select(c => c.Trim()).SelectMany(c =>
        c.StartsWith("+") ? new[] { "press " + c.Substring(1), "wait 0.05", "release", "wait 0.3" } :
        c.StartsWith("place ") ? new[] { "press Scroll_Egypt/" + c.Substring(6), "point 600 300", "wait 0.1", "release", "wait 0.3" } :
        c.StartsWith("pick ") ? new[] { "point " + c.Substring(5), "press", "wait 0.05", "release", "wait 0.2" } :
        new[] { c }).ToArray();

    // From the start to the editor with level 1 loaded, then the commands.
    static string Edit(string data, string commands) =>
        PlayerRun.Play(data, PlayerRun.ToWorld("Egypt").Concat(C("tap EditorModeCheckBox; wait 0.5; tap EditLevelButton; wait 1; " + commands)).ToArray());

    static string Saved(string data, int line = 1) => File.ReadAllLines(Path.Combine(data, "EgyptLevelEditor.txt"))[line];

    [Fact]
    public void EditorModeShowsEditorAndEditLevelLoadsLevelStopped()
    {
        // The ball is moved to (0.35, 0) and four seconds pass. It is still there and no hud is
        // printed, so the loaded level has not started playing.
        string output = Edit(PlayerRun.NewData(), "show; move BallBlue_4 0.35 0; wait 4; show");
        string shown = PlayerRun.After(output, "> tap EditorModeCheckBox");
        Assert.Contains("panel EditorMenu:", shown);
        Assert.Contains("panel Scroll_Egypt: buttons Wall Box Cannon", shown);
        string end = PlayerRun.After(output, "> show");
        Assert.Contains("Wall_1 (3, 0)", end);
        Assert.Contains("BallBlue_4 (0.35, 0)", end);
        Assert.DoesNotContain("hud:", end);
        Assert.DoesNotContain("LevelComplete", shown);
    }

    [Fact]
    public void PlacedObjectStaysOnFieldAndGoesOffIt()
    {
        // The Box released at pixel (600, 300) lands at world (1.83, -1.75). The Cannon is
        // released at (1000, 40), near the top edge, and is not kept on the field.
        string output = Edit(PlayerRun.NewData(), "place Box; press Scroll_Egypt/Cannon; point 1000 40; wait 0.1; release; wait 0.3; show");
        string end = PlayerRun.After(output, "> show");
        // The id after "Box_" may be negative, hence the optional minus sign. The 0° shows that a
        // placed object starts unturned.
        Assert.Matches(@"Box_-?\d+ \(1.83, -1.75\) 0°", end);
        Assert.DoesNotContain("Cannon_", end);
    }

    [Fact]
    public void SelectedObjectResizesTurnsAndDragsWithHandles()
    {
        // The box is picked, HeightTop is held 0.3 s and WidthBottom 0.1 s, and the Rotate handle
        // is dragged to (640, 380). The body is then dragged from (600, 300) to (700, 250).
        string output = Edit(PlayerRun.NewData(), "place Box; pick 600 300; show; " +
            "press ObjectEditor(Clone)/HeightTop; wait 0.3; release; wait 0.3; press ObjectEditor(Clone)/WidthBottom; wait 0.1; release; wait 0.3; " +
            "press ObjectEditor(Clone)/Rotate; wait 0.05; point 640 380; wait 0.1; release; wait 0.3; " +
            "point 600 300; press; point 700 250; wait 0.1; release; wait 0.2; show");
        // The first show, right after the pick, reports the starting size of 1.0 by 1.0 and the
        // rotation panel.
        Assert.Contains("panel EditorMenu: SizeWidth=\"1.0\" SizeHeight=\"1.0\"", output);
        Assert.Contains("panel shown: RotationPanel", output);
        string end = PlayerRun.After(output, "> show");
        // After the two handle presses the size reads 0.9 wide and 1.2 high.
        Assert.Contains("SizeWidth=\"0.9\" SizeHeight=\"1.2\"", end);
        Assert.Matches(@"Box_-?\d+ \(3.92, -2.79\) 18.43°", end);
        // The handle frame follows the box to the same position and angle.
        Assert.Contains("ObjectEditor(Clone) (3.92, -2.79) 18.43°", end);
    }

    [Fact]
    public void TurnButtonsCloneAndDelete()
    {
        // Two PlusRotate taps and one MinusRotate leave 0 + 15 + 15 - 15 = 15°, so each tap is one
        // 15° step.
        string output = Edit(PlayerRun.NewData(), "place Box; pick 600 300; tap PlusRotate; wait 0.3; tap PlusRotate; wait 0.3; tap MinusRotate; wait 0.3; " +
            "tap CloneButton; wait 0.3; show; tap DeleteButton; wait 0.3; show");
        string cloned = PlayerRun.After(output, "> tap CloneButton");
        // Between the clone and the delete, the dump holds two boxes at 15°, so the clone keeps
        // the angle.
        Assert.Equal(2, Regex.Matches(cloned.Substring(0, cloned.IndexOf("> tap DeleteButton")), @"Box_-?\d+ .* 15°").Count);
        string end = PlayerRun.After(output, "> show");
        // After Delete, one box at 15° remains away from (1.83, -1.75), so the selected original
        // was removed and its handles with it.
        Assert.Matches(@"Box_-?\d+ \(-?\d, -?\d\) 15°", end);
        Assert.DoesNotContain("(1.83, -1.75)", end);
        Assert.DoesNotContain("ObjectEditor", end);
    }

    // Each object's panel: the values set through it are on the object, as Test level saves it.
    [Theory]
    [InlineData("Cannon", 300, "tap BallsList/BallGreen; tap ClearButton; tap BallsList/BallRed; tap BallsList/BallBlue; +ShootForce/Plus; +ShootCount/Plus; +ShootInterval/Minus; +CannonRotationSpeed/Plus; tap RandomShootToggle",
        "\"shootForce\":5.1,\"shootCount\":6,\"shootInterval\":0.9,\"cannonRotationSpeed\":5.1,\"isRandomShoot\":true,\"shootBallsType\":[\"BallRed\",\"BallBlue\"]")]
    [InlineData("Basket", 314, "tap BallTypeList/BallGreen; +BallCount/Plus; +MiddlePartCount/Plus", "\"basketBallTypeString\":\"BallGreen\",\"basketBallCount\":4,\"MiddlePartCount\":1")]
    [InlineData("BallBomb", 300, "+XplosiveRadius/Plus; +BombTimer/Minus; tap BallBombPanel/FreeToggle", "\"bombTimer\":0.9,\"XplosiveRadius\":6.1,\"isFree\":false")]
    [InlineData("BallStop", 300, "tap BallStopPanel/FreeToggle", "\"isFree\":true")]
    [InlineData("BallMagnet", 300, "tap BallMagnetPanel/FreeToggle", "\"isFree\":true")]
    [InlineData("Door", 300, "tap OpenToggle; +DoorTimer/Plus", "\"doorOpen\":true,\"timeToOpen\":1.1")]
    [InlineData("Box", 300, "+RotationSpeed/Plus; tap DestroyableToggle; tap DestroyThroughToggle", "\"RotationSpeed\":1,\"isDestroyable\":true,\"isDestroyThrough\":true")]
    public void ObjectPanelSetsItsValues(string obj, int pickY, string commands, string saved)
    {
        // Each case places the object, picks it at (600, pickY) (the Basket needs 314), and runs
        // its panel steps before Test level saves. For example, one Plus on ShootForce gives 5.1
        // and one Minus on ShootInterval gives 0.9. Green is added and then cleared, so only Red
        // and Blue stay.
        string data = PlayerRun.NewData();
        Edit(data, $"place {obj}; pick 600 {pickY}; wait 0.1; {commands}; wait 0.2; tap TestLevelButton; wait 0.5");
        // Regex.Escape makes the JSON fragment match literally, and ".*" allows other fields
        // between the object's key and the fragment.
        Assert.Matches($"\"{obj}_-?\\d+\":.*{Regex.Escape(saved)}", Saved(data));
    }

    // The object that can change colour takes it; with a cannon (it can't) or nothing selected
    // the background does.
    [Fact]
    public void ColourPanelColoursObjectOrBackground()
    {
        string data = PlayerRun.NewData();
        // The box takes the colour, one Red step down gives 254, and the dump shows 254/64/255.
        // With the cannon picked, Blue goes to the background. After picking the empty spot (650,
        // 170), Red goes to the background.
        string output = Edit(data, "place Box; pick 600 300; tap RGBColorButton; wait 0.2; +Red/Minus; pick 485.6 744; show; " +
            "press Scroll_Egypt/Cannon; point 700 250; wait 0.1; release; wait 0.3; pick 700 250; tap RGBColorButton; wait 0.2; +Blue/Minus; " +
            "pick 650 170; +Red/Minus; show; tap TestLevelButton; wait 0.5");
        Assert.Contains("Red/Value=\"254\" Green/Value=\"64\" Blue/Value=\"255\"", output);
        // The background ends at 254/255/254: one Blue step down while the cannon was selected and
        // one Red step down with nothing selected.
        Assert.Contains("Red/Value=\"254\" Green/Value=\"255\" Blue/Value=\"254\"", PlayerRun.After(output, "> show"));
        string line = Saved(data);
        Assert.Matches("\"Box_-?\\d+\":{[^}]*\"BGColor\":{\"Red\":254,\"Green\":64,\"Blue\":255}", line);
        // The background colour is saved as its own BGColor field, after the object entries.
        Assert.Contains(",\"BGColor\":{\"Red\":254,\"Green\":255,\"Blue\":254}", line);
    }

    [Fact]
    public void StarTimesRotateSensorAndCollisionCountAreSet()
    {
        string data = PlayerRun.NewData();
        // Collision count: two Plus steps and one Minus step give 1.
        string output = Edit(data, "tap TimerStarsButton; wait 0.2; +Timer5Star/Plus; show; pick 382.4 705.6; show; " +
            "tap RotateSensorButton; wait 0.2; +RotateSensor/Plus; show; " +
            "+AmountOfBallsCollisions/Plus; +AmountOfBallsCollisions/Plus; +AmountOfBallsCollisions/Minus; show; tap TestLevelButton; wait 0.5");
        Assert.Contains("AmountOfBallsCollisions/Value=\"1\"", PlayerRun.After(output, "> show"));
        // Star timers print as three-digit values, 3 apart, from 041 for five stars to 053 for one
        // star.
        Assert.Contains("Timer5Star/Value=\"041\" Timer4Star/Value=\"044\" Timer3Star/Value=\"047\" Timer2Star/Value=\"050\" Timer1Star/Value=\"053\"", output);
        // After the pick on the stars panel, only the one-star time changes, to 075.
        Assert.Contains("Timer2Star/Value=\"050\" Timer1Star/Value=\"075\"", output);
        Assert.Contains("RotateSensor/Value=\"001\"", output);
        // The keys are star counts, so "1" is the one-star time, and rotateSensor follows them.
        Assert.Contains("\"TimerStars\":{\"1\":75,\"2\":50,\"3\":47,\"4\":44,\"5\":41},\"rotateSensor\":1}", Saved(data));
    }

    [Fact]
    public void TestLevelSavesAtItsLinePlaysAndEndPanelSavesStarTimes()
    {
        string data = PlayerRun.NewData();
        // Test level saves, then plays. The tutorial is closed, the ball is moved, the level
        // completes, and TimerStarsSaveButton stores the times it offers.
        string output = Edit(data, "place Box; pick 600 300; +MoveZ/Plus; +MoveZ/Plus; tap TestLevelButton; wait 1; tap TutorialPanel/CloseButton; wait 1; move BallBlue_4 0.35 0; wait 4; tap TimerStarsSaveButton; wait 0.3");
        Assert.Contains("panel shown: LevelCompleteBestPanel", PlayerRun.After(output, "> tap TestLevelButton"));
        string[] lines = File.ReadAllLines(Path.Combine(data, "EgyptLevelEditor.txt"));
        Assert.Equal("{}", lines[0]);
        // Placed at the front (z -0.001), then moved two steps back with the Z buttons.
        Assert.Matches("\"Wall_1\":.*\"Box_-?\\d+\":{\"position\":\\[1.8333,-1.75,0.001\\]", lines[1]);
        Assert.DoesNotContain("Box_", lines[2]);
        Assert.Contains("\"TimerStars\":{\"1\":16,\"2\":13,\"3\":10,\"4\":7,\"5\":4}", lines[1]);
    }

    // An UnderWater wall is drawn with at most its 20 middle pieces: its end still drags.
    [Fact]
    public void LongUnderWaterWallEndDrags()
    {
        // The Egypt progress line is written before the level file, and the Wall_1 object nests
        // MiddleWall and two ends placed 6 above and 6 below it.
        string data = PlayerRun.NewData();
        PlayerRun.WriteProgress(data, "Egypt", (0, "{\"smallsp\":300}"));
        PlayerRun.WriteLevels(data, "UnderWater", (2, "{" + PlayerRun.Obj("Wall_1", 0, 0, 0.5f, extra: "," + PlayerRun.Obj("MiddleWall", 0, 0) + ","
            + PlayerRun.Obj("WallCircl1", 0, 6, angle: 180) + "," + PlayerRun.Obj("WallCircl2", 0, -6)) + "}"));
        // Only the lower end's WallEnd2 handle is dragged, first to (512, 420) and then to (560,
        // 420), and then Test level saves.
        string output = PlayerRun.Play(data, PlayerRun.ToWorld("UnderWater").Concat(C("tap EditorModeCheckBox; tap 2; wait 1; " +
            "press Wall_1/WallCircl2/WallEnd2; point 512 420; wait 0.1; point 560 420; wait 0.1; release; wait 0.3; tap TestLevelButton; wait 0.5")).ToArray());
        // No "error:" line appears even though the wall is long.
        Assert.DoesNotContain("error:", output);
        // The dragged end is saved at (1, 0.625, 0) on level 2's line.
        Assert.Contains("\"WallCircl2\":{\"position\":[1,0.625,0]", File.ReadAllLines(Path.Combine(data, "UnderWaterLevelEditor.txt"))[2]);
    }

    // Saved in one run, loaded back in the next from the data folder; then Clear all.
    [Fact]
    public void SavedLevelLoadsBackAndClearAllEmptiesField()
    {
        // The first run saves, and the second Edit on the same folder loads that save back.
        string data = PlayerRun.NewData();
        Edit(data, "place Box; pick 600 300; +RotationSpeed/Plus; tap DestroyableToggle; tap RGBColorButton; wait 0.2; +Red/Minus; tap TestLevelButton; wait 0.5");
        string output = Edit(data, "pick 600 300; show; tap RGBColorButton; wait 0.2; show; tap ClearAllButton; wait 0.3; show");
        string loaded = PlayerRun.After(output, "> tap EditLevelButton");
        // "[1]" shows the Destroyable toggle loaded as on.
        Assert.Contains("RotationSpeed/Value=\"1.0\" | buttons Minus Plus DestroyableToggle[1]", loaded);
        Assert.Contains("Red/Value=\"254\" Green/Value=\"255\"", loaded);
        Assert.Matches(@"Box_-?\d+ \(1.83, -1.75\)", loaded);
        string end = PlayerRun.After(output, "> show");
        Assert.DoesNotContain("Box_", end);
        // Clear all removes the level's own Wall_1 too, not only placed objects.
        Assert.DoesNotContain("Wall_1", end);
    }
}
