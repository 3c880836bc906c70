/*
 * The start: the first scene a player sees. Its spinner (Loading) turns while it loads the splash,
 * which makes what the game keeps and goes on to Gameplay through Navigation (SwitchScene). The
 * spinner loads the splash, not Gameplay, so Gameplay is loaded once.
 */
using UnityEngine;
using static SceneKit;

public static class LoadingScene
{
    public static void Build()
    {
        GameObject cam = Go("Main Camera", null, "MainCamera");
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);

        GameObject canvas = Go("LoadingCanvas");
        canvas.AddComponent<Canvas>();
        Img("Spinner", canvas).gameObject.AddComponent<Loading>().levelName = "Splash";
    }
}
