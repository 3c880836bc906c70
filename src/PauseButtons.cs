/*
 * Handles the pause menu buttons. Start shows the sound and music toggles from the PlayerPrefs
 * keys "isSound" and "isMusic", treating a missing key as on and storing 1 for it. The toggle
 * handlers take the new state from SoundManager and switch which button of each pair is visible.
 * ExitPressed leaves the run and reloads the "Gameplay" scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseButtons : MonoBehaviour {
    public GameObject soundOnButton;

    public GameObject soundOffButton;

    public GameObject musicOnButton;
    
    public GameObject musicOffButton;

	// Use this for initialization
	void Start ()
	{
		bool snd = true;
		bool music = true;
		if (PlayerPrefs.HasKey ("isSound"))
			snd = PlayerPrefs.GetInt ("isSound") != 0;
		else
			PlayerPrefs.SetInt ("isSound", 1);


		if (PlayerPrefs.HasKey ("isMusic"))
			music = PlayerPrefs.GetInt ("isMusic") != 0;
		else
			PlayerPrefs.SetInt ("isMusic", 1);
		
		soundOnButton.gameObject.SetActive(snd);
		soundOffButton.gameObject.SetActive(!snd);

		musicOnButton.gameObject.SetActive(music);
		musicOffButton.gameObject.SetActive(!music);
	}

	/// <summary>
	/// Puts the time scale back to 1 (pause set it to 0) and clears the revival, tutorial, pause
	/// and started flags, so the reloaded scene opens on the home screen. The background music is
	/// turned down by 0.02 twenty-five times, 0.5 in all, while the scene loads.
	/// </summary>
	public void ExitPressed()
	{		
		Time.timeScale = 1;
		Manager.IS_IN_REVIVAL = false;
		GlobalData.isInTutorial = false;
		GlobalData.isInPause = false;
		Manager.gameStarted = false;
		LeanTween.delayedCall (.01f, () => {
			SoundManager.Instance.bgSound1.volume	-= .02f;;
		}).setRepeat(25);
		Navigation.Instance.LoadLevel("Gameplay");

	}
    public void DoResume()
    {
        Manager.Instance.DoResume();
    }

	public void SoundOn()
	{
	}

	public void SoundOff()
	{
	}

	/// <summary>
	/// Plays the click only when sound has just been turned on, since it would not be heard
	/// otherwise.
	/// </summary>
	public void ToggleAudio()
	{		
		bool isSnd = SoundManager.Instance.ToggleSound (false);
		
		soundOnButton.gameObject.SetActive(isSnd);
		soundOffButton.gameObject.SetActive(!isSnd);

		if (isSnd)
			PlaySound ();
	}
	public void ToggleMusic()
	{
		bool isMus = SoundManager.Instance.ToggleMusic (false);

		musicOnButton.gameObject.SetActive(isMus);
		musicOffButton.gameObject.SetActive(!isMus);
		PlaySound ();
	}

	public void PlaySound()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.buttonSound);
	}
}
