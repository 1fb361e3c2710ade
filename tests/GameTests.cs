/*
 * Drives the game's first scene through scripted text commands and checks its behaviour: ball
 * spawning and shot modes, halos, walking and mouse look, timers, and the high-score board. Each
 * test gets a fresh instance whose constructor captures console output, deletes the saved
 * PlayerPrefs file, resets static settings and reloads scene 0. Tests then feed lines to
 * Program.Do through Run and read objects back by name. Because the engine, MouseLook and
 * PlayerPrefs are static and shared, parallel test execution is turned off for the assembly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene from a fresh start and a fresh PlayerPrefs file.
public class GameTests
{
    /// <summary>
    /// Captures everything the game writes to the console, so tests can look for logged lines such
    /// as "Player plays shot" or "Door plays door".
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Order matters: output is redirected before the load so spawn-time logs are caught, and
    /// PlayerPrefs is deleted first so the board starts empty. Sensitivity and the quit flag are
    /// reset because other tests change these statics with "sens 2" and Escape.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(output);
        File.Delete(PlayerPrefs.path);
        MouseLook.sensitivityX = MouseLook.sensitivityY = 5;
        Engine.quit = false;
        Engine.scenes[0] = Scene.Build;
        Engine.Load(0);
        Run("wait 1");
    }

    /// <summary>
    /// Each line goes to Program.Do in order, so a sequence such as "key 1 2" then "key 1 mouse 0"
    /// picks a mode before firing.
    /// </summary>
    static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Do(line);
        }
    }

    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Looked up afresh on every access, so after a respawn it returns the new clone, not the
    /// destroyed one.
    /// </summary>
    static GameObject Ball => Find("Ball(Clone)");
    static Vector3 BallVelocity => Ball.GetComponent<Rigidbody>().velocity;
    static TimerScript Timer => Find("Player").GetComponent<TimerScript>();
    static string Text(string name) => Find(name).GetComponent<Text>().text;

    // Walks through all twelve exits.
    static void FinishRun() => Run("key 70 w", "wait 10");

    [Fact]
    public void BallSpawnsAgainWhenItsLifespanEndsAndAtOnceOnTheDeathBlock()
    {
        GameObject first = Ball;
        Assert.Equal(20, first.transform.position.z, 0.1);
        Run("wait 201");
        // Unity's overloaded == reports a destroyed object as null, which is how the test sees
        // that the lifespan ended.
        Assert.True(first == null);
        GameObject second = Ball;
        Assert.Equal(20, second.transform.position.z, 0.1);

        // Mode 5 is the jump shot; the second ball is gone within 15 waits, far short of the 201
        // that the lifespan needed, and the new one again sits near z 20.
        Run("key 1 5", "key 1 mouse 0", "wait 15");
        Assert.True(second == null);
        Assert.Equal(20, Ball.transform.position.z, 0.3);
    }

    [Fact]
    public void SpedUpBallPressesTheFinishButtonAndOpensTheDoor()
    {
        DoorScript door = Find("Door").GetComponent<DoorScript>();
        Run("key 1 mouse 0", "wait 170");
        Assert.Contains("Button animates Press", output.ToString());
        Assert.Contains("Ball(Clone) plays button", output.ToString());
        Assert.Contains("Door plays door", output.ToString());
        Assert.True(door.transform.localPosition.y > 1);
        Run("wait 100");
        Assert.True(door.transform.localPosition == door.openPosition);
    }

    [Fact]
    public void NumberKeysPickTheModeTurnTheDialAndLightOneIcon()
    {
        ShootingScript shooting = Find("Player").GetComponent<ShootingScript>();
        foreach (int mode in new[] { 3, 5, 2, 4, 1 })
        {
            Run("key 1 " + mode, "wait 30");
            Assert.Equal((ShootingScript.ShootMode)(mode - 1), shooting.currentShootMode);
            Assert.Equal(Color.white, shooting.icons[mode - 1].color);
            Assert.Equal(4, shooting.icons.Count(icon => icon.color.Equals(Color.black)));
            // The dial angle is (mode − 1) × 72 + 344, wrapped to 360; for example mode 3 gives
            // 144 + 344 = 488, which wraps to 128, and mode 1 gives 344.
            Assert.Equal(((mode - 1) * 72 + 344) % 360, shooting.dial.transform.localEulerAngles.z, 0.5);
        }
    }

    [Fact]
    public void ScrollWheelWrapsBothWays()
    {
        ShootingScript shooting = Find("Player").GetComponent<ShootingScript>();
        // From the default SpeedUp, one scroll step up wraps to Jump, and stepping down moves
        // forward through the modes, so two steps down land on Grow.
        Run("mouse 1 0 0 0.1");
        Assert.Equal(ShootingScript.ShootMode.Jump, shooting.currentShootMode);
        Run("mouse 1 0 0 -0.1");
        Assert.Equal(ShootingScript.ShootMode.SpeedUp, shooting.currentShootMode);
        Run("mouse 2 0 0 -0.1");
        Assert.Equal(ShootingScript.ShootMode.Grow, shooting.currentShootMode);
    }

    [Fact]
    public void FireAppliesTheModeToTheBallInTheLineOfFire()
    {
        Run("key 1 mouse 0");
        Assert.Contains("Player plays shot", output.ToString());
        // The first shot uses the default SpeedUp mode. Later shots wait 50 each so the one-second
        // cooldown has passed. In order, they check SpeedUp to 2, SlowDown to 0.6, Grow to scale
        // 2, Shrink back to 1, and Jump to an upward speed of 5.
        Assert.Equal(2, BallVelocity.z, 0.01);
        Run("wait 50", "key 1 2", "key 1 mouse 0");
        Assert.Equal(0.6, BallVelocity.z, 0.01);
        Run("wait 50", "key 1 3", "key 1 mouse 0", "wait 10");
        Assert.Equal(2, Ball.transform.localScale.x, 0.01);
        Run("wait 50", "key 1 4", "key 1 mouse 0", "wait 10");
        Assert.Equal(1, Ball.transform.localScale.x, 0.01);
        Run("wait 50", "key 1 5", "key 1 mouse 0");
        Assert.Equal(5, BallVelocity.y, 0.01);
    }

    [Fact]
    public void SecondShotWithinASecondDoesNothing()
    {
        // The second shot comes only 10 waits later and is ignored; after 40 more it counts and
        // doubles the speed from 2 to 4.
        Run("key 1 mouse 0", "wait 10", "key 1 mouse 0");
        Assert.Equal(2, BallVelocity.z, 0.01);
        Run("wait 40", "key 1 mouse 0");
        Assert.Equal(4, BallVelocity.z, 0.01);
    }

    [Fact]
    public void GrowAndShrinkStopAtTheEndsSlowDownMultipliesAndJumpSetsTheVerticalSpeed()
    {
        BallScript ball = Ball.GetComponent<BallScript>();
        // Two Grows and three Shrinks show that the scale stops at 2 and at 0.5 instead of going
        // further.
        ball.Grow();
        ball.Grow();
        Run("wait 10");
        Assert.Equal(2, Ball.transform.localScale.x);
        ball.Shrink();
        ball.Shrink();
        ball.Shrink();
        Run("wait 12");
        Assert.Equal(0.5f, Ball.transform.localScale.x);

        ball.SlowDown();
        ball.SlowDown();
        // Two SlowDowns multiply by the same 0.3 that took 2 to 0.6 above, giving 0.3 × 0.3 = 0.09
        // from a z speed of 1.
        Assert.Equal(0.09, BallVelocity.z, 0.001);
        Ball.GetComponent<Rigidbody>().velocity = new Vector3(0, 2, 1);
        // Jump sets the vertical speed to 5 whatever it was before, here 2.
        ball.Jump();
        Assert.Equal(5, BallVelocity.y);
    }

    [Fact]
    public void HalosFlyGrowHomeOnTheBallAndVanish()
    {
        Run("key 1 mouse 0", "wait 4");
        // Three halos exist 4 waits after a hit, each aimed at the ball and already larger than
        // 0.1.
        GameObject[] halos = Engine.objects.Where(o => o.name == "Halo(Clone)").ToArray();
        Assert.Equal(3, halos.Length);
        Assert.All(halos, halo => Assert.Equal(Ball.transform, halo.GetComponent<Projectile>().target));
        Assert.True(halos[0].transform.localScale.x > 0.1f);
        Run("wait 30");
        Assert.All(halos, halo => Assert.True(halo == null));

        // A miss: no target, and the halos go after 2 s.
        Run("mouse 10 5 0", "wait 40", "key 1 mouse 0", "wait 90");
        Assert.Equal(3, Engine.objects.Count(o => o.name == "Halo(Clone)" && o.GetComponent<Projectile>().target == null));
        Run("wait 20");
        Assert.DoesNotContain(Engine.objects, o => o.name == "Halo(Clone)");
    }

    [Fact]
    public void KeysWalkShiftSprintsStepsSoundAndPastTheEdgeTheAirSteers()
    {
        GameObject player = Find("Player");
        Run("key 30 w");
        // Plain walking reaches 10 and Shift raises it to 15. The later checks on x show that the
        // player keeps being steered sideways after walking off the edge.
        Assert.Equal(10, player.GetComponent<Rigidbody>().velocity.z, 0.01);
        Assert.Matches("Player plays step[12]", output.ToString());
        Run("key 20 w+left shift");
        Assert.Equal(15, player.GetComponent<Rigidbody>().velocity.z, 0.01);
        Run("wait 20", "key 80 d");
        Assert.True(player.transform.position.x > 10);
        Assert.True(player.GetComponent<Rigidbody>().velocity.x > 11);
    }

    [Fact]
    public void MouseTurnsThePlayerAndPitchesTheCameraWithinItsLimitsAtTheSetSensitivity()
    {
        // Yaw and pitch each move 5 × 10 = 50 degrees, so pitch reads 310. Another 10 frames stop
        // at 300, which is the pitch limit. At sensitivity 2, one frame with a mouse y of −1 gives
        // 52 and 302.
        Run("mouse 10 1 1");
        Assert.Equal(50, Find("Player").transform.localEulerAngles.y, 0.01);
        Assert.Equal(310, Find("Camera").transform.localEulerAngles.x, 0.01);
        Run("mouse 10 0 1");
        Assert.Equal(300, Find("Camera").transform.localEulerAngles.x, 0.01);
        Run("sens 2", "mouse 1 1 -1");
        Assert.Equal(52, Find("Player").transform.localEulerAngles.y, 0.01);
        Assert.Equal(302, Find("Camera").transform.localEulerAngles.x, 0.01);
    }

    [Fact]
    public void GunSwaysAgainstTheMouse()
    {
        Run("mouse 10 5 5");
        Assert.True(Find("Gun").transform.localPosition.x < -0.05f);
        Assert.True(Find("Gun").transform.localPosition.y < -0.05f);
    }

    [Fact]
    public void ExitsRecordEachLevelOnceAndTheTwelfthStopsTheClock()
    {
        Run("wait 50");
        // After waits of 1 and 50 both timers read 00:01.02, and the finishing run later records
        // each level once.
        Assert.Equal("00:01.02", Text("TotalTimer"));
        Assert.Equal("00:01.02", Text("LevelTimer"));
        FinishRun();
        Assert.StartsWith("Level 1    00:01.", Text("Level1"));
        Assert.StartsWith("Level 12    00:00.", Text("Level12"));
        Assert.Null(Find("HUD"));
        Assert.Contains("FinishRoom plays finish", output.ToString());
        string total = Text("TotalTime");
        string level1 = Text("Level1");
        // Walking back through the exits after the twelfth must not change the recorded totals.
        Run("key 80 s", "wait 20");
        Assert.Equal(total, Text("TotalTime"));
        Assert.Equal(level1, Text("Level1"));
    }

    [Fact]
    public void NameEntrySavesTheRunOnTheBoardThatOutlivesARestart()
    {
        // Before the run is finished, F does not open name entry.
        Run("key 1 f");
        Assert.False(Timer.inputScreen.activeInHierarchy);
        FinishRun();
        // P during typing neither restarts nor closes the screen, while the cursor is shown and
        // movement is disabled.
        Run("key 1 f", "type Ann", "key 1 p");
        Assert.True(Timer.inputScreen.activeInHierarchy);
        Assert.True(Cursor.visible);
        Assert.False(Find("Player").GetComponent<Movement>().enabled);
        Run("key 1 return", "wait 1");
        Assert.Equal("Ann", Text("BoardName1"));
        Assert.Equal(Text("TotalTime"), Text("BoardTime1"));
        // The finish room plays "amazing" here, where the new time takes first place on an empty
        // board; the test below shows no "amazing" when it lands second.
        Assert.Contains("FinishRoom plays amazing", output.ToString());
        Assert.False(Timer.inputScreen.activeInHierarchy);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Once a run is saved, F does not reopen entry; when the run was not added, it does.
        Run("key 1 f");
        Assert.False(Timer.inputScreen.activeInHierarchy);

        // The file is not deleted on this reload, so the saved board survives the restart.
        Engine.Load(0);
        Run("wait 1");
        Assert.Equal("Ann", Text("BoardName1"));
        FinishRun();
        Run("key 1 f", "type", "key 1 return", "wait 1");
        // An empty name is saved as "Stupid Head", and the backquote key resets all five slots to
        // "Nobody".
        Assert.Equal("Stupid Head", Text("BoardName1"));
        Run("key 1 `");
        Assert.All(Enumerable.Range(1, 5), i => Assert.Equal("Nobody", Text("BoardName" + i)));
    }

    [Fact]
    public void SlowerThanAFullBoardIsNotAddedAndNameEntryOpensAgain()
    {
        // Seeds five times from 0.1 to 0.5 s, all faster than a real run, before loading so the
        // board reads them.
        for (int i = 0; i < 5; i++)
        {
            PlayerPrefs.SetFloat("highscore" + i, 0.1f * (i + 1));
        }
        Engine.Load(0);
        FinishRun();
        Run("key 1 f", "type Ann", "key 1 return", "wait 1");
        Assert.DoesNotContain(Enumerable.Range(1, 5), i => Text("BoardName" + i) == "Ann");
        Assert.Equal("00:00.5", Text("BoardTime5"));
        Run("key 1 f");
        Assert.True(Timer.inputScreen.activeInHierarchy);
    }

    [Fact]
    public void BetterTimeRisesAboveSlowerOnesAndEmptySlots()
    {
        // One time beats the run and one is slower, so the run lands second and the empty slots
        // below show 00:00.
        PlayerPrefs.SetFloat("highscore0", 0.5f);
        PlayerPrefs.SetFloat("highscore1", 50);
        Engine.Load(0);
        FinishRun();
        Run("key 1 f", "type Ann", "key 1 return", "wait 1");
        Assert.Equal("00:00.5", Text("BoardTime1"));
        Assert.Equal("Ann", Text("BoardName2"));
        Assert.Equal("00:50", Text("BoardTime3"));
        Assert.Equal("00:00", Text("BoardTime4"));
        Assert.DoesNotContain("amazing", output.ToString());
    }

    [Fact]
    public void CancelClosesNameEntryWithoutSavingOrQuitting()
    {
        FinishRun();
        Run("key 1 f", "type Ann", "key 1 escape");
        Assert.False(Timer.inputScreen.activeInHierarchy);
        Assert.False(Engine.quit);
        // Escape here only closes entry; the same key quits the game when entry is closed.
        Assert.Equal("", Text("BoardName1"));
    }

    [Fact]
    public void PRestartsAndEscapeQuits()
    {
        GameObject player = Find("Player");
        // P restarts the scene and destroys the old player, and the total timer starts again from
        // 00:00.02 after one wait.
        Run("wait 50", "key 1 p", "wait 1");
        Assert.True(player == null);
        Assert.Equal("00:00.02", Text("TotalTimer"));
        Run("key 1 escape");
        Assert.True(Engine.quit);
    }

    [Theory]
    [InlineData(5.5f, "00:05.5")]
    [InlineData(9.996f, "00:10")]
    [InlineData(75.5f, "01:15.5")]
    public void TimeStrings(float seconds, string shown)
    {
        Engine.Load(0);
        // Passing the whole duration right after a fresh load puts exactly that value on the level
        // timer. 9.996 shows as 00:10, so the display rounds, and 75.5 rolls over into minutes.
        Engine.Frame(seconds);
        Assert.Equal(shown, Text("LevelTimer"));
    }
}
