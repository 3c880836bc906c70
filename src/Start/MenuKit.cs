/*
 * The start: the pieces every menu scene (Purchase, IncentiveWheel, Stat, Level, Language) holds
 * as its own: the camera, the main canvas, the Notification popup and the background canvas
 * (both as Gameplay has them) and a Buttons object for the Back button.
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

        GameplayScene.Background(camera);

        GameObject canvas = Go("Canvas");
        Canvas c = canvas.AddComponent<Canvas>();
        c.renderMode = RenderMode.ScreenSpaceCamera;
        c.worldCamera = camera;

        buttons = Go("Buttons").AddComponent<Buttons>();
        GameplayScene.Popup();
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
}
