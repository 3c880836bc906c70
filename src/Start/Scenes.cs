/*
 * The start: registers the scene builders with the engine, in the order of Navigation.LEVEL for
 * the scenes it names, and names the first scene a player sees.
 */
using UnityEngine;

public static class Scenes
{
    public const string First = "Loading";

    public static void Register()
    {
        Engine.RegisterScene("Gameplay", GameplayScene.Build);
        Engine.RegisterScene("Purchase", PurchaseScene.Build);
        Engine.RegisterScene("Stat", StatScene.Build);
        Engine.RegisterScene("Language", LanguageScene.Build);
        Engine.RegisterScene("Level", LevelScene.Build);
        Engine.RegisterScene("IncentiveWheel", WheelScene.Build);
        Engine.RegisterScene(First, LoadingScene.Build);
        Engine.RegisterScene("Splash", SplashScene.Build);
        Engine.RegisterScene("Platforms", PlatformScene.Build);
    }
}
