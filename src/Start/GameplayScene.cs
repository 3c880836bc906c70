/*
 * The start: the Gameplay scene, home and play. The camera (CameraShake), the popup (Notification,
 * with PauseButtons on its pause picture), the background canvas (CanvasBG, BGScroll, SetBG), the
 * world: the saw (CircleObject: its arm is the Rigidbody2D circleBody, swinging on its pivot; the
 * saw tagged Circle forwards its contacts through CircleCollider; the Star), the Player with its
 * character holder, the Scorebox, the Trigger, "tuto", Ground, SensorGround and the dead sprite;
 * the UI: the home (HomeItems: title, Play, character and incentive panels, the two lists, the
 * settings bar; BonusCurrency, ContextMenu, ListButton, the scores of ScoreHandler, Revive), the
 * play score with Pause, the ruby balance and the tutorial; SocialService, whose score handler runs
 * after ScoreManager's. There is no collision geometry: the
 * host declares contacts, and the ground holds the player up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static SceneKit;

public static class GameplayScene
{
    static Buttons buttons;
    static Manager manager;
    static ScoreManager scores;
    static ScoreHandler homeScores;
    static BonusCurrency bonus;
    static ContextMenu context;
    static PauseButtons pauseButtons;

    public static void Build()
    {
        // started on its own (not from the first scene): make what the first scene keeps
        if (StoreSprites.Instance == null) SplashScene.Keep();

        GameObject cam = Go("Main Camera", null, "MainCamera");
        Camera camera = cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<CameraShake>();

        Popup();
        Background(camera);

        buttons = Go("Buttons").AddComponent<Buttons>();
        PlayerPurchaseManager ppm = Go("PlayerPurchaseManager").AddComponent<PlayerPurchaseManager>();
        ppm.purchasableItems = Enumerable.Range(0, SplashScene.Characters).Select(ShopItem).ToArray();
        scores = Go("ScoreManager").AddComponent<ScoreManager>();
        homeScores = Go("ScoreHandler").AddComponent<ScoreHandler>();
        manager = Go("Manager").AddComponent<Manager>();
        // after ScoreManager: its score event handler reads the score ScoreManager has just counted
        Go("SocialService").AddComponent<SocialService>();

        World();

        GameObject canvas = Go("Canvas");
        Canvas c = canvas.AddComponent<Canvas>();
        c.renderMode = RenderMode.ScreenSpaceCamera;
        c.worldCamera = camera;
        manager.eventFilter = Img("EventFilter", canvas).gameObject;
        manager.treeAnim = Trees(canvas);
        Hud(canvas);
        manager.homeItems = Home(canvas);
        manager.tutorial = Tutorial(canvas);
    }

    /// <summary>A button that shrinks while pressed (ButtonEffect).</summary>
    static Button Press(string name, GameObject parent, Object target, string method)
    {
        Button b = Btn(name, parent, target, method);
        b.gameObject.AddComponent<ButtonEffect>();
        return b;
    }

    static ParticleSystem Particle(string name, GameObject parent) => Go(name, parent).AddComponent<ParticleSystem>();

    static GameObject Box(string name, Vector3 position, string tag, bool trigger)
    {
        GameObject go = Go(name, null, tag);
        go.transform.position = position;
        go.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return go;
    }

    static GameObject Hide(GameObject go) { go.SetActive(false); return go; }

    /// <summary>A shop item as PlayerPurchaseManager reads it: named after its store id, with its picture and colours.</summary>
    static GameObject ShopItem(int i)
    {
        GameObject item = Prefab("char" + i);
        PlayerInfo info = item.AddComponent<PlayerInfo>();
        info.index = i;
        info.myType = PlayerInfo.PType.CHARACTER;
        info.itemImage = Img("Item", item).gameObject;
        info.itemImage.GetComponent<Image>().sprite = StoreSprites.Instance ? StoreSprites.Instance.charSprites[i] : Blank("char" + i);
        item.AddComponent<BGColorInfo>().colors = Enumerable.Range(i, 5).Select(k => SplashScene.Shade(k, 5)).ToArray();
        item.AddComponent<ObsColorInfo>().obsColors = Enumerable.Range(i + 2, 5).Select(k => SplashScene.Shade(k, 5)).ToArray();
        return item;
    }

    /// <summary>The popup (Notification): buttons [0] Yes, [1] No, [2] Ok (also Resume), [3] ShareScore; the pause picture holds PauseButtons.</summary>
    internal static void Popup()
    {
        GameObject root = Go("Notification");
        Notification n = root.AddComponent<Notification>();
        GameObject canvas = Ui("PopupCanvas", root);
        canvas.AddComponent<Canvas>().sortingOrder = 200;
        n.canvas = canvas;
        n.bg = Img("PopupShade", canvas);

        GameObject pop = Ui("PopUp", canvas);
        n.UIParentPopUp = pop;
        n.UIPopUpTitle = Label("PopupTitle", pop);
        n.UIPopUpDescription = Label("PopupDescription", pop);
        GameObject images = Ui("PopupImages", pop);
        n.popupImages = images;
        n.UIRateImage = Img("RateImage", images).gameObject;
        n.UIRevivalImage = Img("RevivalImage", images).gameObject;
        n.UIRevivalImage.AddComponent<Revival>().full = Img("RevivalTimerFill", n.UIRevivalImage);
        n.UISuccessImage = Img("SuccessImage", images).gameObject;
        n.UIQuestImage = Img("QuestImage", images).gameObject;
        n.UIErrorImage = Img("ErrorImage", images).gameObject;
        n.UIFacebook = Img("FacebookImage", images).gameObject;
        n.UIWowImage = Img("WowImage", images).gameObject;
        n.UIExitImage = Img("ExitImage", images).gameObject;
        n.UITimeUp = Img("TimeUpImage", images).gameObject;

        GameObject pause = Img("PauseImage", images).gameObject;
        n.UIPAUSEImage = pause;
        pauseButtons = pause.AddComponent<PauseButtons>();
        pauseButtons.soundOnButton = Press("SoundOn", pause, pauseButtons, "ToggleAudio").gameObject;
        pauseButtons.soundOffButton = Press("SoundOff", pause, pauseButtons, "ToggleAudio").gameObject;
        pauseButtons.musicOnButton = Press("MusicOn", pause, pauseButtons, "ToggleMusic").gameObject;
        pauseButtons.musicOffButton = Press("MusicOff", pause, pauseButtons, "ToggleMusic").gameObject;
        Press("Exit", pause, pauseButtons, "ExitPressed");

        string[] names = { "Yes", "No", "Ok", "ShareScore" };
        n.buttons = new GameObject[names.Length];
        n.buttonTexts = new Text[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            Button b = Press(names[i], pop, n, i == 1 ? "ClosePopUp" : "Submit");
            n.buttons[i] = b.gameObject;
            n.buttonTexts[i] = Label(names[i] + "Text", b.gameObject);
        }

        GameObject bar = Hide(Ui("ProgressBar", canvas));
        n.UIParentProgressBar = bar;
        n.UIProgressBarLoading = Img("ProgressLoading", bar).gameObject;
        n.UIProgressBarLoadingText = Label("ProgressText", bar, "...");
    }

    /// <summary>The background canvas: the scrolling background (BGScroll), the character's background (SetBG) and the hills.</summary>
    internal static void Background(Camera camera)
    {
        GameObject go = Go("CanvasBG");
        Canvas c = go.AddComponent<Canvas>();
        c.renderMode = RenderMode.ScreenSpaceCamera;
        c.worldCamera = camera;
        c.sortingOrder = -100;
        CanvasBG bg = go.AddComponent<CanvasBG>();
        bg.bg = Img("Background", go);
        bg.bg.gameObject.AddComponent<BGScroll>();
        Img("CharacterBackground", go).gameObject.AddComponent<SetBG>();
        bg.ground = Ui("Hills", go);
        for (int i = 0; i < 3; i++) SceneKit.Sprite("Hill" + i, bg.ground);
    }

    /// <summary>The world: contact boxes, the saw, the player, the dead sprite and a bird.</summary>
    static void World()
    {
        Box("Ground", new Vector3(0, -4, 0), "Ground", false).AddComponent<AllignScreenEdge>().se = AllignScreenEdge.ScreenEdge.Bottom;
        Box("SensorGround", new Vector3(0, -3.5f, 0), "SensorGround", true);
        Box("Scorebox", new Vector3(0, -2, 0), "Scorebox", true);
        Box("Trigger", new Vector3(2, -1, 0), "Trigger", true);
        GameObject tuto = Hide(Box("tuto", new Vector3(0, -1, 0), null, true));

        // the saw: the arm swings on its pivot (a hinge in the engine; here it turns at a steady rate)
        GameObject circle = Go("Circle");
        circle.transform.position = new Vector3(0, 1, 0);
        CircleObject co = circle.AddComponent<CircleObject>();
        co.tutoObject = tuto;
        GameObject arm = Go("Arm", circle);
        Rigidbody2D body = arm.AddComponent<Rigidbody2D>();
        body.constraints = RigidbodyConstraints2D.FreezePosition;
        body.angularDrag = 0;
        body.angularVelocity = 120;
        co.circleBody = body;
        co.line = SceneKit.Sprite("Line", arm).gameObject;
        co.line.AddComponent<SpriteRendererQueue>().renderQueue = 3100;   // over the other sprites (3000)

        GameObject saw = SceneKit.Sprite("Saw", arm, "Circle").gameObject;
        saw.transform.localPosition = new Vector3(0, -3, 0);
        saw.AddComponent<CircleCollider2D>().isTrigger = true;
        saw.AddComponent<CircleCollider>();
        saw.AddComponent<SimpleRotation>();
        saw.AddComponent<Audio3DEffect>().asource = Audio("SawSound", saw, true);
        co.saw = saw;

        GameObject star = SceneKit.Sprite("Star", arm, "Star").gameObject;
        star.transform.localPosition = new Vector3(0, -0.18f, 0);
        star.transform.localScale = new Vector3(0.2f, 0.2f, 1);
        BoxCollider2D starBox = star.AddComponent<BoxCollider2D>();
        starBox.isTrigger = true;
        starBox.enabled = false;           // Player.SpawnStar turns it on
        star.AddComponent<ZoomInOut>();
        co.star = star;
        co.blade = SceneKit.Sprite("Blade", circle).gameObject;
        manager.circleObject = co;
        circle.SetActive(false);           // Manager shows it when play starts

        GameObject dead = Go("DeadSprite");
        for (int i = 0; i < 3; i++) SceneKit.Sprite("DeadPart" + i, dead);
        manager.deadSprite = Hide(dead);

        GameObject p = Go("Player", null, "Player");
        p.transform.position = new Vector3(0, -3, 0);
        GameObject holder = Go("CharacterHolder", p);          // child 0: the character goes in it
        holder.AddComponent<CircleCollider2D>();
        Rigidbody2D rb = p.AddComponent<Rigidbody2D>();
        rb.constraints = RigidbodyConstraints2D.FreezePosition;  // the ground holds it
        p.AddComponent<BoxCollider2D>();
        Player player = p.AddComponent<Player>();
        player.star = star;
        player.circleObject = saw.transform;
        player.deadSprite = dead;
        player.tearParticleLeft = Particle("TearLeft", p).gameObject;
        player.tearParticleRight = Particle("TearRight", p).gameObject;
        PlayerParticle pp = Go("Particles", p).AddComponent<PlayerParticle>();
        pp.jetParticle = Particle("Jet", pp.gameObject);
        pp.leafParticle = Particle("Leaf", pp.gameObject);
        pp.inkParticle = Particle("Ink", pp.gameObject);
        pp.melonParticle = Particle("Melon", pp.gameObject);
        pp.cheeseParticle = Particle("Cheese", pp.gameObject);
        pp.paperParticle = Particle("Paper", pp.gameObject);
        pp.animParticle1 = Particle("Anim1", pp.gameObject);
        pp.animParticle2 = Particle("Anim2", pp.gameObject);
        pp.animParticle3 = Particle("Anim3", pp.gameObject);

        SpriteRenderer bird = SceneKit.Sprite("Bird", null);
        bird.transform.position = new Vector3(2.5f, 4, 0);
        ButtonSprite bs = bird.gameObject.AddComponent<ButtonSprite>();
        bs.targetGraphic = bird;
        bs.boxCollider = bird.gameObject.AddComponent<BoxCollider>();
        bs.normalColor = Color.white;
        bs.hoverColor = Color.gray;
        bs.onClick = new UnityEvent();
    }

    static TreeAnime Trees(GameObject canvas)
    {
        GameObject go = Ui("Trees", canvas);
        TreeAnime t = go.AddComponent<TreeAnime>();
        t.left = Ui("TreeLeft", go);
        t.LD = Img("LD", t.left).gameObject;
        t.LU = Img("LU", t.left).gameObject;
        t.right = Ui("TreeRight", go);
        t.RD = Img("RD", t.right).gameObject;
        t.RU = Img("RU", t.right).gameObject;
        return t;
    }

    /// <summary>The play score (with Pause) and the ruby balance (RubyIcon first, as Player flies the star to it).</summary>
    static void Hud(GameObject canvas)
    {
        scores.UIGamePlayScore = Label("Score", canvas);
        Press("Pause", scores.UIGamePlayScore.gameObject, buttons, "PauseGame");
        Hide(scores.UIGamePlayScore.gameObject);

        GameObject ruby = Ui("RubyPanel", canvas);
        Img("RubyIcon", ruby);
        scores.UIRubyScore = homeScores.star = Label("Rubies", ruby);
        homeScores.starShadow = Label("RubiesShadow", ruby);
        Hide(homeScores.starShadow.gameObject);
        ruby.AddComponent<Animation>().clip = new AnimationClip { name = "shake", length = 0.5f };
        ruby.AddComponent<ShakeAnim>();
        Press("BuyStars", ruby, buttons, "BuyStar");
    }

    static GameObject Home(GameObject canvas)
    {
        GameObject home = Ui("Home", canvas);
        HomeItems items = home.AddComponent<HomeItems>();
        bonus = home.AddComponent<BonusCurrency>();
        context = home.AddComponent<ContextMenu>();

        items.title = Img("Title", home).gameObject;
        SpriteResolver res = items.title.AddComponent<SpriteResolver>();
        res.spriteName = "Title";
        res.assetPath = "UI/Title";       // Resources/UI/Title@2x holds the placeholder Title@2x
        res.resolutions = new List<SpriteResolution> { new SpriteResolution { suffix = "@2x", scale = 2 } };
        items.goalBar = Img("GoalBar", home).gameObject;
        items.play = Press("Play", home, buttons, "Play").gameObject;
        items.play.AddComponent<ZoomAnim>();
        Scores(home);
        Revive(home);

        items.characterPanel = Characters(home);
        items.incentivePanel = Incentives(home);
        items.listLeft = Lists(home);
        items.listRight = Social(home);
        items.settingsBar = Settings(home);

        context.commonParent = home;
        context.score = scores.UIGamePlayScore.gameObject;
        return home;
    }

    /// <summary>ScoreHandler's last and best score (the best one's child 1 hides when play starts), badge and party.</summary>
    static void Scores(GameObject home)
    {
        homeScores.score = Label("LastScore", home);
        homeScores.highScore = Label("BestScore", home);
        Img("BestIcon", homeScores.highScore.gameObject);
        Label("BestCaption", homeScores.highScore.gameObject, "Best");
        homeScores.bestScoreBadge = Hide(Img("BestScoreBadge", home).gameObject);

        GameObject party = Ui("HighScoreParty", home);
        GameObject celebration = Ui("Celebration", party);
        CelebrationParticleSystem cps = celebration.AddComponent<CelebrationParticleSystem>();
        cps.particleSystems = Enumerable.Range(0, 3).Select(i => Particle("Burst" + i, celebration)).ToArray();
        foreach (ParticleSystem ps in cps.particleSystems) { ps.gameObject.AddComponent<ParticleEffect>(); Hide(ps.gameObject); }
        party.AddComponent<ParticleEffects>().ps = cps.particleSystems;
        Img("Confetti", party).gameObject.AddComponent<MoveUp>();
        homeScores.highScoreParty = Hide(party);
    }

    /// <summary>Revive (shown after a game over while a video is ready), its video mark and star.</summary>
    static void Revive(GameObject home)
    {
        GameObject revive = Press("Revive", home, buttons, "DoRevival").gameObject;
        manager.revivalButton = revive;
        manager.revivalVideo = Hide(Img("ReviveVideo", revive).gameObject);
        Img("ReviveStar", revive).gameObject.AddComponent<ZRotation>();
        Hide(revive);
    }

    /// <summary>Shop, UnlockCharacter (children 1..3 are its price parts) and the unlocked character's panel.</summary>
    static GameObject Characters(GameObject home)
    {
        GameObject panel = Ui("CharacterPanel", home);
        Press("Shop", panel, buttons, "Purchase");
        GameObject unlock = Press("UnlockCharacter", panel, buttons, "UnlockRandomCharacter").gameObject;
        Label("UnlockText", unlock, "Unlock");
        Label("UnlockPrice", unlock, "25");
        Img("UnlockRuby", unlock);
        Img("UnlockLock", unlock);
        bonus.unlockCharacterButton = Hide(unlock);

        GameObject unlocked = Ui("CharacterUnlocked", panel);
        bonus.characterImage = Img("CharacterImage", unlocked);
        bonus.characterUnclockSuccesParticle = Particle("UnlockParticle", unlocked);
        bonus.characterUnlockSuccess = Hide(unlocked);
        return panel;
    }

    /// <summary>Wheel, the free offer (Free, WatchAd, the +25 / +80 marks) and Offers (ContextMenu.ShowReviveOption).</summary>
    static GameObject Incentives(GameObject home)
    {
        GameObject panel = Ui("IncentivePanel", home);
        // the Wheel button's icon is a small wheel given a random spin now and then (RotateFortuneWheel)
        Rigidbody2D icon = Img("WheelIcon", Press("Wheel", panel, buttons, "GoFortuneWheel").gameObject).gameObject.AddComponent<Rigidbody2D>();
        icon.gravityScale = 0;
        icon.angularDrag = 1;
        icon.constraints = RigidbodyConstraints2D.FreezePosition;
        icon.gameObject.AddComponent<RotateFortuneWheel>();
        Press("Offers", panel, context, "ShowReviveOption");
        bonus.freeButton = Press("Free", panel, buttons, "FreeOffer").gameObject;
        bonus.watchAdButton = Press("WatchAd", panel, buttons, "WatchAd").gameObject;
        bonus.successButton = Img("FreeCollected", panel).gameObject;
        Label("FreeCollectedText", bonus.successButton, "+25");
        bonus.successButton80 = Img("FreeCollected80", panel).gameObject;
        Label("FreeCollected80Text", bonus.successButton80, "+80");
        bonus.successParticle = Particle("FreeParticle", panel);
        bonus.successParticle80 = Particle("FreeParticle80", panel);
        return panel;
    }

    /// <summary>The left list (ListButton): Menu, the bar (Stats, Level), the game services, the list (Rate, More, a free video, the more-games cells).</summary>
    static GameObject Lists(GameObject home)
    {
        GameObject left = Ui("ListLeft", home);
        ListButton list = left.AddComponent<ListButton>();
        list.normal = Press("Menu", left, list, "ValueChange").gameObject;
        list.toggle = Ui("MenuToggle", left).AddComponent<Toggle>();
        list.backdrop = Img("MenuBackdrop", left);
        list.cancel = Img("MenuCancel", left).gameObject;

        list.bar1 = Ui("Bar", left);
        Press("Stats", list.bar1, buttons, "StatPressed");
        Press("Level", list.bar1, buttons, "Level");

        list.gameService = Ui("GameServices", left);
        Press("Leaderboard", list.gameService, buttons, "LeaderBoard");
        Press("Achievements", list.gameService, buttons, "Achievement");

        list.list = Ui("List", left);
        Press("Rate", list.list, buttons, "Rate");
        Press("More", list.list, buttons, "More");
        GameObject video = Ui("FreeVideo", list.list);
        buttons.adButton = Press("ShowVideo", video, null, null).gameObject;
        buttons.adButton.GetComponent<Button>().onClick.AddPersistentListener(video.AddComponent<WatchAd>(), "ShowVideo");

        GameObject more = Ui("MoreGamesList", list.list);
        MoreGames mg = more.AddComponent<MoreGames>();
        mg.parent = Ui("GamesGrid", more);
        mg.cell = Prefab("GamesCell");
        mg.cell.AddComponent<RectTransform>();
        GamesCell cell = mg.cell.AddComponent<GamesCell>();
        cell.image = mg.cell.AddComponent<RawImage>();
        mg.cell.AddComponent<Button>().onClick.AddPersistentListener(cell, "Open");
        return left;
    }

    /// <summary>The right list: Facebook (its options Like and Share) and Games (OpenMoreGames).</summary>
    static GameObject Social(GameObject home)
    {
        GameObject right = Ui("ListRight", home);
        Press("Facebook", right, buttons, "FaceBookOptions");
        GameObject fb = Ui("FacebookOptions", right);
        bonus.fbOption = fb.transform;
        bonus.likeButton = Press("Like", fb, buttons, "Like").gameObject;
        bonus.shareButton = Press("Share", fb, buttons, "Share").gameObject;
        Button games = Press("Games", right, null, null);
        games.gameObject.AddComponent<OpenMoreGames>().button = games;
        return right;
    }

    /// <summary>Settings and its options: Sound, Music (the pause popup's PauseButtons.ToggleMusic), Language, RemoveAds, Restore, ClearData.</summary>
    static GameObject Settings(GameObject home)
    {
        GameObject bar = Ui("SettingsBar", home);
        Press("Settings", bar, buttons, "SettingsOptions");
        GameObject options = Ui("SettingsOptions", bar);
        options.transform.localPosition = new Vector3(200, 0, 0);
        bonus.settingsOption = options.transform;
        Button sound = Press("Sound", options, buttons, "ToggleSound");
        sound.gameObject.AddComponent<UIContents>().buttonImage = sound.image;
        bonus.music = Press("Music", options, pauseButtons, "ToggleMusic").gameObject;
        bonus.language = Press("Language", options, buttons, "Language").gameObject;
        Press("RemoveAds", options, buttons, "RemoveAD");
        Press("Restore", options, buttons, "RestorePurchase");
        Press("ClearData", options, buttons, "ClearData");
        return bar;
    }

    static GameObject Tutorial(GameObject canvas)
    {
        GameObject go = Ui("Tutorial", canvas);
        Tutorial t = go.AddComponent<Tutorial>();
        t.hand = Hide(Img("Hand", go).gameObject);
        t.touch = Img("Touch", go);
        Label("TutorialText", go, "Tap to jump over the saw");
        return Hide(go);
    }
}
