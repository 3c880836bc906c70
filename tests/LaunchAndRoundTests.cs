/*
 * Plays whole game journeys through GameRun: each test starts the game with Start, feeds it text
 * commands through Do (clicks, waits, touches between two named objects, taps, keys), then checks
 * the active scene, UI texts, PlayerPrefs, the store balance and what was printed. Returning gives
 * a game whose next Play begins a real round instead of the tutorial. Each test ends with
 * NoErrors, which asserts that Engine.Errors is empty. Start puts static state back and tests
 * never run in parallel, so a test can rely only on prefs it sets itself or on a data folder it
 * passes back to Start.
 */
using Soomla.Store;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LaunchAndRoundTests
{
    /// <summary>
    /// Reads the Text of the last object with that name, since Find uses LastOrDefault; if no such
    /// object exists this ends in a NullReferenceException.
    /// </summary>
    static string Text(string name) => GameRun.Find(name).GetComponent<Text>().text;

    // the saw's star shows only while the swinging arm passes below; wait for it
    static void WaitForStar(GameRun game)
    {
        // Polls in 0.1 s steps, 80 at most, so about 8 s of game time. A timeout does not fail
        // here; the caller's later touch and assertions do.
        for (int i = 0; i < 80 && GameRun.Find("Star") == null; i++) game.Do("wait 0.1");
    }

    // past the tutorial, as a player is after the first run (J3 plays it)
    static GameRun Returning()
    {
        var game = GameRun.Start();
        game.Do("click CloseGift;wait 1");
        // J3 shows that without this value the first Play runs the tutorial.
        PlayerPrefs.SetInt("FirstTimeTutorial", 3);
        return game;
    }

    [Fact] // J1
    public void LaunchShowsHomeWithScoresRubiesMusicAndStartedServices()
    {
        var first = GameRun.Start();
        first.Do("click CloseGift;wait 1");
        PlayerPrefs.SetInt("lastScore", 4);
        PlayerPrefs.SetInt("HighScore", 9);

        // The second launch reuses the first run's DataPath, so the scores and rubies written
        // during the first run are present at this start.
        var game = GameRun.Start(null, first.DataPath);
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
        Assert.True(GameRun.Find("Home").activeSelf);
        Assert.NotNull(GameRun.Find("Play"));
        Assert.Equal("4", Text("LastScore"));
        Assert.Equal("9", Text("BestScore"));
        Assert.True(SoomlaStore.Initialized);
        // A new player starts with 50 of currency "vc", and the Rubies label shows that same
        // balance.
        Assert.Equal(50, IStore.GetBalance("vc"));
        Assert.Equal("50", Text("Rubies"));
        Assert.True(AppLovin.IsIncentInterstitialReady());
        Assert.Contains("AppLovin: banner shown", game.Output);
        Assert.True(Social.localUser.authenticated);
        Assert.True(SoundManager.Instance.bgSound1.isPlaying);
        game.NoErrors();
    }

    [Fact] // J2
    public void RoundCountsScoreboxPassesPaysAStarAndEndsInAGameOverAtHome()
    {
        var game = Returning();
        int rubies = IStore.GetBalance("vc");
        // Each touch and untouch pair on the Scorebox counts one pass, so two pairs give the Score
        // of 2 checked below.
        game.Do("click Play;wait 1;tap;touch Saw Scorebox;untouch Saw Scorebox;touch Saw Scorebox;untouch Saw Scorebox");
        Assert.False(Manager.Instance.homeItems.activeSelf);
        Vector3 toSaw = Player.instance.circleObject.position - Player.instance.character.transform.position;   // the eyes follow the saw
        // Direction to the saw in degrees, shifted by 90 to match the eye's z rotation: a saw
        // straight to the right gives atan2 0, so look is 90.
        double look = System.Math.Atan2(toSaw.y, toSaw.x) * 180 / System.Math.PI + 90;
        double eye = Player.instance.character.leftEyeball.GetChild(0).localEulerAngles.z;
        // Wraps the difference into -180..180 before the 2 degree check, so eye 359 against look 1
        // gives (358 + 540) % 360 - 180 = -2 and passes.
        Assert.InRange(((eye - look) % 360 + 540) % 360 - 180, -2, 2);
        Assert.Contains("jump0", AudioSource.Played);
        Assert.Equal("2", Text("Score"));
        WaitForStar(game);
        game.Do("touch Player Star");
        // Touching the star pays exactly one ruby.
        Assert.Equal(rubies + 1, IStore.GetBalance("vc"));

        game.Do("touch Saw Player;wait 1.5");
        Assert.True(Player.instance.isDead);
        // 1.5 s after the fatal touch the player is dead but key_hs is still 0; the scores appear
        // only after the further 2 s wait.
        Assert.Equal(0, PlayerPrefs.GetInt("key_hs"));
        game.Do("wait 2");
        foreach (string key in new[] { "key_hs", "HighScore", "lastScore", "stat_TotalScore" })
            Assert.Equal(2, PlayerPrefs.GetInt(key));
        Assert.Equal(1, PlayerPrefs.GetInt("stat_GamePlayed"));
        // The round counts as one game and adds some time played.
        Assert.True(PlayerPrefs.GetInt("stat_TimeSpent") > 0);
        Assert.True(GameRun.Find("Home").activeSelf);
        Assert.Equal("2", Text("LastScore"));
        game.NoErrors();
    }

    [Fact] // J3
    public void FirstPlayRunsTheTutorialThenARealRoundStartsByItself()
    {
        var game = GameRun.Start();
        game.Do("click CloseGift;wait 1;click Play;wait 1");
        Assert.True(GameRun.Find("Tutorial").activeSelf);
        // The Trigger and then the tuto touch pause the circle and show the Hand prompt; the tap
        // below resumes it and removes the Hand.
        game.Do("touch Saw Trigger;touch Saw tuto");
        Assert.True(CircleObject.Instance.isPaused);
        Assert.NotNull(GameRun.Find("Hand"));
        game.Do("tap");
        Assert.False(CircleObject.Instance.isPaused);
        Assert.Null(GameRun.Find("Hand"));

        game.Do("touch Saw Player;wait 2.2");
        // Dying in the tutorial leaves FirstTimeTutorial at 1, and 2 s later a real round is
        // running without going back to the home screen.
        Assert.Equal(1, PlayerPrefs.GetInt("FirstTimeTutorial"));
        game.Do("wait 2");
        Assert.False(GlobalData.isInTutorial);
        Assert.True(GlobalData.isInGamePlay);
        Assert.False(Manager.Instance.homeItems.activeSelf);
        Assert.NotNull(GameRun.Find("Score"));
        game.NoErrors();
    }

    [Fact] // J4
    public void PauseByButtonEscapeAndAppPauseStopsTimeUntilResumedAndExitGoesHome()
    {
        var game = Returning();
        game.Do("click Play;wait 1;click Pause");
        Assert.Equal(Notification.TYPE.PAUSE, Notification.Notify.CURRENT_ACTION);
        game.Do("wait 0.5");
        Assert.Equal(1, GameRun.Find("Pause").transform.localScale.x);   // the pressed button grows back while time stands still
        Assert.Equal("Paused", Text("PopupTitle"));
        Assert.Equal(0, Time.timeScale);
        // After Ok, time runs again and a single Scorebox pass makes the score 1.
        game.Do("click Ok;wait 1;touch Saw Scorebox;untouch Saw Scorebox");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Notification.Notify.canvas.activeSelf);
        Assert.Equal("1", Text("Score"));

        // Escape with no popup open pauses the game.
        game.Do("key Escape");
        Assert.Equal(0, Time.timeScale);
        game.Do("key Escape");      // with the popup open: it closes
        Assert.Equal(1, Time.timeScale);
        Assert.False(Notification.Notify.canvas.activeSelf);

        // The pause command stops time as well; Exit from that popup then brings timeScale back to
        // 1 and returns home.
        game.Do("pause");
        Assert.Equal(0, Time.timeScale);
        game.Do("click Exit;wait 2");
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameRun.Find("Home").activeSelf);
        Assert.NotNull(GameRun.Find("Play"));
        game.NoErrors();
    }

    [Fact] // J5
    public void ReviveAfterAGameOverKeepsTheScoreAndShowsTheVideo()
    {
        var game = Returning();
        // One pass and then a death; the 4 s wait reaches the game over, where a rewarded video
        // must be ready before Revive is offered.
        game.Do("click Play;wait 1;touch Saw Scorebox;untouch Saw Scorebox;touch Saw Player;wait 4");
        Assert.True(AppLovin.IsIncentInterstitialReady());
        // Revive keeps the score of 1, and play goes on from it to 2.
        game.Do("click Revive;wait 1");
        Assert.Equal("1", Text("Score"));
        game.Do("touch Saw Scorebox;untouch Saw Scorebox");
        Assert.Equal("2", Text("Score"));

        // Do returns only what this call printed, so the video message has to come from the second
        // game over.
        string end = game.Do("touch Saw Player;wait 4");
        Assert.Contains("rewarded video shown", end);
        Assert.Equal(2, PlayerPrefs.GetInt("lastScore"));
        // Once a revive has been used, the second game over leaves no Revive object.
        Assert.Null(GameRun.Find("Revive"));
        game.NoErrors();
    }
}
