/*
 * The start: the platform-stack scene of PlatformsManager ("Platforms"). PlatformsManager spawns
 * the platforms under "Platforms" from the "Platform" prefab, each made of "PlatformBar" copies
 * (a sprite with a collider and PlatformCollider). A tap throws "Player" (PlayerController, 3D
 * Rigidbody); a landing (touch Player PlatformBar(Clone)) tells the platform, which moves
 * "CameraRig" and spawns the next. Restart reloads the scene.
 */
using UnityEngine;
using static SceneKit;

public static class PlatformScene
{
    public static void Build()
    {
        GameObject rig = Go("CameraRig");
        rig.transform.position = new Vector3(0, 2, -4);
        GameObject cam = Go("Main Camera", rig, "MainCamera");
        cam.AddComponent<Camera>();
        cam.transform.localEulerAngles = new Vector3(30, 0, 0);

        // one bar of a platform; Platform copies it platformCount times and colours and turns them
        GameObject bar = Prefab("PlatformBar");
        bar.AddComponent<SpriteRenderer>().sprite = Blank("PlatformBar");
        bar.AddComponent<BoxCollider>();
        bar.AddComponent<PlatformCollider>();

        GameObject platform = Prefab("Platform");
        platform.transform.localEulerAngles = new Vector3(90, 0, 0);
        platform.AddComponent<Platform>().oneRef = bar;

        GameObject manager = Go("PlatformsManager");
        PlatformsManager pm = manager.AddComponent<PlatformsManager>();
        pm.parentCamera = rig.transform;
        pm.platformsHolder = Go("Platforms");
        pm.platformPref = platform;
        pm.colorList = new[] { Colors.RGB(255, 94, 98), Colors.RGB(64, 196, 255) };

        GameObject player = Go("Player");
        player.transform.position = new Vector3(0, 0.5f, 0);
        player.AddComponent<SphereCollider>();
        player.AddComponent<Rigidbody>().isKinematic = true;
        PlayerController controller = manager.AddComponent<PlayerController>();
        controller.playerObj = player;

        GameObject canvas = Ui("Canvas", null);
        canvas.AddComponent<Canvas>();
        Btn("Restart", canvas, controller, "Restart");
    }
}
