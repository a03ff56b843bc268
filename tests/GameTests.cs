// Plays the game's jobs through the example's scenes, held keys, frames and button presses.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// All tests drive Host's shared static state, which is why parallel runs are disabled; each test
/// begins with Host.Start, whose menu load clears every earlier object.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Starts at the menu, presses Play, then plays each line; says the last screen.
    /// </summary>
    private static string Play(params string[] lines)
    {
        Host.Start();
        string screen = Host.Play("click Play");
        foreach (string line in lines)
        {
            screen = Host.Play(line);
        }
        return screen;
    }

    private static Vector3 Player => Host.player.transform.position;

    private static Vector3 Eagle => Host.eagle.transform.position;

    private static Vector3 Camera => Host.camera.transform.position;

    [Fact]
    public void MenuPlayLoadsTheLevel()
    {
        Host.Start();
        Assert.Equal("menu: Play", Host.Screen());
        Assert.StartsWith("Level1:", Host.Play("click Play"));
    }

    [Fact]
    public void WalkingOffTheGroundLosesAndTheLostScreenReplaysAfreshOrGoesBack()
    {
        // Holding a for 400 frames walks the player past the ground's left end at x -6, so it
        // falls into the out-of-bounds trigger.
        Assert.Equal("lost: Replay Back", Play("d 100", "a 400"));
        Host.Play("click Replay");
        // The single frame after Replay shows a rebuilt level: the count is back to 0/6 and both
        // full hearts are active again.
        Assert.Contains(" 0/6 hearts heart1_full heart2_full ", Host.Play("1"));
        Play("a 400");
        Assert.Equal("menu: Play", Host.Play("click Back"));
    }

    [Fact]
    public void KeysRunAndTurnThePlayerAndNoKeyStopsIt()
    {
        Play("d 26");
        Assert.Equal(1, Player.x, 2);
        Assert.Equal(0.2f, Host.player.transform.localScale.x);
        Play("left 26", "1");
        Assert.Equal(-1.04f, Player.x, 2);
        Assert.Equal(-0.2f, Host.player.transform.localScale.x);
        // Ten frames with no key leave x where it was, so releasing the keys stops the player
        // instead of letting it slide.
        Host.Play("10");
        Assert.Equal(-1.04f, Player.x, 2);
    }

    [Fact]
    public void SpaceJumpsFromGroundAndStructureAndThePlayerLands()
    {
        Play("d 75", "space 1", "20");
        Assert.True(Player.y > 1.5f);
        Host.Play("a 40");
        // 1.7 is the platform's top at 1.2 plus half the player's height of 1, so the player
        // landed on the platform.
        Assert.Equal(1.7f, Player.y, 2);
        Host.Play("space 1");
        Host.Play("20");
        Assert.True(Player.y > 2.7f);
        Host.Play("100");
        Assert.Equal(1.7f, Player.y, 2);
    }

    [Fact]
    public void SpaceDoesNothingInTheAir()
    {
        // A second space pressed mid-jump ends at the same height as a jump with no second press
        // over the same 20 frames.
        Play("d 75", "space 1", "10", "space 10");
        float held = Player.y;
        Play("d 75", "space 1", "20");
        Assert.Equal(Player.y, held);
    }

    [Fact]
    public void TouchingAPickupHidesAndCountsIt()
    {
        Assert.Contains(" 1/6 ", Play("d 100", "a 30"));
        // FindObjectsOfType counts only active objects, so the pickup that was touched no longer
        // counts.
        Assert.Equal(5, GameObject.FindObjectsOfType<Collectable>().Count);
    }

    [Fact]
    public void TheBikeWithSixPickupsLoadsTheWonScreen()
    {
        // The jump and landing reach the platform pickup, then the long run right gathers the
        // other five before the bike at x 27.
        Assert.Equal("won: Replay Back", Play("d 75", "space 1", "a 30", "20", "a 10", "d 700"));
    }

    [Fact]
    public void TheBikeWithFewerPickupsDoesNothing()
    {
        // The run collects the five ground pickups but not the one on the platform, so the bike
        // leaves the level in place.
        Assert.Contains(" 5/6 ", Play("d 700"));
    }

    [Fact]
    public void PickupsBobUpByHalfAUnitAndBack()
    {
        Play("42");
        // The last pickup sits at x 12 and starts at y 0.5; after 42 frames it is half a unit
        // higher and after 84 back down.
        Assert.Equal(1, GameObject.FindObjectsOfType<Collectable>().Last().transform.position.y, 3);
        Host.Play("42");
        Assert.Equal(0.5f, GameObject.FindObjectsOfType<Collectable>().Last().transform.position.y, 3);
    }

    [Fact]
    public void CameraFollowsAndHoldsAtABoundUntilThePlayerIsBackInside()
    {
        Play("d 50");
        Assert.Equal(Player.x - 0.04f, Camera.x, 3);
        Play("a 130", "d 40");
        // After the player runs into the left wall, the camera stays at -2.04 while the player
        // walks back right.
        Assert.Equal(-2.04f, Camera.x, 2);
        Host.Play("d 60");
        Assert.Equal(Player.x - 0.04f, Camera.x, 3);
    }

    [Fact]
    public void EaglePatrolsPastThePlayerThenDivesOnceItsCooldownIsOver()
    {
        Play("d 75", "100");
        Assert.Equal(10, Eagle.y);
        Host.Play("70");
        Assert.Equal(19.3f, Eagle.x, 2);
        Assert.Equal(10, Eagle.y);
        Host.Play("20");
        Assert.True(Eagle.y < 9);
    }

    [Fact]
    public void EagleHitsEmptyHeartTwoThenHeartOneAndLose()
    {
        Assert.Contains("hearts heart1_full heart2_empty ", Play("d 75", "250"));
        float hitAt = Eagle.y;
        Host.Play("20");
        Assert.True(Eagle.y > hitAt + 1);
        Assert.Equal("lost: Replay Back", Host.Play("300"));
        Host.Play("click Replay");
        // The eagle is moved only after Replay because the reload replaces the objects that
        // Host.eagle points to.
        Host.eagle.transform.position = new Vector3(-15, 3, 0);
        Host.Play("d 75");
        Assert.Equal("lost: Replay Back", Host.Play("600"));
    }

    [Fact]
    public void EagleRetreatsFromTheGroundWhenThePlayerRanOff()
    {
        Play("d 75", "170", "a 30");
        float lowest = 10;
        for (int frame = 0; frame < 40; frame++)
        {
            Host.Play("1");
            lowest = System.Math.Min(lowest, Eagle.y);
        }
        // The eagle dives to between 0.6 and 1 above the ground, then climbs back without taking a
        // heart.
        Assert.InRange(lowest, 0.6f, 1);
        Assert.True(Eagle.y > lowest + 1);
        Assert.Contains("hearts heart1_full heart2_full ", Host.Screen());
    }

    [Fact]
    public void EagleNeverDivesAtAPlayerHiddenUnderThePlatform()
    {
        // With no lines the player stays where it starts, under the platform, for all 600 frames.
        Play();
        for (int frame = 0; frame < 60; frame++)
        {
            Assert.Equal(10, Eagle.y);
            Host.Play("10");
        }
    }
}
