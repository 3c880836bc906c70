/*
 * The start: the Level scene. The three levels (Circle, Octagon, Rectangle: their store ids) sit in
 * a snapping scroll (ScrollRectSnap); each AchievementID shows or hides its lock from the store
 * balance of its name (Circle, the first level, has none). Back returns home.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class LevelScene
{
    public static void Build()
    {
        GameObject canvas = MenuKit.Common(out Buttons buttons);
        Label("LevelTitle", canvas, "Levels");

        GameObject holder = Ui("ItemHolder", canvas);
        holder.AddComponent<ScrollRect>().vertical = false;
        holder.AddComponent<Mask>().showMaskGraphic = false;
        GameObject panel = Ui("ScrollPanel", holder);
        holder.GetComponent<ScrollRect>().content = (RectTransform)panel.transform;
        ScrollRectSnap snap = holder.AddComponent<ScrollRectSnap>();
        snap.itemHolderRectTransform = (RectTransform)holder.transform;
        snap.scrollPanel = (RectTransform)panel.transform;

        string[] ids = { "Circle", IStoreIDS.OCTAGON, IStoreIDS.RECTANGLE };
        snap.items = new GameObject[ids.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            GameObject item = Img(ids[i], panel).gameObject;
            AchievementID a = item.AddComponent<AchievementID>();
            if (i > 0) Label(ids[i] + "Locked", a.lockS = Img(ids[i] + "Lock", item).gameObject, "Locked");
            Label(ids[i] + "Name", item, "Level " + (i + 1));
            snap.items[i] = item;
        }
        MenuKit.Back(canvas, buttons);
    }
}
