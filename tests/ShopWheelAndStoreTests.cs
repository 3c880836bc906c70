/*
 * These xUnit tests cover the shop, the spin wheel, the bonus offers, the stats page, the sound
 * settings and the market purchase buttons, all driven by GameRun's scripted commands. They check
 * the "vc" ruby balance through IStore, character ownership, the CURRENT_CHAR and stat prefs, the
 * active scene, and the notification popup's type and text. Most tests close the first-launch gift
 * first, which pays the starting 50 rubies that the expected balances build on.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopWheelAndStoreTests
{
    /// <summary>
    /// Reads the UI Text of the named object; the object must exist and carry a Text component.
    /// </summary>
    static string Text(string name) => GameRun.Find(name).GetComponent<Text>().text;

    // the free offer's timer as BonusCurrency writes it
    static string Stamp(DateTime t) => t.Year + "_" + t.Month + "_" + t.Day + "_" + t.Hour + "_" + t.Minute + "_" + t.Second;

    [Fact] // J6
    public void TheShopSellsACharacterForTwentyFiveSelectsOwnedOnesAndPlayStartsARound()
    {
        var game = GameRun.Start();
        game.Do("click CloseGift;wait 1;click Shop;wait 2");   // the new-version gift pays 50 rubies
        Assert.Equal("Purchase", SceneManager.GetActiveScene().name);
        // Trim allows for padding around the price label.
        Assert.Equal("25", Text("char1Price").Trim());
        game.Do("click char1;wait 2");
        // The 50 from the gift minus the 25 price.
        Assert.Equal(25, IStore.GetBalance("vc"));
        Assert.True(IStore.IsPurchased("char1"));
        Assert.Equal(1, PlayerPrefs.GetInt("CURRENT_CHAR"));
        // A successful purchase opens the notification canvas with a SUCCESS popup.
        Assert.True(Notification.Notify.canvas.activeSelf);
        Assert.Equal(Notification.TYPE.SUCCESS, Notification.Notify.CURRENT_ACTION);

        game.Do("click Ok;wait 1;click char0;wait 0.5");         // owned items are just selected
        Assert.Equal(0, PlayerPrefs.GetInt("CURRENT_CHAR"));
        game.Do("click char1;wait 0.5");
        Assert.Equal(1, PlayerPrefs.GetInt("CURRENT_CHAR"));
        // Reselecting an owned character charges nothing and opens no popup.
        Assert.Equal(25, IStore.GetBalance("vc"));
        Assert.False(Notification.Notify.canvas.activeSelf);

        // Play loads the Gameplay scene, starts the round and hides the home items.
        game.Do("click Play;wait 2");
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
        Assert.True(Manager.gameStarted && GlobalData.isInGamePlay);
        Assert.False(Manager.Instance.homeItems.activeSelf);
        game.NoErrors();
    }

    [Fact] // J6
    public void TooFewRubiesInTheShopShakeTheBalanceAndOfferAVideoThatUnlocksTheItem()
    {
        var game = GameRun.Start();
        game.Do("click CloseGift;wait 1");
        IStore.Take("vc", 40);                                   // 10 rubies left, under the price
        game.Do("click Shop;wait 2");
        GameObject adUnlock = GameRun.Find("char1").transform.Find("UnlockForAds1").gameObject;
        // AudioSource.Played records the names of the clips played, so the empty case proves the
        // sound comes from the click.
        Assert.DoesNotContain("notEnoughCurrency", AudioSource.Played);
        // A click with 10 rubies plays the sound, shakes the ruby balance and shows the
        // watch-a-video unlock, but buys nothing.
        game.Do("click char1;wait 0.2");
        Assert.Contains("notEnoughCurrency", AudioSource.Played);
        Assert.True(PurchasePage.Instance.ruby.GetComponent<Animation>().isPlaying);
        Assert.True(adUnlock.activeSelf);
        Assert.False(IStore.IsPurchased("char1"));

        // The video unlock grants and selects char1 without touching the 10 rubies, then hides its
        // button.
        game.Do("wait 1;click UnlockForAds1;wait 1");
        Assert.True(IStore.IsPurchased("char1"));
        Assert.Equal(1, PlayerPrefs.GetInt("CURRENT_CHAR"));
        Assert.Equal(10, IStore.GetBalance("vc"));
        Assert.False(adUnlock.activeSelf);

        game.Do("click char2;wait 1;click UnlockForAds2");   // the list scrolls to the new character
        // The spacing is char1's x offset, taken as one step from char0. The holder shifts by
        // minus two steps to centre char2: with a spacing of 300 it ends at -600, compared to one
        // decimal place.
        float spacing = ((RectTransform)GameRun.Find("char1").transform).anchoredPosition.x;
        Assert.Equal(-2 * spacing, ((RectTransform)PurchasePage.Instance.purchaseCharHolder.transform).anchoredPosition.x, 1);
        game.NoErrors();
    }

    [Fact] // J7
    public void ASpinCostsAHundredSlowsDownAndOkayPaysThePartUnderThePointer()
    {
        var game = GameRun.Start();
        game.Do("click CloseGift;wait 1");
        IStore.Give("vc", 150);                                  // 200 with the gift
        game.Do("click Wheel;wait 2;click Spin;wait 0.5");
        // 200 minus the 100 spin price.
        Assert.Equal(100, IStore.GetBalance("vc"));
        Rigidbody2D wheel = GameRun.Find("Wheel").GetComponent<Rigidbody2D>();
        // Half a second in, then one second later, the speed has at most halved but stays at 1 or
        // more, so the wheel is slowing without having stopped.
        float early = Mathf.Abs(wheel.angularVelocity);
        game.Do("wait 1");
        Assert.InRange(Mathf.Abs(wheel.angularVelocity), 1, early * 0.5f);

        game.Do("wait 8;touch Pointer Part3;wait 0.15");         // stopped: the pointer rests on part 3 (100)
        IncentiveWheelPart part = GameRun.Find("Part3").GetComponent<IncentiveWheelPart>();
        // The winning part's sprite shows a different color from its stored one, which is the
        // flash.
        Assert.NotEqual(part.color, part.sprite.color);          // flashed
        game.Do("wait 2");
        Assert.Equal("100", Text("ResultValue"));
        game.Do("click RotateAgain;wait 1");                     // pays the 100, then spins for 100
        Assert.Equal(100, IStore.GetBalance("vc"));
        // The new spin is running fast again.
        Assert.True(Mathf.Abs(wheel.angularVelocity) > 100);
        game.Do("wait 10;click Okay;wait 1");                    // stopped on part 3 again
        // 100 plus the 100 paid by Okay.
        Assert.Equal(200, IStore.GetBalance("vc"));
        Assert.Equal(-500f, GameRun.Find("SpinPanel").transform.localPosition.y, 1);   // Spin is back in place
        game.NoErrors();
    }

    [Fact] // J7
    public void UnderAHundredRubiesTheWheelSaysInsufficientAndAVideoPaysTwentyFive()
    {
        var game = GameRun.Start();
        game.Do("click CloseGift;wait 1;click Wheel;wait 2;click Spin;wait 0.5");   // 50 rubies from the gift
        // The insufficient message has slid in to x 0, the sound plays and no rubies are taken.
        Assert.Equal(0f, GameRun.Find("InsufficientMessage").transform.localPosition.x, 1);
        Assert.Contains("notEnoughCurrency", AudioSource.Played);
        Assert.Equal(50, IStore.GetBalance("vc"));

        game.Do("wait 2;click ViewAd;wait 2");
        // The video pays 25, so 50 becomes 75.
        Assert.Equal(75, IStore.GetBalance("vc"));
        game.NoErrors();
    }

    [Fact] // J8
    public void TheFreeOfferPaysOnceEverySixHoursAndUnlockPutsANewCharacterOnThePlayer()
    {
        var game = GameRun.Start();
        game.Do("click CloseGift;wait 1;click Offers;click Free;wait 5");
        // The expected balance is written as the gift's 50 plus two further amounts, 155 in all,
        // after the free offer.
        Assert.Equal(50 + 25 + 80, IStore.GetBalance("vc"));
        game.Do("click Offers;wait 0.5");
        Assert.False(BonusCurrency.Instance.freeButton.activeSelf);   // the 6-hour timer runs

        // Backdating the stored stamp by seven hours puts it past the six-hour timer, so Free
        // becomes available again.
        PlayerPrefs.SetString("DAILY_OFFER_TIME", Stamp(DateTime.Now.AddHours(-7)));
        game.Do("click Offers;click Free;wait 5");
        // The second claim brings 155 up to 205.
        Assert.Equal(155 + 25 + 25, IStore.GetBalance("vc"));
        game.Do("click Offers;wait 0.5");
        Assert.False(BonusCurrency.Instance.freeButton.activeSelf);   // restarted

        // UnlockCharacter buys a character other than char0 for 25 rubies, selects it and puts its
        // body sprite on the player.
        game.Do("click UnlockCharacter;wait 2");
        int chosen = PlayerPrefs.GetInt("CURRENT_CHAR");
        Assert.NotEqual(0, chosen);
        Assert.True(IStore.IsPurchased("char" + chosen));
        Assert.Equal(205 - 25, IStore.GetBalance("vc"));
        Assert.Equal("body" + chosen, Player.instance.character.bodySprite.name);
        game.NoErrors();
    }

    [Fact] // J8
    public void WithTooFewRubiesNoCharacterIsUnlocked()
    {
        var game = GameRun.Start();
        game.Do("click CloseGift;wait 1");
        IStore.Take("vc", 30);                                   // 20 rubies left
        game.Do("wait 0.5");
        // With 20 rubies, below the 25 price, the unlock button stays hidden.
        Assert.False(BonusCurrency.Instance.unlockCharacterButton.activeSelf);
        game.Do("click UnlockCharacter;wait 1");
        Assert.Equal(20, IStore.GetBalance("vc"));
        // Checks characters 1 to 14; clicking unlock anyway bought none and kept char0.
        for (int i = 1; i < 15; i++) Assert.False(IStore.IsPurchased("char" + i));
        Assert.Equal(0, PlayerPrefs.GetInt("CURRENT_CHAR"));
        game.NoErrors();
    }

    [Fact] // J9
    public void TheStatsPageShowsWhatTheRoundsLeftInTheStatPrefs()
    {
        var game = GameRun.Start();
        // the tutorial ends at the first hit; a round of 2 starts by itself, then a round of 1
        game.Do("click CloseGift;wait 1;click Play;wait 1;touch Saw Player;wait 4");
        // A round with two points, followed by a round with one point.
        game.Do("touch Saw Scorebox;untouch Saw Scorebox;touch Saw Scorebox;untouch Saw Scorebox;touch Saw Player;wait 4");
        game.Do("click Play;wait 1;touch Saw Scorebox;untouch Saw Scorebox;touch Saw Player;wait 4");
        game.Do("click Stats;wait 2");
        Assert.Equal("Stat", SceneManager.GetActiveScene().name);
        // Best 2, two games, a total of 3, and an average of 3 over 2 games shown as 1.
        Assert.Equal("2", Text("BestScore"));
        Assert.Equal("2", Text("GamesPlayed"));
        Assert.Equal("3", Text("TotalScore"));
        Assert.Equal("1", Text("Average"));
        int seconds = PlayerPrefs.GetInt("stat_TimeSpent");
        Assert.True(seconds > 0);
        // Under an hour, the time is shown as seconds alone with an "s" suffix.
        Assert.Equal(seconds + "s", Text("TimeSpent"));
        game.Do("click Back;wait 2");
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
        PlayerPrefs.SetInt("stat_TimeSpent", 25 * 3600);
        game.Do("click Stats;wait 2");
        // 25 hours stays in hours, with zero minutes and seconds shown, rather than being turned
        // into days.
        Assert.Equal("25h 0m 0s", Text("TimeSpent"));
        game.NoErrors();
    }

    [Fact] // J10
    public void SoundAndMusicSwitchesFlipTheirPrefsPauseTheMusicAndLastToTheNextLaunch()
    {
        var game = GameRun.Start();
        game.Do("click CloseGift;wait 1;click Facebook;click Settings;wait 1.2");
        // Settings slides in to x 0 while the Facebook options slide out to -400.
        Assert.Equal(0f, BonusCurrency.Instance.settingsOption.localPosition.x, 1);   // settings slid in
        Assert.Equal(-400f, BonusCurrency.Instance.fbOption.localPosition.x, 1);      // facebook options slid out
        Assert.True(SoundManager.Instance.bgSound1.isPlaying);
        // Each switch writes 0 to its pref, and turning music off stops the background music.
        game.Do("click Sound;click Music;wait 0.5");
        Assert.Equal(0, PlayerPrefs.GetInt("isSound"));
        Assert.Equal(0, PlayerPrefs.GetInt("isMusic"));
        Assert.False(SoundManager.Instance.bgSound1.isPlaying);

        game = GameRun.Start(null, game.DataPath);              // a later launch
        // The saved prefs keep both sound and music off on the next launch.
        Assert.False(SoundManager.isSound || SoundManager.isMusic);
        Assert.False(SoundManager.Instance.bgSound1.isPlaying);
        game.Do("click Play;wait 1;touch Saw Player;wait 4;click Pause;wait 1");   // the tutorial ends, a round starts
        PauseButtons pause = UnityEngine.Object.FindObjectOfType<PauseButtons>();
        // The pause menu shows the off buttons for both settings.
        Assert.True(pause.soundOffButton.activeSelf && !pause.soundOnButton.activeSelf);
        Assert.True(pause.musicOffButton.activeSelf && !pause.musicOnButton.activeSelf);
        // Clicking the off buttons turns sound and music back on, swaps the buttons, writes 1 to
        // both prefs and restarts the music.
        game.Do("click SoundOff;click MusicOff;wait 0.5");
        Assert.True(pause.soundOnButton.activeSelf && !pause.soundOffButton.activeSelf);
        Assert.True(pause.musicOnButton.activeSelf && !pause.musicOffButton.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("isSound"));
        Assert.Equal(1, PlayerPrefs.GetInt("isMusic"));
        Assert.True(SoundManager.Instance.bgSound1.isPlaying);
        game.NoErrors();
    }

    [Fact] // J11
    public void MarketPurchasesEndInTheProblemPopupRestoreReportsAndClearDataWipesEverything()
    {
        var game = GameRun.Start();
        // The RemoveAds market purchase ends in the ERROR popup, and ads stay on.
        game.Do("click CloseGift;wait 1;click Settings;wait 1;click RemoveAds;wait 2");
        Assert.True(Notification.Notify.canvas.activeSelf);
        Assert.Equal(Notification.TYPE.ERROR, Notification.Notify.CURRENT_ACTION);
        Assert.Equal("There was a problem during the purchase.", Text("PopupDescription"));
        Assert.False(GlobalData.IsAdRemoved());
        game.Do("click Ok;wait 1");
        Assert.False(Notification.Notify.canvas.activeSelf);
        // BuyStars ends in the same error and leaves the 50 rubies unchanged.
        game.Do("click BuyStars;wait 2");
        Assert.True(Notification.Notify.canvas.activeSelf);
        Assert.Equal("There was a problem during the purchase.", Text("PopupDescription"));
        Assert.Equal(50, IStore.GetBalance("vc"));

        // Restore ends in a SUCCESS popup.
        game.Do("click Ok;wait 1;click Restore;wait 2");
        Assert.Equal(Notification.TYPE.SUCCESS, Notification.Notify.CURRENT_ACTION);
        Assert.Equal("All your purchases have been restored.", Text("PopupDescription"));

        // ClearData deletes the prefs, including this version's gift key and the sound pref, and
        // sets the balance to 0.
        game.Do("click Ok;wait 1;click ClearData;wait 1");
        Assert.False(PlayerPrefs.HasKey("NEW_UPDATE" + Application.version));
        Assert.False(PlayerPrefs.HasKey("isSound"));
        Assert.Equal(0, IStore.GetBalance("vc"));
        game.NoErrors();
    }
}
