/*
 * Connects the game to Play Games through Unity's Social API. Start activates the platform and
 * signs in silently when the saved flag says so. Score events from Manager unlock one achievement
 * per exact score milestone. Static helpers report scores, open the leaderboard and achievement
 * screens (signing in first when needed) and sign out. Share grabs the rendered screen and passes
 * it to the share API.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using System.Collections.Generic;

	public class SocialService : MonoBehaviour {

		public static SocialService Instance;


		private const string IS_LOGGED_IN = "CS_IS_LOGGED_IN";
		private const string LEADERBOARD_ID = "LEADERBOARD_ID_PLACEHOLDER";
		/// <summary>
		/// Maps an exact score to the achievement it unlocks; for example, reaching 25 unlocks the
		/// third entry.
		/// </summary>
		private Dictionary<int, string> ACHIEVEMENT_IDS_1 = new Dictionary<int, string>() {
			{5, "ACHIEVEMENT_ID_5_PLACEHOLDER"},
			{10, "ACHIEVEMENT_ID_10_PLACEHOLDER"},
			{25, "ACHIEVEMENT_ID_25_PLACEHOLDER"},
			{50, "ACHIEVEMENT_ID_50_PLACEHOLDER"},
			{100, "ACHIEVEMENT_ID_100_PLACEHOLDER"},
			{200, "ACHIEVEMENT_ID_200_PLACEHOLDER"},
			{500, "ACHIEVEMENT_ID_500_PLACEHOLDER"}};

		void Awake() {
			Init ();
		}

		void Start() {
			PlayGamesPlatform.DebugLogEnabled = false;
			// Activate makes Play Games the backend behind Social, so it has to run before
			// CheckLogin or any Social call below.
			PlayGamesPlatform.Activate ();
			CheckLogin ();
		}

		void Init() {
			if (Instance == null) {
				Instance = this;
			}
		}


		void OnEnable() {
			Manager.scoreIncreased += ScoreIncreased;
		}

		void OnDisable() {
			Manager.scoreIncreased -= ScoreIncreased;
		}

		void ScoreIncreased() {
			if (!GlobalData.isInTutorial) {
				//google
				if (ACHIEVEMENT_IDS_1.ContainsKey (ScoreManager.score)) {
					UnlockAchievement (ACHIEVEMENT_IDS_1 [ScoreManager.score]);
				}
			}
		}

		void OnHideUnity(bool isGameShown) {
      
		}

		#region facebook methods

		public static void ShareOnFacebook(Action<bool> success) {
			
		}

		public static void ShareScoreOnFB(Action<bool> success) {
			
		}

		public static void InviteOnFacebook(Action<bool> success) {
			
		}

		#endregion

		void CheckLogin() {
			if (IsAlreadyLoggedIn ()) {
				Login (success => {
				});
			}
		}

		#region Play Services

		public static void Login(Action<bool> success) {

			// A player who is already authenticated gets success at once, with no new request;
			// otherwise the result is saved to PlayerPrefs before the caller hears it.
			if (!Social.localUser.authenticated) {
				
				Social.localUser.Authenticate ((bool done) => {
					if (done) {
						SetLoginStatus(true);
						success(true);
					} else {
						SetLoginStatus(false);
						success(false);
					}
				});
			} else {
				success(true);
			}
		}

		public static void UnlockAchievement(string id) {
			if (Social.localUser.authenticated) {
				Social.ReportProgress (id, 100, success => {
				});
			}
		}


		public static void SetScore(int score) {
			if (Social.localUser.authenticated && score > 0) {
				Social.ReportScore (score, LEADERBOARD_ID, success => {
					if (success) {

					}
				});
			}
		}

		public static void ShowLeaderBoard() {
			if (Social.localUser.authenticated) {
				Social.ShowLeaderboardUI ();
			} else {
				// Signs in on demand and opens the screen only on success; a failure shows a
				// localized network error popup instead.
				Login (success => {
					if (success) {		
						Social.ShowLeaderboardUI ();
					} else {
						Notification.Notify.OpenPopUp (Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_connection_to_the_network)), Notification.TYPE.ERROR);
					}
				});
			}
		}

		public static void ShowAchievement() {
			if (Social.localUser.authenticated) {
				Social.ShowAchievementsUI ();
			} else {
				Login (success => {
					if (success) {		
						Social.ShowAchievementsUI ();
					} else {
						Notification.Notify.OpenPopUp (Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_connection_to_the_network)), Notification.TYPE.ERROR);
					}
				});
			}
		}

		public static void LogOut() {
			// Saving the signed-out flag stops CheckLogin from signing in automatically on the
			// next launch.
			SetLoginStatus (false);
			PlayGamesPlatform.Instance.SignOut();
		}

		static bool IsAlreadyLoggedIn() {
			// The flag is inverted: 0 means signed in and 1 signed out. An absent key reads as 0,
			// so a fresh install counts as signed in.
			return PlayerPrefs.GetInt (IS_LOGGED_IN) == 0 ? true : false;
		}

		static void SetLoginStatus(bool loggedIn) {
			PlayerPrefs.SetInt (IS_LOGGED_IN, loggedIn ? 0 : 1);
		}

		static bool IsAchievementAlreadyUnlocked(string id) {
			return PlayerPrefs.GetInt (id) == 1 ? true : false;
		}

		#endregion

		public void Share(string title, string message) {
			StartCoroutine (Sharing(title, message));
		}

		IEnumerator Sharing(string title, string message) {
			// Pixels read before the frame has finished rendering would give an incomplete image,
			// so the capture waits for the end of the frame.
			yield return new WaitForEndOfFrame();

			var width = Screen.width;
			var height = Screen.height;
			var tex = new Texture2D(width, height, TextureFormat.RGB24, false);

			tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
			tex.Apply();
			Services.API.ShareAPI.ShareImage (title, message, tex);
			Destroy (tex);
		}
	}
