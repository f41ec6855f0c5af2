/*
 * Plays levels written into the data folder through PlayerRun and reads the printed output.
 * Covered are loading and the tutorial, turning the camera and field, colour groups clearing,
 * balls that set a goal, the timer's stars, bombs, black holes and the rotation sensor. Most tests
 * cut the output at a command with After or Between. They then check the sound, hud, panel and
 * object lines in that stretch.
 */
using System;
using System.Linq;
using Xunit;
using static PlayerRun;

// Playing a level: each job on a level that the test writes into the data folder (Egypt levels
// without a tutorial, except the load test's level 4).
public class PlayTests
{
    /// <summary>
    /// Splitting leaves one more piece than there are occurrences: "x a x" split on "x" gives three
    /// pieces, so 2.
    /// </summary>
    static int Count(string text, string line) => text.Split(line).Length - 1;

    [Fact]
    public void LoadPlacesSavedObjectsAndWaitsForTheTutorial()
    {
        // Obj's fourth and fifth arguments are scale and angle, printed as x2 and 45°. Box_1's own
        // BGColor prints as #FF0000 and the level's as #0000FF.
        string output = PlayLevel(4, string.Join(",", Obj("Box_1", 1, 2, 2, 45, ",\"BGColor\":{\"Red\":255,\"Green\":0,\"Blue\":0}"),
            Obj("BallBlue_2", -2, 1), Obj("BallBlue_3", -2, -1, 1, 30),
            "\"BGColor\":{\"Red\":0,\"Green\":0,\"Blue\":255}", "\"TimerStars\":{\"1\":50,\"2\":40,\"3\":30,\"4\":20,\"5\":10}", "\"rotateSensor\":40"),
            "wait 4", "show", "tap TutorialPanel/CloseButton", "wait 1", "show");
        string tutorial = PlayerRun.After(output, "> wait 4");
        Assert.Contains("panel TutorialPanel: tutorial_text=[tutorial_12] | buttons CloseButton", tutorial);
        // With the tutorial open the clock still reads 0:00, so it waits for the tutorial.
        Assert.Contains("hud: time 0 :00, stars 5", tutorial);
        string game = PlayerRun.After(output, "> tap TutorialPanel/CloseButton");
        Assert.Contains("panel shown: InGamePanel", game);
        Assert.Contains("hud: time 0 :01, stars 5", game);
        Assert.Contains("hud: rotate sensor 40, light green", game);
        Assert.Contains("scene: EgyptBackGround #0000FF, camera 0°, field 0°", game);
        // Removing carriage returns lets the "\n" joins match whatever line ending the output
        // uses.
        Assert.Contains("  Box_1 (1, 2) 45° x2 #FF0000\n  BallBlue_2 (-2, 1) 0°\n  BallBlue_3 (-2, -1) 30°", game.Replace("\r", ""));
    }

    [Fact]
    public void DragTurnsTheCameraAndArrowKeysTurnTheField()
    {
        string output = PlayLevel(9, Obj("BallBlue_1", -3, 0) + "," + Obj("BallBlue_2", 3, 0),
            "point 712 384", "press", "point 512 584", "wait 3", "release", "wait 1", "show", "key RightArrow 1", "wait 1", "show");
        string drag = PlayerRun.Between(output, "> press", "> key");
        Assert.Contains("camera -90°, field 0°, gravity (-20, 0)", drag);
        Assert.InRange(Count(drag, "sound: rotation"), 3, 9);
        string keys = PlayerRun.After(output, "> key RightArrow");
        Assert.InRange(Count(keys, "sound: rotation"), 8, 23);
        Assert.Matches("camera -90°, field 1[0-9][0-9](\\.[0-9]+)?°", keys);
        // Turning the field moved blue 1 off its start.
        Assert.DoesNotContain("BallBlue_1 (-3, 0)", keys);
    }

    [Fact]
    public void GroupOfOneColourGoesWhenAllTouchAndLiquidRises()
    {
        // Blue 3 at (0, 3) is the meeting point: each moved blue ball is placed just beside it.
        string output = PlayLevel(9, string.Join(",", Obj("BallBlue_1", -3, 0), Obj("BallBlue_2", 3, 0), Obj("BallBlue_3", 0, 3), Obj("BallRed_4", 0, -3), Obj("BallRed_5", 3, -3)),
            "move BallBlue_1 -0.5 3", "wait 0.5", "move BallBlue_1 -3 0", "wait 0.5", "move BallBlue_2 0.5 3", "wait 1.5", "show",
            "move BallBlue_1 -0.5 3", "wait 2.5", "show", "move BallRed_5 1 -3", "wait 2.5");
        // Blue 1 touches 3 and rolls away again; then 2 touches 3: one ball apart keeps the group.
        string apart = PlayerRun.Between(output, "> move BallBlue_1", "> move BallBlue_1");
        Assert.DoesNotContain("balls_glowing", apart);
        Assert.Contains("BallBlue_2 (0.5, 3)", apart);
        // The stretch from the last blue 1 move to the red move, where blue 1 returns beside 3
        // while blue 2 is still there.
        string blue = output.Substring(output.LastIndexOf("> move BallBlue_1"), output.IndexOf("> move BallRed_5") - output.LastIndexOf("> move BallBlue_1"));
        Assert.Contains("sound: balls_glowing", blue);
        Assert.Contains("hud: liquid 3 of 5", blue);
        Assert.DoesNotContain("BallBlue", PlayerRun.After(blue, "> show"));
        // Red 4 and 5 are still apart here. Moving red 5 beside red 4 afterwards finishes the
        // level.
        Assert.DoesNotContain("panel shown: LevelComplete", blue);
        Assert.Contains("panel shown: LevelComplete", PlayerRun.After(output, "> move BallRed_5"));
    }

    // Each goal is set by the balls of the level; the eaten, cancelled or popped balls go, and then the level is complete.
    [Theory]
    [InlineData("BallBigFire_1 0 0 2,BallIce_2 3 0,BallIce_3 -3 0", "move BallIce_2 1.4 0,move BallIce_3 -1.4 0", "BallIce", "BallBigFire_1 (0, 0)", "icefiredestroy")]
    [InlineData("BallBigIce_1 0 0 2,BallFire_2 3 0,BallFire_3 -3 0", "move BallFire_2 1.4 0,move BallFire_3 -1.4 0", "BallFire", "BallBigIce_1 (0, 0)", "icefiredestroy")]
    [InlineData("BallFire_1 0 0,BallIce_2 3 0", "move BallIce_2 0.9 0", "Ball", "bg_circle", "icefiredestroy")]
    [InlineData("BallBubble_1 0 -3,BallBubble_2 1 -3,BallBigFire_3 0 1 2", "", "BallBubble", "BallBigFire_3 (0, 1)", "Bubblebump")]
    public void GoalSetByTheLevelsBallsCompletesIt(string objects, string moves, string gone, string kept, string sound)
    {
        // Each entry is "name x y", and an optional fourth token makes the scale 2: "BallBigFire_1
        // 0 0 2" becomes Obj("BallBigFire_1", 0, 0, 2).
        string level = string.Join(",", objects.Split(',').Select(o => o.Split(' ')).Select(o => Obj(o[0], int.Parse(o[1]), int.Parse(o[2]), o.Length > 3 ? 2 : 1)));
        // RemoveEmptyEntries turns an empty moves string into no commands. shows[1] follows 1 s of
        // play and shows[2] 8 s.
        string output = PlayLevel(2, level, moves.Split(',', StringSplitOptions.RemoveEmptyEntries).Concat(new[] { "wait 1", "show", "wait 7", "show" }).ToArray());
        string[] shows = output.Split("> show");
        // With no moves, bubble 1 must have left y = -3: the pattern only allows -0.x, -1.x or
        // -2.x.
        if (moves == "") Assert.Matches(@"BallBubble_1 \(0, -[0-2]\.", shows[1]);
        Assert.Contains("sound: " + sound, output);
        Assert.Contains("panel shown: LevelComplete", output);
        // The two leading spaces match only top-level lines. With gone as "Ball", no top-level
        // ball line may remain.
        Assert.DoesNotContain("  " + gone, shows[2]);
        Assert.Contains(kept, shows[2]);
    }

    [Fact]
    public void TimerCountsAndStarsGoOutThenTimePulsesRedAndTicks()
    {
        string output = PlayLevel(9, Obj("BallBlue_1", -3, 0) + "," + Obj("BallBlue_2", 3, 0) + ",\"TimerStars\":{\"1\":20,\"2\":15,\"3\":10,\"4\":6,\"5\":3}",
            "wait 0.5", "show", "wait 3", "show", "wait 6", "show", "wait 55", "show", "move BallBlue_1 2 0", "wait 3", "show");
        string[] shows = output.Split("> show").Skip(1).ToArray();
        Assert.Contains("hud: time 0 :02, stars 5\n", shows[0].Replace("\r", ""));
        Assert.DoesNotContain("timeout", output.Substring(0, output.IndexOf("> wait 3")));
        Assert.Contains("hud: time 0 :05 (red) (pulsing), stars 4", shows[1]);
        Assert.Equal(3, Count(PlayerRun.Between(output, "> wait 3", "> wait 6"), "sound: timeout"));
        Assert.Contains("hud: time 0 :11 (red) (pulsing), stars 2", shows[2]);
        Assert.Contains("hud: time 1 :06 (red) (pulsing), stars 1", shows[3]);
        // Moving blue 1 beside blue 2 clears the only group; the end time falls between 1:06 and
        // 1:09.
        Assert.Matches("panel shown: LevelCompleteBestPanel(.|\n)*time=\"1:0[6-9]\"", PlayerRun.After(output, "> move"));
    }

    [Fact]
    public void BombBurstsAfterItsFuseAndDestroysWhatIsInItsRadiusAndInView()
    {
        // Fuse of 1 s and radius 3 around (0, 0): blue 2, blue 3 and box 5 sit 2 away, and red 4
        // sits 4 away. Red 6 at 2.5 is inside the radius, but Box_7 at x = -1.2 stands between it
        // and the bomb.
        string output = PlayLevel(2, string.Join(",", Obj("BallBomb_1", 0, 0, 1, 0, ",\"bombTimer\":1,\"XplosiveRadius\":3,\"isFree\":false"),
            Obj("BallBlue_2", 2, 0), Obj("BallBlue_3", 0, -2), Obj("BallRed_4", 4, 0), Obj("Box_5", 0, 2, 1, 0, ",\"isDestroyable\":true"),
            Obj("BallRed_6", -2.5f, 0), Obj("Box_7", -1.2f, 0, 1, 90)),
            "tap BallBomb_1", "wait 0.5", "show", "wait 1", "show");
        string fuse = PlayerRun.After(output, "> tap BallBomb_1");
        Assert.Contains("sound: acivation_bomb", fuse);
        // Half a second into the 1 s fuse the bomb is still in place.
        Assert.Contains("BallBomb_1 (0, 0)", fuse.Substring(0, fuse.IndexOf("> wait 1")));
        string end = PlayerRun.After(output, "> wait 1");
        Assert.Contains("sound: boom_bomb", end);
        foreach (string gone in new[] { "BallBomb_1", "BallBlue_2", "BallBlue_3", "Box_5" }) Assert.DoesNotContain("  " + gone, end);
        foreach (string kept in new[] { "BallRed_4", "BallRed_6", "Box_7" }) Assert.Contains(kept, end);
    }

    // Blue 2 touched blue 4, which the bomb takes with blue 5: blue 2 and 3, apart, are no group.
    [Fact]
    public void BombedBallsLeaveTheirGroup()
    {
        // Blue 2 at x = 3.9 lies outside the radius of 3, while blue 4 at 3 and blue 5 at 2 lie
        // inside.
        string output = PlayLevel(2, string.Join(",", Obj("BallBomb_1", 0, 0, 1, 0, ",\"bombTimer\":1,\"XplosiveRadius\":3,\"isFree\":false"),
            Obj("BallBlue_2", 3.9f, 0), Obj("BallBlue_3", -4, 3), Obj("BallBlue_4", 3, 0), Obj("BallBlue_5", 0, -2), Obj("BallYellow_6", -5, -3), Obj("BallYellow_7", 5, -3)),
            "tap BallBomb_1", "wait 3", "show");
        string end = PlayerRun.After(output, "> tap BallBomb_1");
        Assert.Contains("sound: boom_bomb", end);
        // No glowing sound: the two blue balls left never make a group.
        Assert.DoesNotContain("balls_glowing", end);
        foreach (string kept in new[] { "BallBlue_2", "BallBlue_3" }) Assert.Contains(kept, end);
    }

    // A ball that comes into a black hole spirals in; only in a metal-ball level is it destroyed (the liquid rises).
    [Theory]
    [InlineData("BallMetall", "1 of 2")]
    [InlineData("BallBlue", "0 of 2")]
    public void BallInBlackHoleSpiralsIn(string ball, string liquid)
    {
        // The black hole has scale 2, and the moved ball stops 1.5 from its centre.
        string output = PlayLevel(2, string.Join(",", Obj("BallBlackHole_1", 0, 0, 2), Obj(ball + "_2", 3, 0), Obj(ball + "_3", -3, 3)),
            "move " + ball + "_2 1.5 0", "wait 0.5", "show", "wait 2", "show");
        string[] shows = PlayerRun.After(output, "> move").Split("> show");
        Assert.Contains("sound: spacehole_suck", shows[0]);
        // The sucked ball prints nested under the hole at four spaces, near its centre, with a
        // scale below 1 (x0.).
        Assert.Contains("BallBlackHole_1 (0, 0) 0° x2\n    " + ball + "_2 (0.3, 0) x0.", shows[1].Replace("\r", ""));
        Assert.Contains("hud: liquid " + liquid, shows[2]);
        Assert.DoesNotContain("LevelComplete", output);
    }

    [Fact]
    public void RotateSensorAlarmsNearItsLimitAndFailsPastIt()
    {
        // rotateSensor is 30. The first drag stays short of the limit; the second drag goes past
        // it.
        string output = PlayLevel(10, Obj("BallBlue_1", -3, 0) + "," + Obj("BallBlue_2", 3, 0) + ",\"rotateSensor\":30",
            "point 712 384", "press", "point 690 475", "wait 2", "show", "wait 0.2", "show", "point 664 513", "wait 2");
        string near = PlayerRun.Between(output, "> press", "> point 664");
        Assert.Contains("sound: detectoralarm", near);
        Assert.Contains("hud: rotate sensor 30, light red", near);
        // Both light colours show up in the stretch before the wider drag.
        Assert.Contains("hud: rotate sensor 30, light green", near);
        Assert.DoesNotContain("LevelFailPanel", near);
        string past = PlayerRun.After(output, "> point 664");
        Assert.Contains("sound: detecorexplode", past);
        Assert.Contains("panel shown: LevelFailPanel", past);
    }
}
