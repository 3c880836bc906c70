/*
 * Plays this object's AudioSource through SoundManager each time its SpriteRenderer comes into
 * view and fades it to silence over one second when it leaves view. The volume is reset to the
 * shared static level, or to zero when the isSound preference is not 1.
 */
using UnityEngine;

public class Audio3DEffect : MonoBehaviour
{
	public AudioSource asource;

	public static float volume = 0.3f;

	private bool seen;

	private SpriteRenderer sr;

	private void Start()
	{
		sr = GetComponent<SpriteRenderer>();
		if (PlayerPrefs.GetInt("isSound") == 1 && asource)
		{
			asource.volume = volume;
		}
		if (PlayerPrefs.GetInt("isSound") != 1 && asource)
		{
			asource.volume = 0f;
		}
	}

	private void OnEnable()
	{
		if (PlayerPrefs.GetInt("isSound") == 1 && asource)
		{
			asource.volume = volume;
		}
		if (PlayerPrefs.GetInt("isSound") != 1 && asource)
		{
			asource.volume = 0f;
		}
	}

	private void Update()
	{
		if (!seen && sr.isVisible)
		{
			seen = true;
			OnEnable(); // back in view: the volume again, not what the fade-out left
			SoundManager.Instance.PlaySound(asource);
		}
		if (seen && !sr.isVisible)
		{
			seen = false;
			if (asource)
			{
				LeanTween.value(asource.volume, 0f, 1f).setOnUpdate(delegate(float value)
				{
					// The seen check stops a fade that is still running from overriding the volume
					// once the sprite is visible again.
					if (asource && !seen)
					{
						asource.volume = value;
					}
				});
			}
		}
	}
}
