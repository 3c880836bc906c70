// Public calls nothing in src/ calls, called in the running game the way a script of it would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PublicCallsTests
{
    /// <summary>
    /// Passes when got lies within by of want, both ends included; the default 0.05 absorbs small
    /// differences in frame timing.
    /// </summary>
    static void Near(float want, float got, float by = 0.05f) => Assert.InRange(got, want - by, want + by);

    [Fact]
    public void GiveFreeRubyGives2000OnlyWhenTheBalanceIsEmpty()
    {
        var game = GameRun.Start();
        Stat.Instance.GiveFreeRuby();
        // The second call finds the balance no longer empty and gives nothing, so the result is
        // 2000 rather than 4000, and the collected-ruby stat records one gift.
        Stat.Instance.GiveFreeRuby();
        Assert.Equal(2000, IStore.GetBalance("vc"));
        Assert.Equal(2000, PlayerPrefs.GetInt(Stat.TOTAL_RUBY_COLLECTED));
        game.NoErrors();
    }

    [Fact]
    public void SyncScoreWithCloudReportsTheBestScoreWhenSignedIn()
    {
        var game = GameRun.Start();
        var scores = GameRun.Find("ScoreManager").GetComponent<ScoreManager>();
        scores.SyncScoreWithCloud();                       // no best score yet
        PlayerPrefs.SetInt("key_hs", 7);
        scores.SyncScoreWithCloud();
        SocialService.LogOut();
        scores.SyncScoreWithCloud();
        // Single proves that only the signed-in call with best score 7 reported anything; the call
        // with no best score and the call after LogOut sent nothing.
        Assert.Equal(7, PlayGamesPlatform.ReportedScores.Single().Value);
        game.NoErrors();
    }

    [Fact]
    public void FindGameObjectsWithTagInChildLooksAtDirectChildrenOnly()
    {
        var game = GameRun.Start();
        game.Do("click CloseGift;wait 1;click Play;wait 1");   // the saw shows in play
        Assert.Equal(new[] { GameRun.Find("Saw") }, GameManager.FindGameObjectsWithTagInChild(GameRun.Find("Arm"), "Circle"));
        // The object passed in is not counted itself, so searching from Circle for its own tag
        // finds nothing.
        Assert.Empty(GameManager.FindGameObjectsWithTagInChild(GameRun.Find("Circle"), "Circle"));
        game.NoErrors();
    }

    /// <summary>
    /// Records which thread ran the background work and which ran the finish; release blocks the
    /// background work until the test lets it go, so the in-progress state can be checked.
    /// </summary>
    class Job : AsyncTask
    {
        public readonly ManualResetEventSlim release = new ManualResetEventSlim();
        public int started, finished, worker, finishedOn;
        protected override void OnTaskStarted() => started++;
        protected override void BackgroundTask() { worker = Environment.CurrentManagedThreadId; release.Wait(); }
        protected override void OnFinishedTask() { finished++; finishedOn = Environment.CurrentManagedThreadId; }
    }

    [Fact]
    public void AsyncTaskRunsInTheBackgroundAndFinishesOnceOnTheMainThread()
    {
        var game = GameRun.Start();
        var job = new Job();
        job.Execute();
        game.Do("wait 0.5");
        // While blocked: started once, not finished, and an _asyncProgressObject exists in the
        // scene.
        Assert.Equal((1, 0, true), (job.started, job.finished, GameRun.Find("_asyncProgressObject") != null));
        job.release.Set();
        // IsDone turns true away from the main thread; the wait that follows gives the game frames
        // in which the finish runs.
        Assert.True(SpinWait.SpinUntil(() => job.IsDone, 5000));
        game.Do("wait 0.5");
        Assert.Equal((1, Environment.CurrentManagedThreadId, null), (job.finished, job.finishedOn, GameRun.Find("_asyncProgressObject")));
        // The finish ran on the test's thread while the background work did not, so the two ids
        // differ.
        Assert.NotEqual(job.finishedOn, job.worker);
        game.NoErrors();
    }

    [Fact]
    public void SharedPreferenceValuesLastToTheNextLaunch()
    {
        var game = GameRun.Start();
        SharedPreference.SetValue("count", 3);
        SharedPreference.SetBool("on", true);
        SharedPreference.SetBool("off", false);
        // Starting again on the same DataPath is a fresh launch, so the values can only come from
        // what was saved in the folder.
        game = GameRun.Start(null, game.DataPath);
        Assert.Equal(3, SharedPreference.GetValue("count"));
        Assert.True(SharedPreference.GetBool("on"));
        Assert.False(SharedPreference.GetBool("off"));
        Assert.False(SharedPreference.GetBool("count"));   // only 1 is true
        game.NoErrors();
    }

    [Fact]
    public void ScrollRectSnapSpacesItsItemsAndSnapsToTheNearestOneAndEnlargesIt()
    {
        var game = GameRun.Start();
        var cards = Enumerable.Range(0, 3).Select(i => { var g = new GameObject("Card" + i); g.AddComponent<RectTransform>(); return g; }).ToList();
        // Three bare RectTransform cards, placed under the first Canvas found.
        var snap = ScrollRectSnap.Create(cards, UnityEngine.Object.FindObjectsOfType<Canvas>()[0], Vector3.one);
        var selected = new List<GameObject>();
        var deselected = new List<GameObject>();
        snap.OnSelect += selected.Add;
        snap.OnDeselect += deselected.Add;
        game.Do("wait 1");
        // Cards are spaced 200 apart, card i at x = 200 * i.
        Assert.Equal(new[] { 0f, 200f, 400f }, snap.items.Select(i => i.transform.localPosition.x));
        Assert.Equal(new[] { snap.items[0] }, selected);
        Assert.Empty(deselected);                          // only a lost focus deselects
        // The selected card is scaled up to about 2.
        Near(2, snap.items[0].transform.localScale.x);
        snap.scrollPanel.anchoredPosition = new Vector2(-330, 0);   // flung past the second card
        game.Do("wait 1");
        // Snapping picks the nearest card: -330 is 70 from card 2 at -400 and 130 from card 1 at
        // -200, so the panel settles at -400 and card 2 is selected.
        Near(-400, snap.scrollPanel.anchoredPosition.x);
        Assert.Equal(snap.items[2], selected.Last());
        // Card 0 is deselected once, when it loses focus, and shrinks back to 1 below.
        Assert.Equal(new[] { snap.items[0] }, deselected);
        Near(1, snap.items[0].transform.localScale.x); Near(2, snap.items[2].transform.localScale.x);
        game.NoErrors();
    }

    [Fact]
    public void InputSystemGetAxisIsOneInsideItsAreaAndEasesWithoutSnap()
    {
        var game = GameRun.Start();
        // Builds an InputSystem whose vertical area covers the whole screen and which has no
        // horizontal area, then waits 0.1 s before it is used.
        InputSystem Axes(bool snap) { var s = new GameObject("Input").AddComponent<InputSystem>(); s.snap = snap; s.axisVert = new[] { new Rect(0, 0, Screen.width, Screen.height) }; s.axisHor = new Rect[0]; game.Do("wait 0.1"); return s; }
        InputSystem input = Axes(true);
        Assert.Equal(0, input.GetAxis(InputSystem.Axis.Vert));   // no touch
        Input.Tap();
        game.Do("wait 0.02");                                    // the finger is down
        // With snap, a finger inside the vertical area gives exactly 1, and Hor stays 0 because no
        // horizontal area exists.
        Assert.Equal((1f, 0f), (input.GetAxis(InputSystem.Axis.Vert), input.GetAxis(InputSystem.Axis.Hor)));
        InputSystem eased = Axes(false);
        Input.Tap();
        game.Do("wait 0.02");
        // Without snap the value eases up instead: after one frame it is 0.5 times that frame's
        // deltaTime, so 0.01 for a 0.02 s frame.
        Near(0.5f * Time.deltaTime, eased.GetAxis(InputSystem.Axis.Vert), 0.001f);
        game.NoErrors();
    }

    [Fact]
    public void ActionsCoroutinesReachTheirTargetsAndFollowScaledTime()
    {
        var game = GameRun.Start();
        // Any MonoBehaviour can run the coroutines; Manager.Instance is one that exists in the
        // scene.
        MonoBehaviour runner = Manager.Instance;
        var go = new GameObject("Moved");
        var text = new GameObject("Faded").AddComponent<Text>();
        text.color = new Color(1, 0, 0);
        go.transform.eulerAngles = new Vector3(0, 0, 45);
        runner.StartCoroutine(Actions.MoveTo(go, new Vector3(3, 4, 0), 0.5f));
        runner.StartCoroutine(Actions.RotateBy(go, new Vector3(0, 0, 30), 0.5f));
        Actions.FadeTo(runner, text, 0f, 0.5f);
        game.Do("wait 1");
        Assert.Equal(new Vector3(3, 4, 0), go.transform.localPosition);
        // The start of 45 plus the 30 degree rotation ends near 75.
        Near(75, go.transform.eulerAngles.z);
        Near(0, text.color.a);
        Assert.Equal(1, text.color.r);                      // only the alpha fades
        var shaken = new GameObject("Shaken");
        shaken.transform.localPosition = new Vector3(2, 0, 0);
        runner.StartCoroutine(Actions.DoShake(shaken, 0.5f, 0.5f, 10f));   // shorter than a second
        bool moved = false;                                 // the noise is flat in some cells: look at several frames
        for (int i = 0; i < 6; i++) { game.Do("wait 0.05"); moved |= shaken.transform.localPosition != Vector3.zero; }
        Assert.True(moved);
        Time.timeScale = 0;                                 // paused: no progress
        runner.StartCoroutine(Actions.MoveTo(go, Vector3.zero, 0.5f));
        game.Do("wait 1");
        // With timeScale 0 the new MoveTo makes no progress in a whole second, so the object stays
        // at (3,4,0).
        Assert.Equal(new Vector3(3, 4, 0), go.transform.localPosition);
        Time.timeScale = 1;
        game.Do("wait 1");
        Assert.Equal((Vector3.zero, new Vector3(2, 0, 0)), (go.transform.localPosition, shaken.transform.localPosition));
        game.NoErrors();
    }

    [Fact]
    public void Action2CoroutinesMoveFadeAndRecolour()
    {
        var game = GameRun.Start();
        MonoBehaviour runner = Manager.Instance;
        // EaseInOut(t, start 10, change 80, duration 4): t 1 gives 20, t 2 the midpoint 50, and t
        // 4 the end value 90.
        Assert.Equal(new[] { 20f, 50f, 90f }, new[] { 1, 2, 4 }.Select(t => Action2.EaseInOut(t, 10, 80, 4)));
        GameObject fixedStep = new GameObject("Fixed"), framed = new GameObject("Framed"), red = new GameObject("Red");
        runner.StartCoroutine(Action2.MoveWithFixedTime(fixedStep, Vector3.one * 10, 1));   // 50 steps of 0.02
        runner.StartCoroutine(Action2.Move(framed, Vector3.one * 10, 1));                    // 1 s of frames
        red.AddComponent<SpriteRenderer>().color = Color.black;
        runner.StartCoroutine(Action2.ChangeColorTo(red, 255, 0, 0, 0.5f));
        Image white = new GameObject("White").AddComponent<Image>(), blue = new GameObject("Blue").AddComponent<Image>();
        white.color = blue.color = new Color(0, 0, 1);
        runner.StartCoroutine(Action2.FadeTo(white, 0f, 0.5f));
        runner.StartCoroutine(Action2.FadeToWithColor(blue, 0f, 0.5f));
        game.Do("wait 0.9");
        // At 0.9 s the fixed-step move has arrived while the frame-driven move has not.
        Assert.Equal(Vector3.one * 10, fixedStep.transform.localPosition);
        Assert.True(framed.transform.localPosition.x < 10);
        Assert.Equal((1f, 1f, 0f, 1f), (white.color.r, white.color.g, blue.color.r, blue.color.b));   // FadeTo drops the tint
        Near(0, white.color.a); Near(0, blue.color.a);
        // ChangeColorTo takes channels in 0 to 255, so 255 red ends as r 1 on Unity's 0 to 1
        // scale.
        Near(1, red.GetComponent<SpriteRenderer>().color.r);
        game.Do("wait 0.2");
        Assert.Equal(Vector3.one * 10, framed.transform.localPosition);
        GameObject looker = new GameObject("Looker"), seen = new GameObject("Seen");
        looker.transform.position = new Vector3(1, 0, 0);
        seen.transform.position = new Vector3(4, 4, 0);
        // One call per 0.02 s wait, 60 in all; the loop is needed because the looker reaches the
        // target direction over several calls, not in one.
        for (int i = 0; i < 60; i++) { Action2.RotateAgainstObject(looker, seen); game.Do("wait 0.02"); }
        Vector3 up = looker.transform.rotation * Vector3.up;   // turned toward the target
        // The target lies (3,4) away from the looker, a unit direction of (0.6,0.8), which the up
        // axis should point along.
        Near(0.6f, up.x); Near(0.8f, up.y);
        game.NoErrors();
    }

    [Fact]
    public void TransformServiceTweensReportDoneAndRemoveThemselves()
    {
        var game = GameRun.Start();
        var go = new GameObject("Tweened");
        var image = go.AddComponent<Image>();
        image.color = new Color(1, 0, 0);
        var done = new List<string>();
        TransformService.Move(go.transform, new Vector3(3, 4, 0), 0.5f, ok => done.Add("move"));
        TransformService.Fade(image, 0.25f, 0.5f, ok => done.Add("fade"));
        // Each tween reports to its callback once it finishes.
        TransformService.Delay(Manager.Instance, 0.5f, ok => done.Add("delay"));
        game.Do("wait 0.25");
        // Halfway through the 0.5 s tweens none of them has reported yet.
        Assert.Empty(done);
        game.Do("wait 0.5");
        // The order of completion is not fixed, so the list is sorted before it is compared.
        Assert.Equal(new[] { "delay", "fade", "move" }, done.OrderBy(d => d));
        Assert.Equal(new Vector3(3, 4, 0), go.transform.localPosition);
        Assert.Equal(new Color(1, 0, 0, 0.25f), image.color);
        // No TransformService is left on Manager.Instance once the delay is over.
        Assert.Null(Manager.Instance.GetComponent<TransformService>());
        TransformService.Shake(go.transform, 2, 1, 1000, ok => done.Add("shake"));
        game.Do("wait 0.5");
        // Half a second in, the shake has moved the object off (3,4,0).
        Assert.NotEqual(new Vector3(3, 4, 0), go.transform.localPosition);
        game.Do("wait 1.35");
        float late = 0;                                     // the last frames of a 2 s shake have faded out
        for (int i = 0; i < 6; i++) { game.Do("wait 0.02"); late = Mathf.Max(late, go.transform.localPosition.magnitude); }
        Assert.True(late < 0.3f, "late shake " + late);
        game.Do("wait 3");                                  // the shake ends, then it moves back
        Assert.Equal("shake", done.Last());
        Assert.Equal(new Vector3(3, 4, 0), go.transform.localPosition);
        // The shake's component is removed from the object once it has reported.
        Assert.Null(go.GetComponent<TransformService>());
        game.NoErrors();
    }
}
