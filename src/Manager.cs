/*
 * Coordinates one play session in the scene: static events that other scripts raise through the
 * static helper methods, static flags that outlive scene reloads, and instance methods for play,
 * pause, death and game over. Start reads the tutorial step stored in PlayerPrefs and either
 * resets the home screen through DoReset or, when takeRevival is set, goes straight back into
 * play. PlayButtonPressed hides or tweens away the home UI, and InGamePlay then turns on the
 * gameplay objects. PlayerDied animates the broken character and raises gameOver two seconds
 * later. OnGameOver sends that to DoGameOver, which saves the results and reloads the "Gameplay"
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Notification;
using UnityEngine.SceneManagement;
using Soomla.Store;

public class Manager : MonoBehaviour {

	//====================delegates===================\\
	public delegate void ScoreIncreased();
	public delegate void DiamondCollided();
	public delegate void BallCollidedWithLevel(string partName = "");
	public delegate void BallSpeedUpdate(float value);
	public delegate void SliderEnabled();
	public delegate void GameOver ();
	public delegate void RubyScoreIncreased();

	public delegate void OnPlayerDead();
	public delegate void OnPlayerRevive();
	public delegate void PlayPressed(); 
	public static string currentLevel = "Circle";
	public static string lastPlayedLevel = "Circle";
	public static bool inHome = true;

    //====================events===================\\
    public static event ScoreIncreased scoreIncreased;
    public static event PlayPressed playPressed;
    public static event DiamondCollided diamondCollided;
    public static event BallCollidedWithLevel ballCollidedwithLevel;
    public static event BallSpeedUpdate ballSpeedUpdate;
    public static event SliderEnabled sliderEnabled;
    public static event GameOver gameOver;
    public static event RubyScoreIncreased rubyScoreIncreased;
    public static event OnPlayerDead onPlayerDead;

    //===================singlton reference=============\\
    public static Manager Instance;

	//===================script varaibles============\\
	public bool isGameOver;
	public GameObject homeItems;
	public GameObject menuCanvas;
	public GameObject tutorial;
	public GameObject revivalButton;
	public GameObject revivalStar;
	public GameObject revivalVideo;
	public GameObject eventFilter;
	public CircleObject circleObject;
	public GameObject deadSprite;
	public GameObject birdAnim;
	public TreeAnime treeAnim;

	public static Color bgColor;
	public static Color levelColor;
	public static Color barColor;
	public static bool timeStop = false;
	public static bool showInterstitial = false;
	public static bool wasInGameplay = false;
	public static bool gameStarted = false;
	public static bool isToShowRevivalOffer = false;
	public static bool isPeriodicRevival = false;
	public static bool showPeriodicRevival = false;
	public static int currentBaseIndex;
	public static bool fbScoreShare = false;
	public static bool takeRevival = false;
	public static bool didShowHousAd = false;
	public static int currCharacter = 0;
	public static bool IS_IN_REVIVAL = false;
	[HideInInspector]
	public bool wasInTutorial = false;

	/// <summary>
	/// Runs before Start, so Instance and currentLevel are set before any other script's Start can
	/// reach them; LeanTween gets room for 5000 simultaneous tweens.
	/// </summary>
	void Awake()
	{
		LeanTween.init (5000);
		Instance = this;
		currentLevel = SceneManager.GetActiveScene ().name;
	}
		
	/// <summary>
	/// Use this for initialization
	/// </summary>
	void Start () 
	{    
		// Resets the per-scene state, because Start runs again after each reload of the scene
		// while the static fields keep their values.
		didShowHousAd = true;
		Time.timeScale = 1;
		gameStarted = false;
		// The FirstTimeTutorial key advances 0 → 1 in DoGameOver, 1 → 2 below, and 2 → 3 here;
		// this check comes before the ==1 check, so one Start moves the value forward by only one
		// step.
		if (PlayerPrefs.GetInt ("FirstTimeTutorial") == 2) {
			inHome = false;
			PlayerPrefs.SetInt ("FirstTimeTutorial", 3);
		}

		if (PlayerPrefs.GetInt ("key_hs") > 0)
			ScoreManager.isHighScore = false;

		// A revival reload (set by OnPlayerReviveEvent) skips the home reset and starts play after
		// 0.01 s, keeping the score because PlayButtonPressed sees takeRevival.
		if(!takeRevival)
			DoReset();
		else
		{
			Instance.DoPlay();
			Invoke ("PlayButtonPressed", 0.01f);
		}

		if (PlayerPurchaseManager.Instance)
			PlayerPurchaseManager.Instance.CheckToShowPlayer ();	
		
		// Lowers the score by one before raising scoreIncreased, which requires at least one
		// subscriber.
		ScoreManager.score--;
		ScoreIncreaseEvent ();

		// Right after the first tutorial ends, moves to step 2 and starts a real game at once,
		// taking the backFromTutorial path in PlayButtonPressed that hides the panels without
		// animation.
		if (PlayerPrefs.GetInt ("FirstTimeTutorial") == 1) {
			PlayerPrefs.SetInt ("FirstTimeTutorial", 2);
			GlobalData.isInTutorial = false;
			GlobalData.backFromTutorial = true;
			PlayButtonPressed ();
		}

		StartCoroutine (ShowHouseAd ());
		Invoke("PlayBirdFlyAnim", 4f);
    }
	/// <summary>
	/// Reschedules itself every 6 or 7 seconds (integer Random.Range excludes 8); the first call
	/// comes 4 seconds after Start.
	/// </summary>
	void PlayBirdFlyAnim ()
	{
		Invoke("PlayBirdFlyAnim", UnityEngine.Random.Range(6, 8));
	}

	/// <summary>
	/// Waits to the end of the first frame, so the other objects' Start methods have run before the
	/// tree, the event filter and the ruby label are touched.
	/// </summary>
	IEnumerator ShowHouseAd ()
	{
		yield return new WaitForEndOfFrame ();
		treeAnim.EnableTree ();
		eventFilter.SetActive(false);
		// wasInGameplay is set by DoGameOver, and gameStarted is false here unless a revival
		// already started play.
		if (wasInGameplay && !gameStarted) RateApp.CheckForReviewApp (); // back home after a game

		if( ScoreManager.Instance.UIRubyScore != null)
			ScoreManager.Instance.UIRubyScore.text = IStore.GetBalance ("vc").ToString ();
	}
    
    public void PlayButtonPressed()
    {
        if(playPressed != null)
            playPressed();
		// Score carries over only for a revival; a normal start sets it to zero after playPressed
		// subscribers have run.
		if (!isPeriodicRevival && !takeRevival)
			ScoreManager.score = 0;
		
		isPeriodicRevival = false;

		if (!GlobalData.isInTutorial)
			Stat.Instance.CountSeconds();

		// Tutorial runs show the tutorial object and hide the score and ruby labels; otherwise the
		// score label is shown and the ruby balance is read from the store.
		if (GlobalData.isInTutorial) {
			tutorial.SetActive (true);
			ScoreManager.Instance.UIGamePlayScore.gameObject.SetActive (false);
			ScoreManager.Instance.UIRubyScore.gameObject.SetActive (false);
			ScoreManager.Instance.UIRubyScore.transform.parent.gameObject.SetActive(false);
		} else {
				ScoreManager.Instance.UIGamePlayScore.gameObject.SetActive (true);
				ScoreManager.Instance.UIRubyScore.text = IStore.GetBalance("vc").ToString();
		}

		GameObject leftPanel = HomeItems.Instance.listLeft;
		GameObject rightPanel = HomeItems.Instance.listRight;
		GameObject settingsBar = HomeItems.Instance.settingsBar;
		GameObject characterBar = HomeItems.Instance.characterPanel;
		GameObject incentivePanel = HomeItems.Instance.incentivePanel;
		GameObject play  = HomeItems.Instance.play;
		GameObject title = HomeItems.Instance.title;
		GameObject goalBar = HomeItems.Instance.goalBar;
				
		settingsBar.SetActive (false);
		// Revival, return from the tutorial and play after a purchase hide the home panels at once
		// and clear their one-shot flags; a normal press plays the button sound and tweens the
		// panels off-screen instead.
		if (takeRevival || GlobalData.backFromTutorial || GlobalData.playFromPurchase) {
			GlobalData.backFromTutorial = false;
			GlobalData.playFromPurchase = false;
			takeRevival = false;
			leftPanel.SetActive (false);
			rightPanel.SetActive (false);
			characterBar.SetActive (false);
			incentivePanel.SetActive (false);
			play.SetActive (false);
			ScoreHandler.Instance.highScore.gameObject.SetActive (false);
			ScoreHandler.Instance.score.gameObject.SetActive (false);
			treeAnim.gameObject.SetActive (false);
			title.SetActive (false);
		} else {
			SoundManager.Instance.PlaySound (SoundManager.Instance.playButtonSound);
			currCharacter	= PlayerPrefs.GetInt ("CURRENT_CHARACTER");
			LeanTween.moveLocalY (rightPanel, -750, 0.5f);
			LeanTween.moveLocalX (characterBar, -700, .3f);
			LeanTween.moveLocalX (incentivePanel, 700, .3f);
			LeanTween.moveLocalX (play, 0, .2f);
			LeanTween.scale (play, new Vector3 (0, 0, 0), .2f);
			LeanTween.scaleY (goalBar, 0, .1f);
			ScoreHandler.Instance.highScore.transform.GetChild(1).gameObject.SetActive (false);
			LeanTween.moveLocalX (ScoreHandler.Instance.highScore.gameObject, -700, .25f);
			LeanTween.moveLocalX (ScoreHandler.Instance.score.gameObject, 700, .25f);
			treeAnim.MoveTree ();
			LeanTween.scale (title, new Vector3 (0, 0, 0), .1f);
		}
		ScoreManager.Instance.UIGamePlayScore.text = ScoreManager.score.ToString();
                
		// The gameplay objects come on in a coroutine so the home tweens can run first.
		StartCoroutine (InGamePlay ());
    }

	IEnumerator InGamePlay ()
	{		
		SoundManager.Instance.PlaySound (SoundManager.Instance.hammerStart);
		// Scaled time, so the wait stops while Time.timeScale is 0.
		yield return new WaitForSeconds (.25f);
		homeItems.SetActive (false);
		circleObject.gameObject.SetActive( true );
		GlobalData.isInGamePlay = true;
		Player.instance.character.gameObject.SetActive(true);
	}

    /// <summary>
    /// Builds a point at x = pos with the origin's local y and z, then rotates it about the
    /// origin's local position by a fixed -0.33161256 radians (about -19 degrees).
    /// </summary>
    public static Vector3 GetRotatedPos(GameObject origin, float pos, float angle)
    {
        return RotateWithAngle(origin.transform.localPosition, new Vector3( pos, origin.transform.localPosition.y, origin.transform.localPosition.z), -0.33161256f);
    }
    /// <summary>
    /// Rotates p about o in the XY plane by angle radians, counter-clockwise for positive values; z
    /// of the result stays 0. Example: o = (0,0), p = (1,0), angle = π/2 gives (0,1).
    /// </summary>
    public static Vector3 RotateWithAngle(Vector3 o, Vector3 p, float angle)
    {
        Vector3 final = Vector3.zero;
        final.x = Mathf.Cos(angle) * (p.x - o.x) - Mathf.Sin(angle) * (p.y - o.y) + o.x;
        final.y = Mathf.Sin(angle) * (p.x - o.x) + Mathf.Cos(angle) * (p.y - o.y) + o.y;
        return final;
    }
    void MakePause()
    {
        Instance.DoPause();
    }
	/// <summary>
	/// The handlers are added and removed together, so a Manager that a scene reload destroys no
	/// longer receives the static gameOver or store events.
	/// </summary>
	void OnEnable() {

		gameOver += OnGameOver;
		StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
	}

	void OnDisable() {
		gameOver -= OnGameOver;
		StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
	}

	/// <summary>
	/// Needs deadSprite to have at least three children and the character to have at least three
	/// skin colours. Each fragment gets colour i, a scale between 1.8 and 2, a random spot near the
	/// player and a tilt of up to 180°. The fragments then fall with staggered delays.
	/// </summary>
	public void PlayerDied(Transform playerPos)
	{
		Camera.main.GetComponent<CameraShake>().ShakeCamera(0.1f * 2, 0.1f, 0.001f);
		SoundManager.Instance.PlaySound (SoundManager.Instance.charFail);
		deadSprite.SetActive(true);
		deadSprite.transform.GetChild (0).GetComponent<SpriteRenderer>().color = Player.instance.character.skinColors [0];
		deadSprite.transform.GetChild (1).GetComponent<SpriteRenderer>().color = Player.instance.character.skinColors [1];
		deadSprite.transform.GetChild (2).GetComponent<SpriteRenderer>().color = Player.instance.character.skinColors [2];
		float rand = UnityEngine.Random.Range(0f, 0.2f);
		LeanTween.scale (deadSprite.transform.GetChild (0).gameObject, new Vector3( 2 - rand, 2 - rand, 1), .2f);
		rand = UnityEngine.Random.Range(0f, 0.2f);
		LeanTween.scale (deadSprite.transform.GetChild (1).gameObject, new Vector3( 2 - rand, 2 - rand, 1), .2f);
		rand = UnityEngine.Random.Range(0f, 0.2f);
		LeanTween.scale (deadSprite.transform.GetChild (2).gameObject, new Vector3( 2 - rand, 2 - rand, 1), .2f).setOnComplete(
			(object done) => {
				
			}
		);
		deadSprite.transform.GetChild (0).localPosition = new Vector3 (UnityEngine.Random.Range (-.75f, -.25f), UnityEngine.Random.Range(0f, .25f), 0);
		deadSprite.transform.GetChild (1).localPosition = new Vector3 (UnityEngine.Random.Range ( -.25f, .25f), UnityEngine.Random.Range(0f, .25f), 0);
		deadSprite.transform.GetChild (2).localPosition = new Vector3 (UnityEngine.Random.Range (.25f, .75f), UnityEngine.Random.Range(.25f, .5f), 0);
		deadSprite.transform.GetChild (0).localEulerAngles = new Vector3 (0, 0, UnityEngine.Random.Range (0, 180));
		deadSprite.transform.GetChild (1).localEulerAngles = new Vector3 (0, 0, UnityEngine.Random.Range (0, 180));
		deadSprite.transform.GetChild (2).localEulerAngles = new Vector3 (0, 0, UnityEngine.Random.Range (0, 180));
		deadSprite.transform.position = playerPos.position;


		LeanTween.moveLocalY (deadSprite.transform.GetChild (0).gameObject, -1, 3.6f).setDelay(.5f);
		LeanTween.moveLocalY (deadSprite.transform.GetChild (1).gameObject, -1, 5f).setDelay(.9f);
		LeanTween.moveLocalY (deadSprite.transform.GetChild (2).gameObject, -1, 6f).setDelay(1.1f);

		StartCoroutine (CallGameover ());
	}
	/// <summary>
	/// The two-second wait lets the death animation play before the game-over flow reloads the
	/// scene.
	/// </summary>
	IEnumerator CallGameover()
	{
		yield return new WaitForSeconds (2f);
		GameOverEvent ();
	}

	/// <summary>
	/// Keeps the ruby label in step with any store balance change, and drops the video revival
	/// choice once no video ad can be loaded.
	/// </summary>
	void OnCurrencyBalanceChanged(VirtualCurrency vc, int balance, int amountAdded) {
		if (ScoreManager.Instance.UIRubyScore != null) {
			ScoreManager.Instance.UIRubyScore.text = IStore.GetBalance ("vc").ToString ();
		}

		// hide 'watch ad for revival' if no video ad available
		if (revivalButton.activeSelf && revivalVideo.activeSelf) {
			if (AdService.IsVideoAvailable () == false) revivalVideo.SetActive (false);
		}

	}
		
	public void DoIncentiveBonus()
	{
		PurchaseAnim.Instance.GiveCurrency( 25 );
		BonusCurrency.Instance.ShowCelebration ();
	}

	/// <summary>
	/// DoPlay clears the game-over and pause flags before PlayButtonPressed starts the transition.
	/// </summary>
	public void PlayIsPressed()
	{
		Instance.DoPlay();
		Instance.PlayButtonPressed();
	}

    /// <summary>
    /// These helpers call the event directly, so each one needs at least one subscriber or it
    /// throws a NullReferenceException; GameOverEvent alone checks for null.
    /// </summary>
    public static void ScoreIncreaseEvent()
    {
      scoreIncreased();
    }
    public static void BallCollidedWithLevelEvent(string partName = "")
    {
        ballCollidedwithLevel(partName);
    }
    public static void BallSpeedUpdateEvent(float value)
    {
        ballSpeedUpdate(value);
    }
    public static void SliderEnabledEvent()
    {
        sliderEnabled();
    }
    public static void GameOverEvent()
    {
        if (gameOver != null)
			gameOver();
    }
    public static void DiamondCollidedEvent()
    {
        diamondCollided();
    }
    public static void RubyScoreIncreaseEvent()
    {
        rubyScoreIncreased();
    }
	public static void OnPlayerDeadEvent()
	{
		onPlayerDead ();
	}
	/// <summary>
	/// Sets both flags before reloading; Start then reads takeRevival to resume play, and
	/// DoGameOver reads IS_IN_REVIVAL so it skips the revival offer and the interstitial for the
	/// revived run.
	/// </summary>
	public static void OnPlayerReviveEvent()
	{
		IS_IN_REVIVAL = true;
		takeRevival = true;
		
		Navigation.Instance.LoadLevel("Gameplay");
	}

	void OnGameOver()
	{
		DoGameOver ();
	}

	public void DoExitPressed()
	{
		GlobalData.isInTutorial = false;
		Navigation.Instance.LoadLevel("Gameplay");
	}

    /// <summary>
    /// The isInPause check makes repeated calls open only one popup. Setting timeScale to 0 stops
    /// scaled tweens and WaitForSeconds until DoResume sets it back to 1.
    /// </summary>
    public void DoPause()
    {
        if (!GlobalData.isInPause)
        {
            GlobalData.isInPause = true;
            GlobalData.isInGamePlay = true;
            Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.paused)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.resume_game)), TYPE.PAUSE);
            Time.timeScale = 0;
            
        }
    }

	public void OnRetry()
	{
		Navigation.Instance.LoadLevel (lastPlayedLevel);
	}
	/// <summary>
	/// The tutorial branch marks the tutorial as seen on the first try only and reloads the scene.
	/// The other branch is guarded by GlobalData.isGameOver, so a second gameOver in the same round
	/// does not save stats twice; DoReset and DoPlay clear that flag.
	/// </summary>
	public void DoGameOver()
	{		
		if (GlobalData.isInTutorial) {
			GlobalData.isInTutorial = false;
			GlobalData.tutoButtonPressed = false;
			if ( PlayerPrefs.GetInt ("FirstTimeTutorial") == 0)
				PlayerPrefs.SetInt ("FirstTimeTutorial", 1);
			Navigation.Instance.LoadLevel("Gameplay");
		} else {
			if (!GlobalData.isGameOver) {
				
				GlobalData.isInGamePlay = false;
				bool wasForTutorial = GlobalData.isInTutorial;

				if (GlobalData.backFromTutorial)
					GlobalData.isInTutorial = true;
				else
					GlobalData.isInTutorial = false;
				
				wasInGameplay = true;
				ScoreManager.Instance.SaveHighScore ();
				if (!GlobalData.isInTutorial)
					Stat.SetGamePlayCounts ();
				GlobalData.GamePassed++;
				ScoreManager.SaveLastScore ();
				Stat.SetScore ();
				Stat.SetRuby ();
				if (Stat.Instance != null)
					Stat.Instance.StopCountingSeconds ();
				
				GlobalData.isGameOver = true;
				// Outside a revival run, a periodic revival is offered on the next home screen
				// when a video is ready and ads are not removed, and an interstitial may show.
				if (!wasForTutorial) {					
					if (!IS_IN_REVIVAL) {
						fbScoreShare = false;
						if (!GlobalData.IsAdRemoved () && AdService.IsVideoAvailable ())
							isPeriodicRevival = true;

						if (!GlobalData.IsAdRemoved () && AdService.IsToOfferInterstitalAd ()) {
							AdService.ShowInterstitialAd ();
						}
					}

					Navigation.Instance.LoadLevel ("Gameplay");
				}
			}
		}
	}

    public void DoResume()
    {
        GlobalData.isInPause = false;
        Time.timeScale = 1;

    }

	/// <summary>
	/// Runs when the home screen is set up after a reload. A pending revival offer plays a video ad
	/// and clears all revival flags. Otherwise a periodic revival shows the revival button with its
	/// video choice, but only when ".removead" is not bought and a video is ready; if not, the
	/// button is hidden again.
	/// </summary>
	public void DoReset()
	{		
		GlobalData.isGameOver = false;
		if (showInterstitial) {
			showInterstitial = false;
			AdService.ShowInterstitialAd ();
		}
		if ( showPeriodicRevival) {
			showPeriodicRevival = false;
		}

		if (isToShowRevivalOffer) {
			AdService.ShowVideoAd (isVideoFinished => {
			});
			IS_IN_REVIVAL = false;
			isToShowRevivalOffer = false;
			isPeriodicRevival = false;
		}
		else if(isPeriodicRevival)
		{
			revivalButton.SetActive (true);
			if (!IStore.IsPurchased(".removead") && AdService.IsVideoAvailable ()) {
				revivalVideo.SetActive (true);				
			} else {
				revivalButton.SetActive (false);				
			}
		}
	}

	public void DoPlay()
	{		
		GlobalData.isGameOver = false;
		gameStarted = true;
		GlobalData.isInPause = false;
	}

}
