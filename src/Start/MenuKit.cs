/*
 * The start: the pieces every menu scene (Purchase, IncentiveWheel, Stat, Level, Language) holds
 * as its own: the camera, the main canvas, the Notification popup, the background canvas
 * (CanvasBG, with BGScroll on its background) and a Buttons object for the Back button.
 * Navigation, SoundManager, PurchaseAnim, the store events and the ad service are what the first
 * scene keeps (SplashScene.Keep); a menu scene started on its own makes them first.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class MenuKit
{
    /// <summary>Builds the common objects and returns the main canvas; buttons is the Buttons component the menu's buttons call.</summary>
    public static GameObject Common(out Buttons buttons)
    {
        if (StoreSprites.Instance == null) SplashScene.Keep();

        GameObject cam = Go("Main Camera", null, "MainCamera");
        Camera camera = cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);

        BackgroundCanvas(camera);

        GameObject canvas = Go("Canvas");
        Canvas c = canvas.AddComponent<Canvas>();
        c.renderMode = RenderMode.ScreenSpaceCamera;
        c.worldCamera = camera;

        buttons = Go("Buttons").AddComponent<Buttons>();
        Popup();
        return canvas;
    }

    /// <summary>The Back button every menu scene has: Buttons.Back loads Gameplay.</summary>
    public static Button Back(GameObject parent, Buttons buttons)
    {
        Button b = Effects(Btn("Back", parent, buttons, "Back"));
        b.gameObject.AddComponent<UIContents>().buttonImage = b.GetComponent<Image>();
        return b;
    }

    /// <summary>A pressed button shrinks (ButtonEffect) and idles with a pulse (ZoomAnim).</summary>
    public static Button Effects(Button b, bool zoom = false)
    {
        b.gameObject.AddComponent<ButtonEffect>();
        if (zoom) b.gameObject.AddComponent<ZoomAnim>();
        return b;
    }

    static void BackgroundCanvas(Camera camera)
    {
        GameObject go = Go("CanvasBG");
        Canvas c = go.AddComponent<Canvas>();
        c.renderMode = RenderMode.ScreenSpaceCamera;
        c.worldCamera = camera;
        c.sortingOrder = -100;
        CanvasBG bg = go.AddComponent<CanvasBG>();
        bg.bg = Img("Background", go);
        bg.bg.gameObject.AddComponent<BGScroll>();
        bg.ground = Ui("Ground", go);
        for (int i = 0; i < 3; i++) SceneKit.Sprite("Ground" + i, bg.ground);
    }

    static void Popup()
    {
        GameObject root = Go("Notification");
        Notification n = root.AddComponent<Notification>();
        GameObject canvas = Ui("PopupCanvas", root);
        canvas.AddComponent<Canvas>().sortingOrder = 200;
        n.canvas = canvas;
        n.bg = Img("PopupShade", canvas);
        n.NotificationPanel = Img("PopupPanel", canvas);

        GameObject pop = Ui("PopUp", canvas);
        n.UIParentPopUp = pop;
        n.UIPopUpTitle = Label("PopupTitle", pop);
        n.UIPopUpDescription = Label("PopupDescription", pop);
        GameObject images = Ui("PopupImages", pop);
        n.popupImages = images;
        n.UIRateImage = Img("RateImage", images).gameObject;
        n.UIRevivalImage = Img("RevivalImage", images).gameObject;
        n.UISuccessImage = Img("SuccessImage", images).gameObject;
        n.UIQuestImage = Img("QuestImage", images).gameObject;
        n.UIErrorImage = Img("ErrorImage", images).gameObject;
        n.UIPAUSEImage = Img("PauseImage", images).gameObject;
        n.UIFacebook = Img("FacebookImage", images).gameObject;
        n.UIWowImage = Img("WowImage", images).gameObject;
        n.UIExitImage = Img("ExitImage", images).gameObject;
        n.UITimeUp = Img("TimeUpImage", images).gameObject;

        // buttons[0] Yes and [2] Ok submit, [1] No closes, [3] the score-share choice submits
        string[] names = { "Yes", "No", "Ok", "ShareScore" };
        n.buttons = new GameObject[4];
        n.buttonTexts = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            Button b = Effects(Btn(names[i], pop, n, i == 1 ? "ClosePopUp" : "Submit"));
            n.buttons[i] = b.gameObject;
            n.buttonTexts[i] = Label(names[i] + "Text", b.gameObject);
        }

        GameObject bar = Ui("ProgressBar", canvas);
        bar.SetActive(false);
        n.UIParentProgressBar = bar;
        n.UIProgressBarPanel = Img("ProgressPanel", bar);
        n.UIProgressBarLoading = Img("ProgressLoading", bar).gameObject;
        n.UIProgressBarLoadingText = Label("ProgressText", bar, "...");
    }
}
