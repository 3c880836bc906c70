/*
 * Holds the sprite, color and prefab sets for the game's look, served by a scene-persistent
 * singleton that destroys duplicates. Background and obstacle colors come from a component on the
 * purchasable item at the saved CURRENT_CHAR index. When no purchase manager exists, they fall
 * back to the first inspector color.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ColorList
{
    public Color[] colors;
}

[System.Serializable]
public class MyAnimation
{
    public Sprite[] sprites;
    public int index;
    public float duration;

    int currFrame = 0;
    int dir = 1;

    /// <summary>
    /// Steps back and forth through the frames, with each end frame showing twice: three sprites
    /// give 1, 2, 2, 1, 0, 0, 1 from the start. A single sprite stays on frame 0.
    /// </summary>
    public void PlayNextFrame ()
    {
        currFrame += dir;
        if (currFrame == sprites.Length)
        {
            dir = -1;
        }
        if (currFrame < 0)
        {
            dir = 1;
        }
        currFrame = Mathf.Clamp(currFrame, 0, sprites.Length-1);
    }

    public Sprite GetCurrentFrame ()
    {
        return sprites[currFrame];
    }
}

public class StoreSprites : MonoBehaviour {

    public static StoreSprites Instance;

    public static int bgIndex = 0;

    public static int colorIndex = 0;

    public Sprite[] charSprites;
    public Sprite[] bgSprites;
    public Sprite[] sawSprite;
    public Sprite[] sawLineSprite;
    public GameObject[] charPrefs;
    public Color[] bgColors;
    public Color[] obsColors;
    public MyAnimation[] animations;
    public ColorList[] colorList;

    int hammerIndex = 0;
    int charIndex = 0;

    void Start () {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public Color GetBGColor ()
    {

        if (PlayerPurchaseManager.Instance)
        {
            int currIndex = PlayerPrefs.GetInt("CURRENT_CHAR");

            BGColorInfo bg_info = PlayerPurchaseManager.Instance.purchasableItems[currIndex].GetComponent<BGColorInfo>();

            // colorIndex % 5 picks among the first five colors, so index 7 uses color 2.
            return bg_info.colors[colorIndex % 5];
        } else
        {
            return bgColors[0];
        }
    }

    public Color GetObsColor()
    {
        if (PlayerPurchaseManager.Instance)
        {
            int currIndex = PlayerPrefs.GetInt("CURRENT_CHAR");
            ObsColorInfo obs_info = PlayerPurchaseManager.Instance.purchasableItems[currIndex].GetComponent<ObsColorInfo>();
            return obs_info.obsColors[colorIndex % 5];
            
        } else
        {
            return obsColors[0];
        }
    }

    public void ChangeHammer(int index)
    {
        hammerIndex = index;
        // Wraps non-negative input into 0 to 12, so 14 becomes 1; negative input stays negative.
        hammerIndex %= 13;
    }

    public void ChangeChar(int index)
    {
        charIndex = index;

        charIndex %= 13;
    }
}
