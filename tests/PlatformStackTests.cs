/*
 * Plays the Platforms scene: a tap throws the player forward along z, and touching the platform
 * bar counts as a landing that moves the camera rig and adds a second platform. That platform is
 * coloured with the next entry of colorList and keeps rotating afterwards.
 */
using UnityEngine;
using Xunit;

public class PlatformStackTests
{
    [Fact] // J21
    public void TapThrowsThePlayerAndALandingMovesTheCameraAndSpawnsARotatingPlatform()
    {
        var game = GameRun.Start("Platforms");
        Transform holder = GameRun.Find("Platforms").transform;
        // At start the holder has one platform made of two parts, the first coloured colorList[0].
        Assert.Equal(1, holder.childCount);
        Assert.Equal(2, holder.GetChild(0).childCount);
        Assert.Equal(PlatformsManager.Instance.colorList[0], holder.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().color);

        Vector3 from = GameRun.Find("Player").transform.position;
        game.Do("tap;wait 0.2");
        Assert.True(GameRun.Find("Player").transform.position.z > from.z);

        Vector3 camera = GameRun.Find("CameraRig").transform.position;
        game.Do("touch Player PlatformBar(Clone);wait 1");
        Assert.NotEqual(camera, GameRun.Find("CameraRig").transform.position);
        Assert.Equal(2, holder.childCount);
        Transform second = holder.GetChild(1);
        Assert.Equal(PlatformsManager.Instance.colorList[1], second.GetChild(0).GetComponent<SpriteRenderer>().color);
        Vector3 angle = second.localEulerAngles;
        game.Do("wait 0.5");
        Assert.NotEqual(angle, second.localEulerAngles);
        game.NoErrors();
    }
}
