/*
 * The start: the splash, which the first scene (Loading) loads. Keep() makes what the game keeps
 * across scenes, under one object kept on scene loads: Stat and StoreSprites (with the 15
 * character prefabs; both keep themselves)
 * and the services whose code keeps one static Instance for the whole run: SoundManager,
 * AdService, IStoreEvents, CrossPromotion (with the "InterstitialCanvas" and
 * "MoreGamesCanvas" it finds), NewUpdate with its gift popup, MoreGamesService, Navigation with
 * its fade panel, PurchaseAnim, Permission, AndroidNativeActivity and NativeActivity. The splash
 * itself: camera, logo, FPSHandler and SwitchScene, which goes on to Gameplay through Navigation.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class SplashScene
{
    public const int Characters = 15;
    const int Backgrounds = 5, Saws = 4, PromoGames = 4;

    public static void Build()
    {
        Keep();
        GameObject cam = Go("Main Camera", null, "MainCamera");
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);

        GameObject canvas = Go("SplashCanvas");
        canvas.AddComponent<Canvas>();
        Img("SplashBackground", canvas).gameObject.AddComponent<ScrollingBG>();
        Img("Logo", canvas);
        Go("FPSHandler").AddComponent<FPSHandler>();
        Go("SwitchScene").AddComponent<SwitchScene>();
    }

    /// <summary>What the first scene makes and the game keeps across scene loads.</summary>
    public static void Keep()
    {
        GameObject kept = Go("Kept");
        Object.DontDestroyOnLoad(kept);

        Go("Stat", kept).AddComponent<Stat>();
        Sprites(kept);
        Sounds(kept);
        Go("AdService", kept).AddComponent<AdService>();
        Go("IStoreEvents", kept).AddComponent<IStoreEvents>();
        Promotion(kept);
        Gift(kept);
        Go("MoreGamesService", kept).AddComponent<MoreGamesService>();

        GameObject nav = Go("Navigation", kept);
        GameObject fade = Ui("FadeCanvas", nav);
        fade.AddComponent<Canvas>().sortingOrder = 1000;
        nav.AddComponent<Navigation>().loadingPanel = Img("LoadingPanel", fade);

        Go("PurchaseAnim", kept).AddComponent<PurchaseAnim>();
        Go("Permission", kept).AddComponent<Permission>();
        // the Android plug-ins answer these two by object name
        Go("AndroidNativeActivity", kept).AddComponent<AndroidNativeActivity>();
        Go("NativeActivity", kept).AddComponent<NativeActivity>();
    }

    /// <summary>Sets a private serialized field, as a scene file holds it.</summary>
    internal static void Field(object o, string name, object value) =>
        o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);

    internal static Color Shade(int i, int n) => Color.Lerp(new Color(0.2f, 0.6f, 0.9f), new Color(0.9f, 0.4f, 0.3f), i % n / (float)n);
    static Color Dark(Color c, float f) => new Color(c.r * f, c.g * f, c.b * f);

    static void Sprites(GameObject kept)
    {
        StoreSprites s = Go("StoreSprites", kept).AddComponent<StoreSprites>();
        s.charSprites = Blanks("char", Characters);
        s.bgSprites = Blanks("bg", Backgrounds);
        s.sawSprite = Blanks("saw", Saws);
        s.sawLineSprite = Blanks("sawLine", Saws);
        s.bgColors = Enumerable.Range(0, Backgrounds).Select(i => Shade(i, Backgrounds)).ToArray();
        s.obsColors = Enumerable.Range(0, Backgrounds).Select(i => Shade(i + 2, Backgrounds)).ToArray();
        s.animations = new MyAnimation[0];
        s.colorList = new ColorList[0];
        s.charPrefs = Enumerable.Range(0, Characters).Select(Character).ToArray();
    }

    /// <summary>A character prefab: WholeCharacter with its body parts, eyes (eye, pivot, pupil), hands and legs.</summary>
    static GameObject Character(int i)
    {
        GameObject root = Prefab("Character" + i);
        WholeCharacter w = root.AddComponent<WholeCharacter>();
        w.bodySprite = Blank("body" + i);
        w.eye = Blank("eye" + i);
        w.eyeBall = Blank("eyeBall" + i);
        w.eyeBrow = Blank("eyeBrow" + i);
        w.hand = Blank("hand" + i);
        w.mouthSprite = Blank("mouth" + i);
        w.topSprite = Blank("top" + i);
        w.bgIndex = i % Backgrounds;
        Color skin = Shade(i, Characters);
        w.skinColors = new[] { skin, Dark(skin, 0.8f), Dark(skin, 0.6f) };

        GameObject body = Go("Body", root);
        w.body = body.transform;
        w.playerSprite = SceneKit.Sprite("PlayerSprite", body).gameObject;
        w.top = SceneKit.Sprite("Top", body).gameObject;
        w.mouth = SceneKit.Sprite("Mouth", body).transform;
        w.leftEyebrow = SceneKit.Sprite("LeftEyebrow", body).transform;
        w.rightEyebrow = SceneKit.Sprite("RightEyebrow", body).transform;
        w.leftEyeball = Eye("LeftEye", body);
        w.rightEyeball = Eye("RightEye", body);
        GameObject hands = Go("Hands", body);
        w.leftHand = SceneKit.Sprite("LeftHand", hands).transform;
        w.rightHand = SceneKit.Sprite("RightHand", hands).transform;

        w.leg = Go("Leg", root);
        w.leg.AddComponent<Animator>();
        SceneKit.Sprite("LeftLeg", w.leg);
        SceneKit.Sprite("RightLeg", w.leg);
        return root;
    }

    static Transform Eye(string name, GameObject parent)
    {
        SpriteRenderer eye = SceneKit.Sprite(name, parent);
        SceneKit.Sprite("Pupil", Go("Pivot", eye.gameObject));
        return eye.transform;
    }

    static void Sounds(GameObject kept)
    {
        GameObject go = Go("SoundManager", kept);
        SoundManager s = go.AddComponent<SoundManager>();
        foreach (FieldInfo f in typeof(SoundManager).GetFields())
            if (f.FieldType == typeof(AudioSource)) f.SetValue(s, Audio(f.Name, go, f.Name == "bgSound1" || f.Name == "gameplayStart"));
        s.jumpSounds = new[] { Audio("jump0", go), Audio("jump1", go), Audio("jump2", go) };
    }

    /// <summary>CrossPromotion: the house-ad canvas (BG, DownloadImage, Close) and the More Games canvas (Base with the games).</summary>
    static void Promotion(GameObject kept)
    {
        GameObject root = Go("CrossPromotion", kept);
        CrossPromotion cp = root.AddComponent<CrossPromotion>();
        cp.bundleId = MoreGames.BUILD_ID;
        cp.urlScheme = "ralvetroswing://";

        GameObject inter = Ui("InterstitialCanvas", root);
        inter.AddComponent<Canvas>().sortingOrder = 500;
        Img("BG", inter);
        GameImage("DownloadImage", inter);
        Btn("Close", inter, cp, "HideInterstitialAd");

        GameObject more = Ui("MoreGamesCanvas", root);
        more.AddComponent<Canvas>().sortingOrder = 500;
        GameObject games = Ui("Base", more);
        cp.creativeImages = Enumerable.Range(0, PromoGames).Select(i => GameImage("Game" + i, games)).ToArray();
        Btn("CloseMoreGames", games, cp, "CloseMoreGamesCanvas");
        more.SetActive(false);
        Field(cp, "moreGamesList", Enumerable.Range(0, PromoGames).Select(i => new CrossPromotion.MoreGames()).ToList());
    }

    /// <summary>A promoted game's picture: pressing it calls GameInfo.Open.</summary>
    static RawImage GameImage(string name, GameObject parent)
    {
        GameObject go = Ui(name, parent);
        RawImage image = go.AddComponent<RawImage>();
        GameInfo info = go.AddComponent<GameInfo>();
        info.appUrl = info.iosUrl = info.androidUrl = info.bundleId = "";
        Button b = go.AddComponent<Button>();
        b.targetGraphic = image;
        b.onClick.AddPersistentListener(info, "Open");
        return image;
    }

    /// <summary>NewUpdate's gift popup: a shade, a light, and the box with its title, message, gift and close button.</summary>
    static void Gift(GameObject kept)
    {
        GameObject root = Go("NewUpdate", kept);
        NewUpdate nu = root.AddComponent<NewUpdate>();
        GameObject canvas = Ui("GiftCanvas", root);
        canvas.AddComponent<Canvas>().sortingOrder = 400;

        Image shade = Img("GiftShade", canvas);
        Field(nu, "background", shade.gameObject);
        Field(nu, "blackLayerRend", shade);
        Field(nu, "lightRend", Img("GiftLight", shade.gameObject));

        GameObject box = Ui("GiftPopup", canvas);
        Field(nu, "components", box);
        Field(nu, "componentRect", (RectTransform)box.transform);
        Field(nu, "UITitle", Label("GiftTitle", box, "New version!"));
        Field(nu, "UIMessage", Label("GiftMessage", box, "Thanks for updating. Here are 50 rubies."));
        Field(nu, "giftBox", Img("GiftBox", box).gameObject);
        Field(nu, "freeCoins", 50);
        Btn("CloseGift", box, nu, "HideNotification");
    }
}
