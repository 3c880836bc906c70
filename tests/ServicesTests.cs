/*
 * These xUnit tests drive the game through GameRun's scripted commands (click, touch, untouch,
 * key, wait, show) and check what the platform services leave behind: sign-in state, reported
 * achievements and scores, shared files, ad log lines, the cross-promotion cache and the gift,
 * rate and exit popups. Each test begins with GameRun.Start. A test of a later launch passes the
 * earlier run's DataPath so that saved files and prefs carry over. Most tests end with NoErrors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class ServicesTests
{
    /// <summary>
    /// Prefix of a store page URL; the tests append a bundle id and compare the result with
    /// GameInfo.androidUrl, GamesCell.url or the URLs the game opened.
    /// </summary>
    const string Store = "https://play.google.com/store/apps/details?id=";

    // closes the first launch's gift and plays the tutorial; the first real round then starts by itself
    static void IntoARound(GameRun game) => game.Do("click CloseGift;wait 1;click Play;wait 1;touch Saw Player;wait 4");

    /// <summary>
    /// Reports the object's own active flag, defaulting the search root to CrossPromotion.Instance.
    /// Transform.Find returns null for a missing path, so this throws rather than returning false;
    /// the path must exist even while its canvas is hidden.
    /// </summary>
    static bool Open(string path, Component root = null) => (root ?? CrossPromotion.Instance).transform.Find(path).gameObject.activeSelf;

    [Fact] // J12
    public void SignsInSilentlyUnlocksAchievementsAtTheirScoresReportsTheScoreAndOpensTheScreens()
    {
        var game = GameRun.Start();
        Assert.True(Social.localUser.authenticated);
        IntoARound(game);
        var unlockedAt = new List<int>();
        // Each touch and untouch of the scorebox scores one point, so 500 passes reach a score of
        // 500. Whenever the count of reported achievements grows, the current score is recorded,
        // which yields the score at which each achievement was reported.
        for (int i = 0; i < 500; i++)
        {
            game.Do("touch Saw Scorebox;untouch Saw Scorebox");
            if (PlayGamesPlatform.ReportedProgress.Count > unlockedAt.Count) unlockedAt.Add(ScoreManager.score);
        }
        Assert.Equal(new[] { 5, 10, 25, 50, 100, 200, 500 }, unlockedAt);
        // Every reported progress value is 100, so each achievement is reported as complete rather
        // than partly done.
        Assert.All(PlayGamesPlatform.ReportedProgress.Values, p => Assert.Equal(100, p));

        // Touching the saw ends the round, and the wait gives the game-over step time to submit
        // the score. Single means the whole run submitted exactly one score, the final 500.
        game.Do("touch Saw Player;wait 3");
        Assert.Equal(500, PlayGamesPlatform.ReportedScores.Single().Value);
        // One Do call returns the log of every command in it, so both screens are checked from the
        // same text.
        string shown = game.Do("click Leaderboard;click Achievements");
        Assert.Contains("Play Games: leaderboard screen shown", shown);
        Assert.Contains("Play Games: achievements screen shown", shown);
        game.NoErrors();
    }

    [Fact] // J12: a sign-in after LogOut
    public void AfterLogOutTheNextLaunchStaysSignedOutUntilAScreenSignsInAgain()
    {
        var game = GameRun.Start();
        SocialService.LogOut();
        Assert.False(Social.localUser.authenticated);

        // The second launch reuses the first one's data, so the logged-out choice survives a
        // restart and no silent sign-in happens.
        game = GameRun.Start(null, game.DataPath);
        Assert.False(Social.localUser.authenticated);
        // Opening a Play Games screen signs in again on demand before showing it.
        string shown = game.Do("click Achievements");
        Assert.True(Social.localUser.authenticated);
        Assert.Contains("Play Games: achievements screen shown", shown);

        // After that sign-in, the third launch signs in silently once more.
        GameRun.Start(null, game.DataPath);
        Assert.True(Social.localUser.authenticated);
        game.NoErrors();
    }

    [Fact] // J13, with no best score yet
    public void ShareAsksThePermissionThenHandsAScreenshotAndTheTextWithTheBestScoreToTheSharePlugin()
    {
        var game = GameRun.Start();
        // Folder where the share plugin's title, text and image files are written for this test.
        string shared = Path.Combine(game.DataPath, "shared");
        // With no best score yet, the generic text is shared. The storage permission is asked
        // before anything is written.
        string said = game.Do("click CloseGift;wait 1;click Share;wait 1");
        Assert.Contains("Android permission dialog: android.permission.WRITE_EXTERNAL_STORAGE", said);
        Assert.Equal("Play with me!", File.ReadAllText(Path.Combine(shared, "title.txt")));
        Assert.Equal("Download this amazing game and see how far you can get!", File.ReadAllText(Path.Combine(shared, "text.txt")));

        // Plays the tutorial, then a round with two scorebox points that ends on the saw, so the
        // best score becomes 2.
        game.Do("click Play;wait 1;touch Saw Player;wait 4;touch Saw Scorebox;untouch Saw Scorebox;touch Saw Scorebox;untouch Saw Scorebox;touch Saw Player;wait 3");
        game.Do("click Share;wait 1");
        Assert.Equal("I just managed a score of 2! Can you beat it?", File.ReadAllText(Path.Combine(shared, "text.txt")));
        // The 1×1 size is only a starting size; LoadImage resizes the texture to the PNG's
        // dimensions, which are then compared with the screen's.
        var screenshot = new Texture2D(1, 1);
        Assert.True(screenshot.LoadImage(File.ReadAllBytes(Path.Combine(shared, "image.png"))));
        Assert.Equal((Screen.width, Screen.height), (screenshot.width, screenshot.height));
        game.NoErrors();
    }

    [Fact] // J14
    public void BannerUnlessAdsAreRemovedInterstitialAfterAMinuteOfPlayAndARewardedVideoPays()
    {
        var game = GameRun.Start();
        // The banner appears at launch, before any input.
        Assert.Contains("AppLovin: banner shown", game.Output);
        IntoARound(game);
        // A first round of about 30 seconds brings no interstitial. The second round pushes the
        // total play time past a minute, and the interstitial shows when it ends.
        Assert.DoesNotContain("interstitial shown", game.Do("wait 30;touch Saw Player;wait 3"));
        Assert.Contains("AppLovin: interstitial shown", game.Do("click Play;wait 30;touch Saw Player;wait 3"));

        string said = game.Do("click Wheel;wait 2;click ViewAd;wait 2");
        Assert.Contains("AppLovin: rewarded video shown", said);
        // 50 from the first-launch gift plus 25 paid by the rewarded video.
        Assert.Equal(50 + 25, IStore.GetBalance("vc"));
        game.NoErrors();

        // The remove-ads item is granted directly, because buying it through the shop ends in an
        // error popup. The next launch then shows no banner.
        IStore.Give(".removead", 1); // as a paid purchase would (the market stand-in answers unpaid)
        game = GameRun.Start(null, game.DataPath);
        Assert.DoesNotContain("banner shown", game.Output);
    }

    [Fact] // J15, with Escape closing the house ad and the panel
    public void LaterLaunchesShowTheNextHouseAdAndMoreGamesListsTheServersGamesWhoseLinksOpen()
    {
        // The first launch never shows a house ad.
        var first = GameRun.Start();
        Assert.False(Open("InterstitialCanvas"));

        var game = GameRun.Start(null, first.DataPath);
        // By the second launch the promotion list has been fetched into the cache and includes
        // delta.
        Assert.Contains("com.ralvetro.delta", File.ReadAllText(Path.Combine(first.DataPath, "_MoreGames", "promotion.json")));
        Assert.True(Open("InterstitialCanvas"));
        GameInfo ad = GameRun.Find("DownloadImage").GetComponent<GameInfo>();
        Assert.Equal("com.ralvetro.alpha", ad.bundleId); // lowest interstitialOrder but this game's own and delta's 0
        // Escape closes the house ad without opening any URL.
        game.Do("key Escape;wait 1");
        Assert.False(Open("InterstitialCanvas"));

        game.Do("click More;wait 1");
        Assert.True(Open("MoreGamesCanvas"));
        // The panel lists four games in this order, each with a loaded texture, and leaves out
        // this game itself.
        Assert.Equal(new[] { "delta", "alpha", "bravo", "charlie" }.Select(g => Store + "com.ralvetro." + g),
            CrossPromotion.Instance.creativeImages.Select(i => i.GetComponent<GameInfo>().androidUrl));
        Assert.All(CrossPromotion.Instance.creativeImages, i => Assert.NotNull(i.texture));
        // Game1 opens alpha, the second entry in creativeImages.
        game.Do("click Game1");
        Assert.Equal(Store + "com.ralvetro.alpha", Application.OpenedURLs.Last());
        game.Do("key Escape;wait 1");
        Assert.False(Open("MoreGamesCanvas"));

        // The third launch moves on to the next house ad, bravo. Clicking its image opens that
        // store page and closes the canvas.
        game = GameRun.Start(null, first.DataPath);
        game.Do("click DownloadImage;wait 1");
        Assert.Equal(Store + "com.ralvetro.bravo", Application.OpenedURLs.Last());
        Assert.False(Open("InterstitialCanvas"));
        game.NoErrors();
    }

    [Fact] // J16
    public void TheMoreGamesCacheComesFromResourcesThenFollowsTheRemoteListAndMoreGamesMakesACellPerOtherGame()
    {
        // The first launch seeds the cache from the bundled Resources copy of games.json and
        // writes one image per game into _ActiveDir, including this game's own swing entry.
        var game = GameRun.Start();
        string cache = Path.Combine(game.DataPath, "_MoreGames");
        // Reads the url of every GamesCell under GamesGrid, in hierarchy order.
        string[] Cells() => GameRun.Find("GamesGrid").GetComponentsInChildren<GamesCell>().Select(c => c.url).ToArray();
        Assert.Equal(Resources.Load<TextAsset>("_MoreGames/games").text, File.ReadAllText(Path.Combine(cache, "games.json")));
        Assert.Equal(new[] { "alpha", "bravo", "charlie", "swing" },
            Directory.GetFiles(Path.Combine(cache, "_ActiveDir")).Select(Path.GetFileNameWithoutExtension).OrderBy(n => n));
        // The grid gets one cell per other game, so swing appears in the image folder but has no
        // cell.
        Assert.Equal(new[] { "bravo", "alpha", "charlie" }.Select(g => Store + "com.ralvetro." + g), Cells());

        game = GameRun.Start(null, game.DataPath); // the remote list has changed: it adds delta
        string delta = Path.Combine(cache, "_ActiveDir", "delta.png");
        Assert.Contains("com.ralvetro.delta", File.ReadAllText(Path.Combine(cache, "games.json")));
        Assert.True(File.Exists(delta));
        Assert.Equal(4, Cells().Length);
        game.Do("click GamesCell(Clone)");
        // The clicked cell opens one of the listed URLs and nothing else.
        Assert.Contains(Application.OpenedURLs.Single(), Cells());

        // The image is back-dated. If an unchanged list re-downloaded it, the write time would
        // move and the assert below would fail.
        var old = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        File.SetLastWriteTimeUtc(delta, old);
        game = GameRun.Start(null, game.DataPath); // unchanged: nothing is fetched again
        Assert.Equal(old, File.GetLastWriteTimeUtc(delta));
        game.NoErrors();
    }

    [Fact] // J17, with Escape closing the gift
    public void TheGiftShowsOncePerVersionAndPaysOnClose()
    {
        var game = GameRun.Start();
        // On the first launch of a version the gift popup opens by itself.
        Assert.True(NewUpdate.isNotificationPopUpOpen);
        game.Do("key Escape;wait 1");
        Assert.False(NewUpdate.isNotificationPopUpOpen);
        Assert.False(Open("GiftCanvas/GiftPopup", NewUpdate.Instance));
        // Closing the gift with Escape also leaves the notification canvas hidden, and it pays 50.
        Assert.False(Notification.Notify.canvas.activeSelf);
        Assert.Equal(50, IStore.GetBalance("vc"));

        // A second launch of the same version does not show the gift again.
        GameRun.Start(null, game.DataPath);
        Assert.False(NewUpdate.isNotificationPopUpOpen);

        // A new version string counts as a new update, so the gift shows again and pays another
        // 50, for 100 in total.
        game = GameRun.Start(null, game.DataPath, version: "2.0");
        Assert.True(Open("GiftCanvas/GiftPopup", NewUpdate.Instance));
        game.Do("click CloseGift;wait 1");
        Assert.Equal(100, IStore.GetBalance("vc"));
        game.NoErrors();
    }

    [Fact] // J18
    public void EveryThirtyGamesTheRatePopupAsksUntilYesOpensTheStorePage()
    {
        var game = GameRun.Start();
        IntoARound(game);
        // IntoARound leaves round 1 running. Each of these 29 passes ends a round and starts the
        // next, so rounds 1 to 29 end here without a popup.
        for (int i = 1; i < 30; i++) game.Do("touch Saw Player;wait 3;click Play;wait 1");
        Assert.False(Notification.Notify.canvas.activeSelf);
        // Ending round 30 brings up the rate popup. The show command prints the popup's texts as
        // "Name: text" lines.
        string shown = game.Do("touch Saw Player;wait 3;show");
        Assert.Equal(Notification.TYPE.RATE, Notification.Notify.CURRENT_ACTION);
        foreach (string text in new[] { "PopupTitle: Rate us", "PopupDescription: Enjoying the game? Please take a moment to rate it.", "YesText: Yes", "NoText: Later" })
            Assert.Contains(text, shown);
        // Later only closes the popup; no URL is opened.
        game.Do("click No;wait 1");
        Assert.False(Notification.Notify.canvas.activeSelf);
        Assert.Empty(Application.OpenedURLs);

        PlayerPrefs.SetInt("stat_GamePlayed", 59); // skips ahead to the 60th game
        // At game 60 the popup asks again. Yes opens this game's store page and stores reviewKey
        // 1.
        game.Do("click Play;wait 1;touch Saw Player;wait 3;click Yes;wait 1");
        Assert.Equal(Store + "com.ralvetro.swing", Application.OpenedURLs.Single());
        Assert.Equal(1, PlayerPrefs.GetInt("reviewKey"));
        // With reviewKey set, game 90 shows no popup.
        PlayerPrefs.SetInt("stat_GamePlayed", 89);
        game.Do("click Play;wait 1;touch Saw Player;wait 3");
        Assert.False(Notification.Notify.canvas.activeSelf);

        // The home Rate and Like buttons open their URLs directly. Skip(1) leaves out the store
        // URL opened by Yes.
        game.Do("click Rate;click Like");
        Assert.Equal(new[] { Store + "com.thecyravan.swing", "https://www.facebook.com/TheCyravan" }, Application.OpenedURLs.Skip(1));
        game.NoErrors();
    }

    [Fact] // J19
    public void EscapeAtHomeAsksToQuitAndYesQuits()
    {
        var game = GameRun.Start();
        // Escape on the home screen opens the exit popup; the gift must be closed first, or Escape
        // would close the gift instead.
        string shown = game.Do("click CloseGift;wait 1;key Escape;wait 1;show");
        Assert.Equal(Notification.TYPE.EXIT, Notification.Notify.CURRENT_ACTION);
        Assert.Contains("PopupDescription: Do you want to quit the game?", shown);
        game.Do("click No;wait 1");
        Assert.False(Notification.Notify.canvas.activeSelf);
        // No closes the popup and nothing requests a quit.
        Assert.False(Engine.QuitRequested);

        // Yes logs "[quit]" and sets Engine.QuitRequested.
        Assert.Contains("[quit]", game.Do("key Escape;wait 1;click Yes"));
        Assert.True(Engine.QuitRequested);
        game.NoErrors();
    }
}
