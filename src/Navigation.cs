/*
 * Drives scene changes behind a full-screen panel whose alpha Update moves in the current fade
 * direction, and handles the Escape key. A load fades the panel in, waits fadeSpeed seconds, then
 * loads the scene, and the sceneLoaded hook fades it out again once that frame ends. Escape and
 * Back choose between closing overlays, pausing, asking to quit and returning to Gameplay,
 * depending on flags in GlobalData and Manager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Navigation : MonoBehaviour {
	public static Navigation Instance;
    
   public Image loadingPanel;
   public float fadeSpeed = 0.8f;

   /// <summary>
   /// Blocks repeated string-based loads while one is pending; the enum overload neither checks nor
   /// sets it.
   /// </summary>
   bool isPressed = false;
   float lastTime = 0f;
   /// <summary>
   /// Starts fully opaque and fading out, so a scene opens covered.
   /// </summary>
   float alpha = 1f;
   int fadeDir = -1;

   public enum LEVEL {
      GAMEPLAY,
      PURCHASE,
      STAT,
      LANGUAGE,
      MORE
   }

   void Awake() {
      if(Instance == null) {
         Init();
      }
   }

   void OnEnable () {
      SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDisable () {
      SceneManager.sceneLoaded -= OnSceneLoaded;
    }

   void Init() {
      Instance = this;
   }

   public void LoadLevel(string levelName) {
      // Stat counting stops even while a load is pending, because this check runs before the
      // isPressed guard.
      if(levelName == "Gameplay" && Stat.Instance) {
        Stat.Instance.StopCountingSeconds();
      }
      
      if(isPressed) {
         return;
      }

      isPressed = true;
      GlobalData.isInGamePlay = false;

      StartCoroutine(Load(levelName));
   }

   public void LoadLevel(LEVEL levelNo) {
      StartCoroutine(Load((int) levelNo));
   }

   public void RestartScene() {
      UnityEngine.SceneManagement.SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
   }

   void Update() {
      // Example: with fadeSpeed 0.8 and a 0.016 s frame, alpha moves by 0.02, so a full fade takes
      // about 0.8 s; the clamp holds it between 0 and 1.
      alpha += fadeDir * Time.deltaTime / fadeSpeed;
      alpha = Mathf.Clamp01(alpha);
      
      if(alpha == 0) {
      	loadingPanel.gameObject.SetActive(false);
      } else {
      	loadingPanel.gameObject.SetActive(true);
      }
      
      loadingPanel.color = new Color(loadingPanel.color.r, loadingPanel.color.g, loadingPanel.color.b, alpha);
      
      // Overlays are closed first, in this order, each returning early; otherwise Escape closes a
      // notification, pauses active gameplay, toggles the list button, or goes back.
      if(Input.GetKeyUp(KeyCode.Escape)) {
	     if (CrossPromotion.IsShowingInterstitialAd()) {
		    CrossPromotion.CloseInterstitialAd();
		    return;
		 } else if (CrossPromotion.IsShowingMoreGames()) {
		    CrossPromotion.CloseMoreGames();
		    return;
		 } else if(NewUpdate.Instance && NewUpdate.isNotificationPopUpOpen) {
		    NewUpdate.Instance.HideNotification();
		    return;
		 } else if(IncentiveWheel.Instance && IncentiveWheel.Instance.UIResultPanel.gameObject.activeInHierarchy) {
		   IncentiveWheel.Instance.Okay();	
		   return;
		 }

         if(Notification.Notify.canvas.activeSelf) {
            Notification.Notify.ClosePopUp();
         } else if(GlobalData.isInGamePlay && !GlobalData.isInTutorial) {
            Manager.Instance.DoPause();
         } else {
	        if (ListButton.Instance && ListButton.Instance.val && (SceneManager.GetActiveScene().name == "Gameplay" && !GlobalData.isInTutorial))
	        ListButton.Instance.ValueChange();
		    else
		    Back();
         }
      }
   }
   
   public void Back() {
      // Outside the tutorial and gameplay, Escape asks to quit; coming back from gameplay reloads
      // Gameplay; otherwise the tutorial ends, its PlayerPrefs key is set to 3, and Gameplay
      // reloads.
      if(SceneManager.GetActiveScene().name == "Gameplay") {
         if(!GlobalData.isInTutorial && !Manager.wasInGameplay && !GlobalData.isInGamePlay) {
            Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.exit)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.quit_game)), Notification.TYPE.EXIT);
         } else if(!GlobalData.isInTutorial && Manager.wasInGameplay) {
            Instance.LoadLevel("Gameplay");
         } else {
            GlobalData.isInTutorial = false;
            GlobalData.isInGamePlay = false;
            Manager.gameStarted = false;
            PlayerPrefs.SetInt("FirstTimeTutorial", 3);
            Instance.LoadLevel("Gameplay");
         }
      } else {
         Instance.LoadLevel("Gameplay");
      }
   }
   
   void OnApplicationPause() {
      if(GlobalData.isInGamePlay && !GlobalData.isInTutorial) {
         Manager.Instance.DoPause();
      }
   }

   public IEnumerator FadeIn() {
      yield return new WaitForSeconds(BeginFade(1));
   }

   public IEnumerator FadeOut() {
      yield return new WaitForSeconds(BeginFade(-1));
   }

   /// <summary>
   /// Shows the panel for delay seconds, then fades it back out.
   /// </summary>
   public IEnumerator FadeInOut(float delay = 0.8f) {
      var temp = fadeSpeed;
      fadeDir = 1;
      yield return new WaitForSeconds(delay);
      fadeDir = -1;
      yield return new WaitForSeconds(delay);
      fadeSpeed = temp;
   }

   public void FadeIO(float delay = 0.8f) {
      StartCoroutine(FadeInOut(delay));
   }

   private IEnumerator Load(string levelName) {
      BeginFade(1);
      yield return new WaitForSeconds(fadeSpeed);
      SceneManager.LoadScene(levelName);
      // Cleared after LoadScene returns, so another string-based load can start.
      isPressed = false;
   }
   
   private IEnumerator Load(int levelNo) {
      BeginFade(1);
      yield return new WaitForSeconds(fadeSpeed);
      SceneManager.LoadScene(levelNo);
   }
   
   public float BeginFade(int direction) {
      // Returns fadeSpeed, the seconds a full fade takes, so callers can wait that long.
      fadeDir = direction;
      return (fadeSpeed);
   }

   private IEnumerator StartFading() {
      // Defers the fade-out until the frame in which the scene loaded has ended.
      yield return new WaitForEndOfFrame();
      BeginFade(-1);
   }

   private void OnSceneLoaded (Scene scene, LoadSceneMode mode) {
      StartCoroutine(StartFading());
   }
}
