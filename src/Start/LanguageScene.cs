/*
 * The start: the Language scene. The game has one language (English, read by Localize); the
 * screen names it, and Back returns home.
 */
using UnityEngine;
using static SceneKit;

public static class LanguageScene
{
    public static void Build()
    {
        GameObject canvas = MenuKit.Common(out Buttons buttons);
        GameObject page = Ui("LanguagePage", canvas);
        Img("LanguageBG", page).gameObject.AddComponent<ScrollingBG>();
        Label("LanguageTitle", page, "Language");
        Label("English", page, "English");
        MenuKit.Back(canvas, buttons);
    }
}
