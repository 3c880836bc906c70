/*
 * Drives one shared modal popup and a loading indicator on a single canvas. Callers reach it
 * through the static Notify and call OpenPopUp with a TYPE. The switch there picks which of the
 * four buttons, button labels and pictures show, and stores the type in CURRENT_ACTION. A button
 * press then calls Submit, which reads CURRENT_ACTION to decide what to do once ClosingPopUp has
 * run its scale steps and hidden the canvas. isOpened and isClicked are the shared state: the
 * first gates the parameterless close, and the second blocks repeat presses until a close callback
 * clears it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Notification : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it alone, so static callers
    /// such as RateApp.ShowReview always reach that first one.
    /// </summary>
    public static Notification Notify;

    public GameObject canvas;

    /// <summary>
    /// Each value picks a button and picture layout in OpenPopUp and, through CURRENT_ACTION, a
    /// response in Submit and ClosePopUp. GIFT_SEND has no case in either switch.
    /// </summary>
    public enum TYPE
    {
        ERROR = 0,
        SUCCESS = 1,
        RATE = 2,
        REVIVAL = 3,
        ERROR_REVIVAL = 4,
        PAUSE = 5,
        FACEBOOK = 6,
        COIN_REVIVAL = 7,
        GIFT_SEND = 8,
        SCORE_SHARE = 9,
        EXIT = 10,
        QUEST_COMPLETE = 11,
        TIME_UP = 12
    }

    /// <summary>
    /// Type of the popup most recently opened. Submit and the parameterless ClosePopUp branch on it
    /// after the popup has closed, so it has to stay unchanged until their callbacks run.
    /// </summary>
    public TYPE CURRENT_ACTION;

    public Image bg;

    public Image NotificationPanel;

    public Text UIPopUpTitle;

    public Text UIPopUpDescription;

    public GameObject UIParentPopUp;
    public GameObject UIRateImage;

    public GameObject UIRevivalImage;

    public GameObject UISuccessImage;
   
    public GameObject UIQuestImage;

    public GameObject UIErrorImage;

    public GameObject UIPAUSEImage;

    public GameObject UIFacebook;

    public GameObject UIWowImage;

    public GameObject UIExitImage;

    public GameObject UITimeUp;

    public GameObject popupImages;

    /// <summary>
    /// OpenPopUp indexes entries 0 to 3, so at least four are needed. Index 2 is the single confirm
    /// button, 0 and 1 form the two-choice pair, and 3 shows only for SCORE_SHARE.
    /// </summary>
    public GameObject[] buttons;

    /// <summary>
    /// Paired by index with buttons; OpenPopUp writes entries 0 to 2, so at least three are needed.
    /// </summary>
    public Text[] buttonTexts;

    /// <summary>
    /// Set to true by Submit once a QUEST_COMPLETE popup has finished closing; nothing in this
    /// class clears it.
    /// </summary>
    [HideInInspector]
    public bool questPending;

    public GameObject UIParentProgressBar;

    public GameObject UIProgressBarLoading;

    public Text UIProgressBarLoadingText;

    public Image UIProgressBarPanel;

    /// <summary>
    /// Set at the start of Submit and cleared only inside close callbacks, so presses made during
    /// the close animation are ignored.
    /// </summary>
    private bool isClicked;

    /// <summary>
    /// True from OpenPopUp until ClosingPopUp finishes or the paused branch of ClosePopUp runs.
    /// While time is running, ClosePopUp() does nothing when this is false.
    /// </summary>
    public bool isOpened;

    private void Awake()
    {
        if (Notify == null)
        {
            Notify = this;
        }
    }

    public void Start()
    {
        canvas.SetActive(false);
        // The popup parent starts at the same PV.VECTOR_0 scale that ClosingPopUp leaves it at, so
        // every opening animates from one state.
        UIParentPopUp.transform.localScale = PV.VECTOR_0;

        // The picture holder is placed at local y 60, then LeanTween moves it to 53 and back, 1.3
        // seconds per leg, in an endless ping-pong loop, so the popup icons keep bobbing by 7
        // units.
        popupImages.transform.localPosition = new Vector3(0, 60f, 0);
        LeanTween.moveLocalY(popupImages, 53f, 1.3f).setEaseInOutSine().setLoopPingPong();
    }

    /// <summary>
    /// Runs ShowingProgressBar and passes its result on. The callback fires once both scale steps
    /// are done and the text fade has only been started, not finished.
    /// </summary>
    public void ShowProgressBar(System.Action<bool> isShowing)
    {
        StartCoroutine(ShowingProgressBar((isShown) =>
        {
            isShowing(isShown ? true : false);
        }));
    }

    /// <summary>
    /// Plays the reverse scale steps, then hides only the progress bar parent; the canvas stays
    /// active.
    /// </summary>
    public void HideProgressBar()
    {
        StartCoroutine(HidingProgressBar());
    }

    /// <summary>
    /// Sets the title and description, then lets the TYPE case choose the buttons, their localized
    /// labels and the picture. A TYPE without a case, such as GIFT_SEND, still activates the canvas
    /// and sets isOpened and the texts. It changes no buttons or pictures, leaves CURRENT_ACTION as
    /// it was and plays no scale animation.
    /// </summary>
    public void OpenPopUp(string title, string description, TYPE T)
    {
        isOpened = true;
        canvas.SetActive(true);
        this.UIPopUpTitle.text = title;
        this.UIPopUpDescription.text = description;
        // Switched back on for every call because QUEST_COMPLETE, TIME_UP and SCORE_SHARE hide the
        // description, and that state would otherwise carry into the next popup.
        this.UIPopUpDescription.gameObject.SetActive(true);


        // Paired with CanvasBG.Instance.SetDown in the parameterless ClosePopUp. The overload that
        // takes a callback, which Submit uses, does not call SetDown.
        CanvasBG.Instance.SetTop();
        // the quest and time-up pictures show only on their own popups
        UIQuestImage.SetActive(false);
        UITimeUp.SetActive(false);
        // Every case hides the pictures it does not use, because the previous popup may have left
        // one on. ERROR and ERROR_REVIVAL share one layout and differ only in CURRENT_ACTION,
        // which changes what happens on close.
        switch (T)
        {
            case TYPE.SUCCESS:
                {
                    buttons[0].SetActive(false);
                    buttons[1].SetActive(false);
                    buttons[2].SetActive(true);
                    buttons[3].SetActive(false);
                    buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                    CURRENT_ACTION = TYPE.SUCCESS;
                    UIExitImage.SetActive(false);
                    UIWowImage.SetActive(false);
                    UISuccessImage.SetActive(true);
                    UIRevivalImage.SetActive(false);
                    UIErrorImage.SetActive(false);
                    UIPAUSEImage.SetActive(false);
                    UIRateImage.SetActive(false);
                    UIFacebook.SetActive(false);
                    StartCoroutine(ShowingPopUp());
                }
                break;
            case TYPE.QUEST_COMPLETE:
                {
                    buttons[0].SetActive(false);
                    buttons[1].SetActive(false);
                    buttons[2].SetActive(true);
                    buttons[3].SetActive(false);
                    buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                    CURRENT_ACTION = TYPE.QUEST_COMPLETE;
                    UIExitImage.SetActive(false);
                    UIWowImage.SetActive(false);
                    UISuccessImage.SetActive(false);
                    UIQuestImage.SetActive(true);
                    UIRevivalImage.SetActive(false);
                    UIErrorImage.SetActive(false);
                    UIPAUSEImage.SetActive(false);
                    UIRateImage.SetActive(false);
                    UIFacebook.SetActive(false);
                    UIPopUpDescription.gameObject.SetActive(false);

                    StartCoroutine(ShowingPopUp());
                }
                break;
            case TYPE.TIME_UP:
                {
                    // All four buttons are hidden, so this popup offers no press that reaches
                    // Submit; the confirm label is still written.
                    buttons[0].SetActive(false);
                    buttons[1].SetActive(false);
                    buttons[2].SetActive(false);
                    buttons[3].SetActive(false);
                    buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                    CURRENT_ACTION = TYPE.TIME_UP;
                    UITimeUp.SetActive(true);
                    UIExitImage.SetActive(false);
                    UIWowImage.SetActive(false);
                    UISuccessImage.SetActive(false);
                    UIQuestImage.SetActive(false);
                    UIRevivalImage.SetActive(false);
                    UIErrorImage.SetActive(false);
                    UIPAUSEImage.SetActive(false);
                    UIRateImage.SetActive(false);
                    UIFacebook.SetActive(false);
                    UIPopUpDescription.gameObject.SetActive(false);

                    StartCoroutine(ShowingPopUp());
                }
                break;
            case TYPE.ERROR:
                {
                    buttons[0].SetActive(false);
                    buttons[1].SetActive(false);
                    buttons[2].SetActive(true);
                    buttons[3].SetActive(false);
                    buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                    CURRENT_ACTION = TYPE.ERROR;
                    UIExitImage.SetActive(false);
                    UIWowImage.SetActive(false);
                    UISuccessImage.SetActive(false);
                    UIRevivalImage.SetActive(false);
                    UIErrorImage.SetActive(true);
                    UIRateImage.SetActive(false);
                    UIPAUSEImage.SetActive(false);
                    UIFacebook.SetActive(false);
                    StartCoroutine(ShowingPopUp());
                }
                break;
            case TYPE.ERROR_REVIVAL:
                {
                    buttons[0].SetActive(false);
                    buttons[1].SetActive(false);
                    buttons[2].SetActive(true);
                    buttons[3].SetActive(false);
                    buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                    CURRENT_ACTION = TYPE.ERROR_REVIVAL;
                    UIExitImage.SetActive(false);
                    UIWowImage.SetActive(false);
                    UISuccessImage.SetActive(false);
                    UIRevivalImage.SetActive(false);
                    UIErrorImage.SetActive(true);
                    UIRateImage.SetActive(false);
                    UIPAUSEImage.SetActive(false);
                    UIFacebook.SetActive(false);
                    StartCoroutine(ShowingPopUp());
                }
                break;
            case TYPE.REVIVAL:
                {
                    buttons[0].SetActive(true);
                    buttons[1].SetActive(true);
                    buttons[2].SetActive(false);
                    buttons[3].SetActive(false);
                    buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
                    buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                    CURRENT_ACTION = TYPE.REVIVAL;
                    UIExitImage.SetActive(false);
                    UIWowImage.SetActive(false);
                    UISuccessImage.SetActive(false);
                    UIRevivalImage.SetActive(true);
                    UIErrorImage.SetActive(false);
                    UIRateImage.SetActive(false);
                    UIPAUSEImage.SetActive(false);
                    UIFacebook.SetActive(false);
                    StartCoroutine(ShowingPopUp());
                }
                break;
            case TYPE.COIN_REVIVAL:
                {
                    // Same buttons as REVIVAL, but none of the listed pictures is shown. Submit
                    // charges 25 here, the same amount ClosePopUp checks the "vc" balance against.
                    buttons[0].SetActive(true);
                    buttons[1].SetActive(true);
                    buttons[2].SetActive(false);
                    buttons[3].SetActive(false);
                    buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
                    buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                    CURRENT_ACTION = TYPE.COIN_REVIVAL;
                    UIExitImage.SetActive(false);
                    UIWowImage.SetActive(false);
                    UISuccessImage.SetActive(false);
                    UIRevivalImage.SetActive(false);
                    UIErrorImage.SetActive(false);
                    UIRateImage.SetActive(false);
                    UIPAUSEImage.SetActive(false);
                    UIFacebook.SetActive(false);

                    StartCoroutine(ShowingPopUp());
                }
                break;
            case TYPE.RATE:
                {
                    buttons[0].SetActive(true);
                    buttons[1].SetActive(true);
                    buttons[2].SetActive(false);
                    buttons[3].SetActive(false);
                    buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));
                    buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.later));
                    CURRENT_ACTION = TYPE.RATE;

                    UIExitImage.SetActive(false);
                    UISuccessImage.SetActive(false);
                    UIRevivalImage.SetActive(false);
                    UIWowImage.SetActive(false);
                    UIErrorImage.SetActive(false);
                    UIRateImage.SetActive(true);
                    UIPAUSEImage.SetActive(false);
                    UIFacebook.SetActive(false);
                    StartCoroutine(ShowingPopUp());
                }
                break;
            case TYPE.EXIT:
                {
                    buttons[0].SetActive(true);
                    buttons[1].SetActive(true);
                    buttons[2].SetActive(false);
                    buttons[3].SetActive(false);
                    buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));
                    buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                    CURRENT_ACTION = TYPE.EXIT;

                    UIExitImage.SetActive(true);
                    UISuccessImage.SetActive(false);
                    UIRevivalImage.SetActive(false);
                    UIWowImage.SetActive(false);
                    UIErrorImage.SetActive(false);
                    UIRateImage.SetActive(false);
                    UIPAUSEImage.SetActive(false);
                    UIFacebook.SetActive(false);

                    StartCoroutine(ShowingPopUp());
                }
                break;
            case TYPE.PAUSE:
                {
                    buttons[0].SetActive(false);
                    buttons[1].SetActive(false);
                    buttons[2].SetActive(true);
                    buttons[3].SetActive(false);
                    buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume));
                    CURRENT_ACTION = TYPE.PAUSE;
                    UIExitImage.SetActive(false);
                    UISuccessImage.SetActive(false);
                    UIRevivalImage.SetActive(false);
                    UIWowImage.SetActive(false);
                    UIErrorImage.SetActive(false);
                    UIRateImage.SetActive(false);
                    UIPAUSEImage.SetActive(true);
                    UIFacebook.SetActive(false);
                    // PAUSE is the only case that skips ShowingPopUp. The pause picture's own
                    // scale and then, through ShowPopUpInstantly, the parent's scale are set to
                    // PV.VECTOR_1 at once.
                    UIPAUSEImage.transform.localScale = PV.VECTOR_1;
                    ShowPopUpInstantly();
                }
                break;
            case TYPE.FACEBOOK:
                {
                    buttons[0].SetActive(false);
                    buttons[1].SetActive(false);
                    buttons[2].SetActive(true);
                    buttons[3].SetActive(false);
                    buttonTexts[2].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.ok));
                    CURRENT_ACTION = TYPE.FACEBOOK;
                    UIExitImage.SetActive(false);
                    UIWowImage.SetActive(false);
                    UISuccessImage.SetActive(false);
                    UIRevivalImage.SetActive(false);
                    UIErrorImage.SetActive(false);
                    UIRateImage.SetActive(false);
                    UIPAUSEImage.SetActive(false);
                    UIFacebook.SetActive(true);
                    StartCoroutine(ShowingPopUp());
                }
                break;
            case TYPE.SCORE_SHARE:
                {
                    // Shows buttons 1 and 3, but labels go to entries 0 and 1, so buttons[3] keeps
                    // whatever text it already has.
                    buttons[0].SetActive(false);
                    buttons[1].SetActive(true);
                    buttons[2].SetActive(false);
                    buttons[3].SetActive(true);
                    buttonTexts[0].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.yes));
                    buttonTexts[1].text = Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.no));
                    CURRENT_ACTION = TYPE.SCORE_SHARE;
                    UIExitImage.SetActive(false);
                    UISuccessImage.SetActive(false);
                    UIRevivalImage.SetActive(false);
                    UIWowImage.SetActive(true);
                    UIErrorImage.SetActive(false);
                    UIRateImage.SetActive(false);
                    UIPAUSEImage.SetActive(false);
                    UIFacebook.SetActive(false);
                    UIPopUpDescription.gameObject.SetActive(false);
                    StartCoroutine(ShowingPopUp());
                }
                break;
        }
    }

    public void ClosePopUp()
    {
        // A paused game (time scale zero) is resumed through Manager and the canvas is hidden at
        // once, skipping the scale animation; isClicked is not reset on this path.
        if (Time.timeScale == 0)
        {
            Manager.Instance.DoResume();
            isOpened = false;
            CanvasBG.Instance.SetDown();
            canvas.SetActive(false);
        }
        else if (isOpened)
        {
            StartCoroutine(ClosingPopUp((isClosed) =>
            {
                CanvasBG.Instance.SetDown();
                isClicked = false;
                if (CURRENT_ACTION == TYPE.QUEST_COMPLETE)
                {
                }
                // Closing a revival popup this way reloads the "Gameplay" level.
                // Manager.isPeriodicRevival is set first only if a video is available or the "vc"
                // balance is at least 25, and ScoreManager.Start keeps the score across the reload
                // when that flag is set.
                if (CURRENT_ACTION == TYPE.REVIVAL || CURRENT_ACTION == TYPE.ERROR_REVIVAL || CURRENT_ACTION == TYPE.COIN_REVIVAL)
                {
                    if (AdService.IsVideoAvailable() || IStore.GetBalance("vc") >= 25)
                    {
                        Manager.isPeriodicRevival = true;
                    }
                    Navigation.Instance.LoadLevel("Gameplay");
                }
            }));
        }
    }

    /// <summary>
    /// Always runs ClosingPopUp, even when no popup is open, and passes its result to done;
    /// CanvasBG stays as OpenPopUp left it.
    /// </summary>
    public void ClosePopUp(System.Action<bool> done)
    {
        StartCoroutine(ClosingPopUp((isClosed) =>
        {
            done(isClosed ? true : false);
        }));
    }

    /// <summary>
    /// Each case closes through the callback overload and does its work in the callback, after the
    /// canvas is hidden. isClicked is cleared there as well, so a second press during the close is
    /// dropped.
    /// </summary>
    public void Submit()
    {
        if (!isClicked)
        {
            isClicked = true;
            switch (CURRENT_ACTION)
            {
                case TYPE.SUCCESS:
                    {
                        ClosePopUp((isClosed) =>
                        {
                            isClicked = false;
                        });
                    }
                    break;
                case TYPE.QUEST_COMPLETE:
                    {
                        ClosePopUp((isClosed) =>
                        {
                            isClicked = false;
                            questPending = true;
                        });
                    }
                    break;
                case TYPE.ERROR:
                    {
                        ClosePopUp((isClosed) =>
                        {
                            isClicked = false;
                        });
                    }
                    break;
                case TYPE.ERROR_REVIVAL:
                    {
                        ClosePopUp((isClosed) =>
                        {
                            isClicked = false;
                        });
                    }
                    break;
                case TYPE.RATE:
                    {
                        ClosePopUp((isClosed) =>
                        {
                            // Storing 1 under REVIEW_KEY makes RateApp.CheckForReviewApp return
                            // false from then on, so the rate popup is not offered again; the
                            // store page is opened after that.
                            PlayerPrefs.SetInt(RateApp.REVIEW_KEY, 1);
                            Application.OpenURL("https://play.google.com/store/apps/details?id=com.ralvetro.swing");
                            isClicked = false;
                            RateApp.isNeedToShow = false;
                        });
                    }
                    break;
                case TYPE.EXIT:
                    {
                        ClosePopUp((isClosed) =>
                        {

                        });
                        // Quit is called right away, without waiting for the close animation,
                        // whose callback is empty; isClicked stays set.
                        Application.Quit();
                    }
                    break;
                case TYPE.REVIVAL:
                    {
                        ClosePopUp((isClosed) =>
                        {
                            // REVIVAL sets the revival-offer flag to true before raising the
                            // revive event. COIN_REVIVAL sets it to false and first takes 25
                            // currency.
                            Manager.isToShowRevivalOffer = true;
                            Manager.OnPlayerReviveEvent();
                            isClicked = false;
                        });
                    }

                    break;
                case TYPE.COIN_REVIVAL:
                    {

                        ClosePopUp((isClosed) =>
                        {
                            PurchaseAnim.Instance.TakeCurrency(25);
                            Manager.isToShowRevivalOffer = false;
                            Manager.OnPlayerReviveEvent();
                            isClicked = false;
                        });
                    }
                    break;
                case TYPE.PAUSE:
                    {
                        // Resume is called before the close starts, not in its callback, so
                        // ClosingPopUp's waits run after the resume. GlobalData.isInPause is
                        // cleared only when the close finishes.
                        Manager.Instance.DoResume();
                        ClosePopUp((isClosed) =>
                        {
                            GlobalData.isInPause = false;
                            isClicked = false;
                        });
                    }
                    break;
                case TYPE.FACEBOOK:
                    {
                        ClosePopUp((isClosed) =>
                        {
                            isClicked = false;
                        });
                    }
                    break;
                case TYPE.SCORE_SHARE:
                    {
                        ClosePopUp((isClosed) =>
                        {
                            isClicked = false;
                        });

                    } ;
                    break;
            }
        }
    }

    /// <summary>
    /// Used only for PAUSE: sets the popup parent straight to its final PV.VECTOR_1 scale, with no
    /// animation steps.
    /// </summary>
    private void ShowPopUpInstantly()
    {
        canvas.SetActive(true);
        UIParentPopUp.transform.localScale = PV.VECTOR_1;
    }

    /// <summary>
    /// Activates the canvas and the bar, then runs the same two scale steps as ShowingPopUp on the
    /// loading object. It starts the text fade toward 1.2 over 0.2 and reports true without waiting
    /// for the fade.
    /// </summary>
    private IEnumerator ShowingProgressBar(System.Action<bool> isShown)
    {
        canvas.SetActive(true);

        UIParentProgressBar.SetActive(true);

        StartCoroutine(Action2.ZoomTo(UIProgressBarLoading, PV.VECTOR_1_P3, 0.2f));
        yield return PV.WAIT_FOR_P2;
        StartCoroutine(Action2.ZoomTo(UIProgressBarLoading, PV.VECTOR_1, 0.2f));
        yield return PV.WAIT_FOR_P2;
        StartCoroutine(Action2.FadeTo(UIProgressBarLoadingText, 1.2f, 0.2f));



        isShown(true);
    }

    /// <summary>
    /// Reverse of ShowingProgressBar: one step toward PV.VECTOR_1_P3, then a step toward
    /// PV.VECTOR_0 together with a fade of the text to -0.1. The bar parent is deactivated after
    /// the second wait.
    /// </summary>
    private IEnumerator HidingProgressBar()
    {
        StartCoroutine(Action2.ZoomTo(UIProgressBarLoading, PV.VECTOR_1_P3, 0.2f));
        yield return PV.WAIT_FOR_P2;
        StartCoroutine(Action2.ZoomTo(UIProgressBarLoading, PV.VECTOR_0, 0.2f));
        StartCoroutine(Action2.FadeTo(UIProgressBarLoadingText, -0.1f, 0.2f));
        yield return PV.WAIT_FOR_P2;
        UIParentProgressBar.SetActive(false);
    }

    /// <summary>
    /// Each ZoomTo is started on its own and not awaited. The second step starts after
    /// PV.WAIT_FOR_P2, and the coroutine ends without waiting for that step.
    /// </summary>
    private IEnumerator ShowingPopUp()
    {
        StartCoroutine(Action2.ZoomTo(UIParentPopUp, PV.VECTOR_1_P3, 0.2f));
        yield return PV.WAIT_FOR_P2;
        StartCoroutine(Action2.ZoomTo(UIParentPopUp, PV.VECTOR_1, 0.2f));
    }

    private IEnumerator ClosingPopUp(System.Action<bool> isClosed)
    {
        // Cleared on every close, whatever the type, so the flag set by RateApp.CheckForReviewApp
        // lasts only until the next popup closes.
        RateApp.isNeedToShow = false;
        // The first step runs only for an open popup, but the wait and the second step always run,
        // so ClosePopUp(done) still hides the canvas when nothing is open.
        if (isOpened)
        {
            StartCoroutine(Action2.ZoomTo(UIParentPopUp, PV.VECTOR_1_P3, 0.2f));
        }
        yield return PV.WAIT_FOR_P2;
        StartCoroutine(Action2.ZoomTo(UIParentPopUp, PV.VECTOR_0, 0.2f));
        yield return PV.WAIT_FOR_P2;
        // isOpened is cleared and the canvas hidden before the callback runs, so callbacks such as
        // Submit's run with the popup already gone.
        isOpened = false;
        canvas.SetActive(false);
        isClosed(true);
        yield return null;
    }
}
