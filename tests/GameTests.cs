// Plays the game's jobs through the example's scenes, held keys, frames and button presses.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
    public void LostScreenReplaysAfreshOrGoesBack()
    {
        Assert.Equal("lost: Replay Back", Play("d 100", "a 400"));
        Host.Play("click Replay");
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
        Host.Play("10");
        Assert.Equal(-1.04f, Player.x, 2);
    }

    [Fact]
    public void SpaceJumpsFromGroundAndStructureAndThePlayerLands()
    {
        Play("d 75", "space 1", "20");
        Assert.True(Player.y > 1.5f);
        Host.Play("a 40");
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
        Play("d 75", "space 1", "10", "space 10");
        float held = Player.y;
        Play("d 75", "space 1", "20");
        Assert.Equal(Player.y, held);
    }

    [Fact]
    public void TouchingAPickupHidesAndCountsIt()
    {
        Assert.Contains(" 1/6 ", Play("d 100", "a 30"));
        Assert.Equal(5, GameObject.FindObjectsOfType<Collectable>().Count);
    }

    [Fact]
    public void TheBikeWithSixPickupsLoadsTheWonScreen()
    {
        Assert.Equal("won: Replay Back", Play("d 75", "space 1", "a 30", "20", "a 10", "d 700"));
    }

    [Fact]
    public void TheBikeWithFewerPickupsDoesNothing()
    {
        Assert.Contains(" 5/6 ", Play("d 700"));
    }
}
