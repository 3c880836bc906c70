/*
 * Static coroutine helpers that move, fade, scale, recolour, rotate or shake objects. Each step
 * advances t by Time.deltaTime/duration and waits one frame, so they follow scaled time and slow
 * down or stop when Time.timeScale does. The overloads that take a MonoBehaviour start the
 * coroutine on it, so its lifetime bounds the effect.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public static class Actions 
{
	public static IEnumerator MoveTo (GameObject gameObject, Vector3 position, float duration)
	{
		Vector3 startPosition = gameObject.transform.localPosition;
		float t = 0;
		// t can pass 1 on the last frame. Vector3.Lerp clamps it, so the object lands on position.
		// For duration 0.5 at 60 fps this takes about 30 frames.
		while (t < 1f) 
		{
			t += Time.deltaTime / duration;
			gameObject.transform.localPosition = Vector3.Lerp (startPosition, position, t);
			yield return null;
		}
	}

	public static void FadeTo(MonoBehaviour monoBehaviour, SpriteRenderer spriteRenderer, float alphaValue, float duration) 
	{
		monoBehaviour.StartCoroutine (FadeTo (spriteRenderer, alphaValue, duration));
	}

	public static void FadeTo(MonoBehaviour monoBehaviour, ParticleSystem particleSystem, float alphaValue, float duration) 
	{
		monoBehaviour.StartCoroutine (FadeTo (particleSystem, alphaValue, duration));
	}

	public static void FadeTo(MonoBehaviour monoBehaviour, Text text, float alphaValue, float duration) 
	{
		monoBehaviour.StartCoroutine (FadeTo (text, alphaValue, duration));
	}

	public static void FadeTo(MonoBehaviour monoBehaviour, Image image, float alphaValue, float duration) 
	{
		monoBehaviour.StartCoroutine (FadeTo (image, alphaValue, duration));
	}

	static IEnumerator FadeTo(SpriteRenderer spriteRenderer, float aValue, float aTime)
	{
		float alpha = spriteRenderer.color.a;
		// Alpha moves from the renderer's starting alpha toward aValue, while RGB is forced to
		// white each frame.
		for (float t = 0f; t < 1f; t += Time.deltaTime / aTime) 
		{
			Color newColor = new Color(1, 1, 1, Mathf.Lerp(alpha, aValue, t));
			spriteRenderer.color = newColor;
			yield return null;
		}
	}

	static IEnumerator FadeTo(ParticleSystem obj, float aValue, float aTime)
	{
		float alpha = obj.startColor.a;
		// This changes only startColor, so it affects particles emitted afterwards. RGB is forced
		// to white.
		for (float t = 0f; t < 1f; t += Time.deltaTime / aTime) 
		{
			Color newColor = new Color(1, 1, 1, Mathf.Lerp(alpha, aValue, t));
			obj.startColor = newColor;
			yield return null;
		}
	}

	static IEnumerator FadeTo(Text text, float aValue, float duration)
	{
		float alpha = text.color.a;
		// The current RGB is reread each frame, so only the alpha is animated.
		for (float t = 0f; t < 1f; t += Time.deltaTime / duration) 
		{
			text.color = new Color(text.color.r, text.color.g, text.color.b, Mathf.Lerp(alpha, aValue, t));
			yield return null;
		}
	}

	public static IEnumerator FadeTo(Image image, float aValue, float duration)
	{
		float alpha = image.color.a;
		// This loop runs while t <= 1, unlike the other fades, and the method is public so a
		// caller can yield it directly.
		for (float t = 0f; t <= 1f; t += Time.deltaTime / duration) 
		{
			image.color = new Color(image.color.r, image.color.g, image.color.b, Mathf.Lerp(alpha, aValue, t));
			yield return null;
		}
	}

	public static void ZoomTo(MonoBehaviour monoBehaviour, GameObject g, Vector3 scale, float duration)
	{
		monoBehaviour.StartCoroutine (ZoomTo (g, scale, duration));
	}

	public static IEnumerator ZoomTo(GameObject gameObject, Vector3 scale, float duration)
	{
		// Scale is interpolated from the scale at the start.
		Vector3 startScale = gameObject.transform.localScale;
		float t = 0f;
		while(t < 1f) { // we cannot use Time.fixedDeltaTime since FixedUpdate isn't used
			t += Time.deltaTime / duration;
			gameObject.transform.localScale  = Vector3.Lerp(startScale, scale, t);
			yield return null;
		}
	}

	public static IEnumerator ChangeColor(Image g, Color targetColor, float duration)
	{
		float t = 0f;
		while (t < 1f) 
		{
			t+= Time.deltaTime / duration;
			// This lerps from the current colour, not the starting one, so most of the change
			// happens early. Because t is raised before the lerp, the last frame has t >= 1 and
			// sets targetColor exactly.
			g.color = Color.Lerp(g.color, targetColor, t);
			yield return null;
		}
	}

	public static IEnumerator ChangeColor(GameObject obj, Color targetColor, float aTime)
	{
		for (float t = 0f; t < 1f; t += Time.deltaTime / aTime) 
		{
			// The first frame uses t = 0 and leaves the colour unchanged, and the SpriteRenderer
			// is fetched twice every frame.
			obj.GetComponent<SpriteRenderer>().color = Color.Lerp(obj.GetComponent<SpriteRenderer>().color, targetColor, t);
			yield return null;
		}
	}

	public static IEnumerator RotateTo(GameObject obj, Vector3 target, float duration)
	{
		Quaternion startRotation = obj.transform.rotation;
		// The Euler angles are converted once. Quaternion.Slerp clamps t, so the last frame
		// reaches the target exactly.
		Quaternion targetRotation = Quaternion.Euler (target);
		float t = 0f;
		while(t < 1f) { 
			t += Time.deltaTime / duration;
			obj.transform.rotation = Quaternion.Slerp(startRotation,targetRotation, t);
			yield return null;
		}
	}

	/// <summary>
	/// This behaves the same as the Vector3 overload, but takes the target rotation directly.
	/// </summary>
	public static IEnumerator RotateTo(GameObject obj, Quaternion target, float duration)
	{
		Quaternion startRotation = obj.transform.rotation;
		Quaternion targetRotation = target;
		float t = 0f;
		while(t < 1f) { 
			t += Time.deltaTime / duration;
			obj.transform.rotation = Quaternion.Slerp(startRotation,targetRotation, t);
			yield return null;
		}
	}

	public static IEnumerator RotateBy(GameObject obj, Vector3 target, float duration)
	{
		Quaternion startRotation = obj.transform.rotation;
		Quaternion targetRotation = Quaternion.Euler (startRotation.eulerAngles + target);
		float t = 0f;
		while(t < 1f) { 
			t += Time.deltaTime / duration;
			obj.transform.rotation = Quaternion.Slerp(startRotation,targetRotation, t);
			yield return null;
		}
	}

	/// <summary>
	/// This never finishes, so it runs until stopped or until its runner is destroyed. speed is in
	/// degrees per second.
	/// </summary>
	public static IEnumerator RotateAlways(GameObject g, Vector3 rotateDirection, float speed)
	{
		for (;;)
		{
			g.transform.Rotate (rotateDirection, speed * Time.deltaTime);
			yield return true;
		}
	}

	public static IEnumerator DoShake(GameObject g, float duration, float magnitude, float shakingSpeed) 
	{
		float elapsed = 0.0f;

		Vector3 originalCamPos = g.transform.localPosition;
		// A random start gives each call its own path through the noise.
		var randomStart = UnityEngine.Random.Range(-1000.0f, 1000.0f);

		while (elapsed < duration) 
		{
			elapsed += Time.deltaTime;          

			float percentComplete = elapsed / duration;         
			// The damper stays at 1 for the first half, then falls linearly to 0. At 75% complete,
			// 2 * 0.75 - 1 = 0.5, so the damper is 0.5.
			float damper = 1.0f - Mathf.Clamp(2.0f * percentComplete - 1.0f, 0.0f, 1.0f);

			// map noise to [-1, 1]
			float alpha = randomStart + shakingSpeed * percentComplete;
			float x = Util.Noise.GetNoise(alpha, 0.0, 0.0) * 2.0f - 1.0f;
			float y = Util.Noise.GetNoise(0.0, alpha, 0.0) * 2.0f - 1.0f;

			x *= magnitude * damper;
			y *= magnitude * damper;

			// The x and y offsets are set around the local origin, not the original x and y. Only
			// z is kept.
			g.transform.localPosition = new Vector3(x, y, originalCamPos.z);

			yield return null;
		}

		g.transform.localPosition = originalCamPos;

		yield return null;
	}
}
