/*
 * Plays the game's sound effects and switches between menu and gameplay music. The on/off flags
 * for sound and music are stored in PlayerPrefs as 1 or 0 and mirrored in the statics isSound and
 * isMusic. Start turns both on for a new install, then CheckSound syncs the statics and starts or
 * pauses the menu track. Most effect methods read the pref directly, while PlaySound also needs
 * the static flag. Music changes fade volumes with LeanTween over one second.
 */
using UnityEngine;
using System;

	public class SoundManager : MonoBehaviour {

		public static SoundManager Instance;

		public AudioSource buttonSound;

		public AudioSource scoreCollect;
		public AudioSource giveStar;
		public AudioSource wheelStopRotation;
		public AudioSource explodeSound;
		public AudioSource bgSound1;

		public AudioSource smash;
		public AudioSource notEnoughCurrency;
		public AudioSource bonusPoint;

		public AudioSource keyCollect;
		public AudioSource wheelRotation;
		public AudioSource wheelFinishRotation;
		public AudioSource charFail;
		public AudioSource charUnlock;

		public AudioSource playButtonSound;
		public AudioSource wheelRotationHook;
		public AudioSource slowdown;
		public AudioSource lifeCollect;
		public AudioSource heartbeat;
		public AudioSource highScore;

		/// <summary>
		/// The volume the menu track is set to and the volume the gameplay track fades toward.
		/// </summary>
		public float menuBGVol = 1;
		public float gameplayBGVol = 1;

		public AudioSource ammoCollect;
		public AudioSource bullet;
		public AudioSource whoosh;
		public AudioSource shield;
		public AudioSource[] jumpSounds;
		public AudioSource shieldBreak;
		public AudioSource hammerStart;
		public AudioSource gameplayStart;


		public Sprite soundOnSprite;
		public Sprite soundOffSprite;

		public static bool isSound;
		public static bool isMusic;

		/// <summary>
		/// Set by PlayGameplayMusic and cleared by PlayBGSound: the track that CheckSound keeps on.
		/// </summary>
		bool isGameplayMusic;

		public const string IS_SOUND = "isSound";
		const string IS_MUSIC = "isMusic";


		void Awake()
		{
			if (Instance == null) {
				Instance = this;
			}
		}

		void Start() {
			if (!PlayerPrefs.HasKey (IS_SOUND)) {
				PlayerPrefs.SetInt (IS_SOUND, 1);
			}

			if (!PlayerPrefs.HasKey (IS_MUSIC)) {
				PlayerPrefs.SetInt (IS_MUSIC, 1);
			}
			CheckSound();
		}

		public void PlayGameplayMusic() {
			isGameplayMusic = true;
			if (bgSound1) {
				// The menu track fades to silence but keeps playing, so PlayBGSound later raises
				// its volume without calling Play again.
				LeanTween.value (bgSound1.volume, 0, 1.0f).setOnUpdate ((float value) => {
					if(bgSound1) {
						bgSound1.volume = value;
					}
				}).setOnComplete ((object done) => {
				});
			}

			// Music, so gated by the music flag; a playing track is not restarted.
			if (isMusic && gameplayStart && !gameplayStart.isPlaying) {
				gameplayStart.Play ();
			}

			if (gameplayStart) {
				LeanTween.value (gameplayStart.volume, gameplayBGVol, 1.0f).setOnUpdate ((float value) => {
					if(gameplayStart) {
						gameplayStart.volume = value;
					}
				});
			}       
		}

		public void CheckSound() {
			if (PlayerPrefs.GetInt (IS_SOUND) == 1) {
				isSound = true;
			} else {
				isSound = false;
			}


			if (PlayerPrefs.GetInt (IS_MUSIC) == 1) {
				isMusic = true;
				// Toggling sound or music keeps the track that is on: the gameplay track in a game,
				// else the menu track.
				if (isGameplayMusic) {
					PlayGameplayMusic ();
				} else {
					PlayBGSound ();
				}
			} else {
				isMusic = false;
				if (bgSound1) {
					bgSound1.Pause ();
				}
				if (gameplayStart) {
					gameplayStart.Pause ();
				}
			}
		}

		public void PlayWhooshSound() {
			if (PlayerPrefs.GetInt (IS_SOUND) == 1) {
				// Starts after a three-second delay.
				whoosh.PlayDelayed (3);
			}
		}

		public void PlayJumpSounds() {
			int index = PlayerPrefs.GetInt ("CURRENT_CHAR");

			// Picks one sound per character index and wraps round: character 5 with 3 sounds plays
			// index 2. An empty array makes the modulo throw.
			index = index % jumpSounds.Length;

			PlaySound (jumpSounds [index]);
		}

		public void PlayBlastSound() {
			if (PlayerPrefs.GetInt (IS_SOUND) == 1) {
				wheelRotationHook.Play ();
			}
		}

		public void StopFallSound() {
			wheelRotationHook.Stop ();
		}

		public void PlayBGSound() {
			isGameplayMusic = false;
			if(bgSound1) {
				bgSound1.volume = menuBGVol;
			}

			if (gameplayStart) {
				// Fades the gameplay track out over one second and stops it once it is silent; the
				// menu volume was already restored above.
				LeanTween.value (gameplayStart.volume, 0, 1.0f).setOnUpdate ((float value) => {
					if(gameplayStart) {
						gameplayStart.volume = value;
					}
				}).setOnComplete ((object done) => {
					gameplayStart.Stop();
				});
			}

			// Starts the menu track only when it isn't already playing, so repeated calls don't
			// restart it.
			if (bgSound1 && !bgSound1.isPlaying) {
				bgSound1.Play ();
			}
		}


		/// <summary>
		/// Flips the effects flag, saves it, resyncs through CheckSound and passes the new state to
		/// the callback.
		/// </summary>
		public void ToggleSound(Action<bool> isSoundOn) {
			if (isSound) {
				isSound = false;
				PlayerPrefs.SetInt (IS_SOUND, 0);
				CheckSound ();
				isSoundOn (false);
			} else {
				isSound = true;
				PlayerPrefs.SetInt (IS_SOUND, 1);
				CheckSound ();
				isSoundOn (true);
			}
		}

		public void PlayButtonSound() {
			if (PlayerPrefs.GetInt (IS_SOUND) == 1) {
				buttonSound.Play ();
			}
		}

		public void PlayScoreSound() {
			if (PlayerPrefs.GetInt (IS_SOUND) == 1) {
				Instance.scoreCollect.Play ();
			}
		}

		public void PlayFillSound() {
			if (PlayerPrefs.GetInt (IS_SOUND) == 1) {
				Instance.keyCollect.Play ();
			}
		}

		public void PlaySmashSound() {
			if (PlayerPrefs.GetInt (IS_SOUND) == 1) {
				Instance.smash.Play ();
			}
		}

		public void PlayExplodeSound() {
			if (PlayerPrefs.GetInt (IS_SOUND) == 1) {
				Instance.explodeSound.Play ();
			}
		}

		public void PlayDoorCloseSound() {
			if (PlayerPrefs.GetInt (IS_SOUND) == 1) {
				Instance.wheelFinishRotation.Play ();
			}
		}

		public void PlayDoorOpenSound() {
			if (PlayerPrefs.GetInt (IS_SOUND) == 1) {
				Instance.wheelRotation.Play ();
			}
		}

		public void PlayShootSound() {
			if (PlayerPrefs.GetInt (IS_SOUND) == 1) {
				wheelStopRotation.Play ();
			}
		}

		/// <summary>
		/// Same flip as the callback overload, but returns the new state instead.
		/// </summary>
		public bool ToggleSound(bool isSoundOn) {
			if (isSound) {
				isSound = false;
				PlayerPrefs.SetInt (IS_SOUND, 0);
				CheckSound ();
				return isSound;
			} else {
				isSound = true;
				PlayerPrefs.SetInt (IS_SOUND, 1);
				CheckSound ();
				return isSound;
			}
		}

		/// <summary>
		/// Turning music off pauses the music through CheckSound; turning it on starts its track
		/// again, the menu's through PlayBGSound or the gameplay's through PlayGameplayMusic.
		/// </summary>
		public bool ToggleMusic(bool isMusicOn) {
			if (isMusic) {
				isMusic = false;
				PlayerPrefs.SetInt (IS_MUSIC, 0);
				CheckSound ();
				return isMusic;
			} else {
				isMusic = true;
				PlayerPrefs.SetInt (IS_MUSIC, 1);
				CheckSound ();
				return isMusic;
			}
		}

		public void PlaySound(AudioSource audio) {
			if (isSound && PlayerPrefs.GetInt (IS_SOUND) == 1) {
				// Unassigned or destroyed sources test false, so they are skipped silently.
				if (audio) {
					audio.Play ();
				}
			}
		}
	}
