using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ScreensAndComponentsTests
{
    static Transform T(string name) => GameRun.Find(name).transform;
    static Image Img(string name) => GameRun.Find(name).GetComponent<Image>();
    static bool Shown(string name) => GameRun.Find(name) is GameObject g && g.activeInHierarchy;

    [Fact] // J20
    public void LevelShowsEachLevelsLockFromTheStoreAndLanguageAndBothGoBackHome()
    {
        var game = GameRun.Start();
        game.Do("click CloseGift;wait 1");
        IStore.Give(IStoreIDS.OCTAGON, 1);                 // the second level is owned, the third is not
        game.Do("click Level;wait 2");
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        Assert.False(Shown("CircleLock"));
        Assert.False(Shown("OctagonLock"));
        Assert.True(Shown("RectangleLock"));
        game.Do("click Back;wait 2");
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);

        string screen = game.Do("click Settings;wait 1;click Language;wait 2;show");
        Assert.Contains("scene: Language", screen);
        Assert.Contains("text English: English", screen);
        game.Do("click Back;wait 2");
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
        Assert.True(Shown("Home"));
        game.NoErrors();
    }

    [Fact] // J22: the first scenes and the home screen
    public void FirstScenesAndHomeComponentsDoTheirWork()
    {
        var game = GameRun.Start();                        // Loading's spinner loads the splash, whose SwitchScene goes on
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
        Assert.Equal(60, Application.targetFrameRate);     // FPSHandler
        game.Do("click CloseGift;wait 1");
        Assert.Same(StoreSprites.Instance.bgSprites[0], Img("CharacterBackground").sprite);                      // SetBG
        Assert.Equal("Title@2x", Img("Title").sprite.name);                                                       // SpriteResolver
        Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2f, 0, 0)), T("Ground").position); // AllignScreenEdge
        Assert.True(Shown("Jet") && !Shown("Leaf"));                                                              // PlayerParticle

        var bg = (RectTransform)T("Background");
        float bgY = bg.offsetMin.y;
        Quaternion hill = T("Hill0").localRotation, tree = T("LD").localRotation, icon = T("WheelIcon").rotation;
        Vector3 play = T("Play").localScale;
        game.Do("wait 0.55");
        Assert.NotEqual(bgY, bg.offsetMin.y);              // BGScroll (it wraps round, so only "moved")
        Assert.NotEqual(hill, T("Hill0").localRotation);   // CanvasBG
        Assert.NotEqual(tree, T("LD").localRotation);      // TreeAnime
        Assert.NotEqual(play, T("Play").localScale);       // ZoomAnim

        game.Do("click Menu");                             // ButtonEffect shrinks it while pressed, ListButton slides the lists
        Assert.True(T("Menu").localScale.x < 1);
        game.Do("wait 1");
        Assert.Equal(new[] { 1f, 500f, -730f }, new[] { T("Menu").localScale.x, T("Bar").localPosition.y, T("List").localPosition.y });
        game.Do("click Menu;wait 1");
        Assert.Equal(new[] { 0f, -310f }, new[] { T("Bar").localPosition.y, T("List").localPosition.y });

        Assert.Contains("rewarded video shown", game.Do("click ShowVideo"));              // WatchAd
        Assert.False(Shown("Free"));
        game.Do("click Offers");                                                           // ContextMenu
        Assert.True(Shown("Free"));
        game.Do("click Games");                                                            // OpenMoreGames
        Assert.True(Shown("MoreGamesCanvas"));
        game.Do("click CloseMoreGames");

        Input.mousePosition = Camera.main.WorldToScreenPoint(T("Bird").position);         // the tap lands on the bird
        game.Do("tap");
        Assert.True(GameRun.Find("Bird").GetComponent<SpriteRenderer>().color.r < 1);     // ButtonSprite greys it while pressed
        game.Do("wait 3");
        Assert.NotEqual(icon, T("WheelIcon").rotation);    // RotateFortuneWheel: its first spin comes within 5 s
        game.NoErrors();
    }

    [Fact] // J22: a round and its game over
    public void RoundAndGameOverComponentsDoTheirWork()
    {
        var game = GameRun.Start();
        game.Do("click CloseGift;wait 1");
        PlayerPrefs.SetInt("FirstTimeTutorial", 3);        // past the tutorial
        PlayerPrefs.SetInt("stat_GamePlayed", 1);          // not the first game, so a new best is celebrated
        game.Do("click Play;wait 1");
        Assert.Contains("SawSound", AudioSource.Played);                                               // Audio3DEffect
        SpriteRenderer saw = GameRun.Find("Saw").GetComponent<SpriteRenderer>();
        saw.enabled = false;                               // out of view: its sound fades out
        game.Do("wait 1.5");
        saw.enabled = true;                                // back in view: heard again
        game.Do("wait 0.1");
        Assert.Equal(Audio3DEffect.volume, saw.GetComponent<Audio3DEffect>().asource.volume);
        Assert.Equal(3100, GameRun.Find("Line").GetComponent<SpriteRenderer>().material.renderQueue);   // SpriteRendererQueue
        game.Do("click Pause");
        Assert.True(Shown("SoundOn") && !Shown("SoundOff") && Shown("MusicOn") && !Shown("MusicOff"));  // PauseButtons
        game.Do("click Ok;wait 0.5;touch Saw Scorebox;untouch Saw Scorebox;touch Saw Player");
        var rest = new Vector3(0, 0, -10);
        Assert.NotEqual(rest, Camera.main.transform.position);                                         // CameraShake
        game.Do("wait 0.5");
        Assert.Equal(rest, Camera.main.transform.position);
        Camera.main.GetComponent<CameraShake>().ShakeCamera(0.5f, 0.5f, 0.1f);   // faded out after five frames
        game.Do("wait 0.2");
        Assert.Equal(rest, Camera.main.transform.position);

        game.Do("wait 2.5");                               // home again: Revive (a video is ready) and the new best's party
        float star = T("ReviveStar").eulerAngles.z, confetti = T("Confetti").position.y;
        Notification.Notify.OpenPopUp("", "", Notification.TYPE.REVIVAL);   // nothing in the game opens it
        game.Do("wait 1.5");
        Assert.NotEqual(star, T("ReviveStar").eulerAngles.z);   // ZRotation
        Assert.True(Img("RevivalTimerFill").fillAmount < 1);    // Revival counts while the revival popup shows
        Assert.True(T("Confetti").position.y > confetti);       // MoveUp
        Assert.True(Shown("Burst0"));                           // CelebrationParticleSystem (ParticleEffect ends each burst)
        foreach (var type in new[] { Notification.TYPE.TIME_UP, Notification.TYPE.QUEST_COMPLETE, Notification.TYPE.ERROR })
            Notification.Notify.OpenPopUp("", "", type);
        Assert.False(Shown("TimeUpImage") || Shown("QuestImage"));   // each picture only on its own popup
        game.NoErrors();
    }
}
