/*
 * Exercises the level player's shot cycle: aim, power, launch, stop, and aim again. It also covers
 * pausing and ending the run by falling, by touching death, or by finishing. Each test starts from
 * a freshly built level after one frame, and mouse-ups are given on the last frame of a Frames
 * call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : SceneTest
{
    readonly PlayerControl player;
    readonly Transform pivot, mask;

    public PlayerTests()
    {
        Scenes.Level();
        player = Object.FindObjectOfType<PlayerControl>();
        pivot = player.transform.Find("arrowPivot");
        mask = pivot.Find("arrowMask");
        Frames(1);
    }

    Rigidbody2D Body => player.GetComponent<Rigidbody2D>();

    /// <summary>
    /// True when one frame changes the arrow's rotation, that is, while aiming.
    /// </summary>
    bool Swinging()
    {
        var before = pivot.rotation;
        Frames(1);
        return !before.Equals(pivot.rotation);
    }

    bool PowerMoving()
    {
        float before = mask.localPosition.x;
        Frames(1);
        return before != mask.localPosition.x;
    }

    [Fact]
    public void AimThenPowerThenLaunchAlongTheArrow()
    {
        Assert.True(Swinging());
        // Five frames ending in a click fix the angle. The power mask then moves while the angle
        // stays.
        Frames(5, true);
        var angle = pivot.rotation;
        Assert.True(PowerMoving());
        Assert.Equal(angle, pivot.rotation);
        Frames(20, true);
        // The power mask's x, offset by 2.5, times the level's additionalForce of 20.
        float force = (mask.localPosition.x + 2.5f) * 20f;
        Frames(1);
        Assert.False(pivot.gameObject.activeSelf);
        // Compared as Vector3 because the velocity is a Vector2, whose z is 0.
        Assert.Equal(angle * Vector2.right * force, (Vector3)Body.velocity);
    }

    [Fact]
    public void MouseUpsWhileMovingDoNothingAndTheArrowReturnsOnceStopped()
    {
        Frames(5, true);
        Frames(20, true);
        Frames(6, true);
        // The clicks after the launch should change nothing while the body moves.
        Frames(Engine.FramesPerSecond, true);
        Assert.False(pivot.gameObject.activeSelf);
        Body.velocity = new Vector2(0, 0);
        // Stopping the body brings the arrow back on the next frame, swinging again.
        Frames(1);
        Assert.True(pivot.gameObject.activeSelf);
        Assert.True(Swinging());
    }

    [Fact]
    public void PauseIgnoresClicksAndResumeGoesOnWithThePower()
    {
        Frames(5, true);
        var canvas = Scenes.Find<PauseCanvasController>("canvas");
        canvas.Pause();
        Frames(10, true);
        Assert.True(Scenes.PauseScreen.activeSelf);
        Assert.False(Body.simulated);
        Assert.False(PowerMoving());
        canvas.Resume();
        // FramesPerSecond / 10 is 6 frames.
        Frames(Engine.FramesPerSecond / 10);
        Assert.False(Scenes.PauseScreen.activeSelf);
        Assert.True(Body.simulated);
        Assert.True(PowerMoving());
        Assert.False(Swinging());
    }

    [Fact]
    public void PauseDuringLaunchRestartsAtTheAim()
    {
        Frames(5, true);
        Frames(20, true);
        Frames(1);
        var canvas = Scenes.Find<PauseCanvasController>("canvas");
        canvas.Pause();
        Frames(Engine.FramesPerSecond);
        Body.velocity = new Vector2(0, 0);
        canvas.Resume();
        // Seven frames after resuming with the body stopped, the arrow is back and aiming
        // restarts.
        Frames(Engine.FramesPerSecond / 10 + 1);
        Assert.True(pivot.gameObject.activeSelf);
        Assert.True(Swinging());
    }

    [Fact]
    public void FallingEndsTheRunWithScoreAndCoins()
    {
        PlayerPrefs.SetInt("playerCoins", 10);
        player.transform.position = new Vector3(37.9f, -7);
        Frames(1);
        Assert.False(player.gameObject.activeSelf);
        Assert.True(Scenes.EndScreen.activeSelf);
        // At x 37.9 the score reads 37, and the 10 saved coins become 13.
        Assert.Equal(("SCORE: 37", 13), (EndText(), PlayerPrefs.GetInt("playerCoins")));
    }

    [Fact]
    public void TouchingDeathEndsAnUnscoredRun()
    {
        // With scoring off, death shows "TRY AGAIN?" and pays nothing, so coins stay at the
        // default 0.
        player.Set("useScore", false);
        var spikes = Scenes.Add<DeathTouch>("spikes");
        Frames(1);
        spikes.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D());
        Assert.False(player.gameObject.activeSelf);
        Assert.Equal(("TRY AGAIN?", 0), (EndText(), PlayerPrefs.GetInt("playerCoins")));
    }

    [Fact]
    public void FinishingUnlocksTheNextLevel()
    {
        var flag = Scenes.Add<OnLevelFinish>("flag").Set("levelBeat", "level1Beat");
        Frames(1);
        flag.gameObject.SendMessage("OnCollisionEnter2D");
        Assert.False(player.gameObject.activeSelf);
        Assert.Equal("Congrats!", EndText());
        SceneManager.LoadScene(0);
        // PlayerPrefs lives in memory for the run, so the level1Beat written by the flag unlocks
        // level 2 on the rebuilt menu.
        Scenes.Menu();
        Frames(1);
        Assert.Equal("map", Scenes.Find<Image>("level2").sprite.name);
    }
}
