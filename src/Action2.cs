/*
 * Static helpers for moving, fading, recolouring, scaling, rotating and shaking objects; the
 * coroutines have to be run with StartCoroutine from some MonoBehaviour. Each loop moves a
 * normalized t from 0 toward 1 by the frame time divided by the duration and interpolates once per
 * frame. At 60 fps, a duration of 0.5 seconds takes about 30 frames.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
	public class Action2 : MonoBehaviour {

		/// <summary>
		/// Quadratic ease-in-out from b to b + c over d: the first half speeds up and the second
		/// slows down. For example, t = d/4 gives b + c/8 and t = d/2 gives b + c/2.
		/// </summary>
		public static float EaseInOut(float t, float b , float c, float d) {
			t /= d/2;
			if (t < 1) return c/2*t*t + b;
			t--;
			return -c/2 * (t*(t-2) - 1) + b;
		}

		public static IEnumerator MoveWithFixedTime(GameObject gameObject, Vector3 position, float duration) {
			Vector3 startPosition = gameObject.transform.localPosition;
			float t = 0.0f;

			while( t < 1.0f) {
				// Steps by the fixed timestep on each rendered frame, so the real time taken
				// follows the frame rate: with a 0.02 step and a duration of 1, it takes 50 frames
				// whatever their length.
				t += Time.fixedDeltaTime / duration;

				// Lerp clamps t to 1, so the last step lands exactly on the target even when t
				// overshoots.
				gameObject.transform.localPosition = Vector3.Lerp(startPosition, position, t);
				yield return null;
			}
		}

		public static IEnumerator Move(GameObject gameObject, Vector3 position, float duration) {
			Vector3 startPosition = gameObject.transform.localPosition;

			float t = 0.0f;

			while( t < 1.0f) {
				t += Time.deltaTime / duration;

				gameObject.transform.localPosition = Vector3.Lerp(startPosition, position, t);
				yield return null;
			}
		}

        public static IEnumerator FadeTo(UnityEngine.GameObject obj, float aValue, float aTime)
        {
		float alpha = obj.GetComponent<SpriteRenderer>().color.a;
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime) {
			// Sets RGB to white and changes only alpha, so any tint on the sprite is lost.
			Color newColor = new Color (1, 1, 1, Mathf.Lerp(alpha, aValue, t));
			obj.GetComponent<SpriteRenderer>().color = newColor;
            yield return null;
        }
        }

		public static IEnumerator FadeTo(Image image, float aValue, float aTime) {
			float alpha = image.color.a;
			for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime) {
				Color newColor = new Color (1, 1, 1, Mathf.Lerp(alpha, aValue, t));
				image.color = newColor;
				yield return null;
			}
		}

		public static IEnumerator FadeToWithColor(Image image, float aValue, float aTime) {
			float alpha = image.color.a;
			for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime) {
				// Keeps the image's current RGB and changes only alpha, unlike FadeTo, which
				// resets the colour to white.
				Color newColor = new Color (image.color.r, image.color.g, image.color.b, Mathf.Lerp(alpha, aValue, t));
				image.color = newColor;
				yield return null;
			}
		}


		public static IEnumerator FadeTo(Text text, float aValue, float aTime) {
			float alpha = text.color.a;
			for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime) {
				Color newColor = new Color (1, 1, 1, Mathf.Lerp(alpha, aValue, t));
				text.color = newColor;
				yield return null;
			}
		}

		
		public static IEnumerator FadeTo(TextMesh text, float aValue, float aTime) {
			float alpha = text.color.a;
			for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime) {
				Color newColor = new Color (text.color.r, text.color.g, text.color.b, Mathf.Lerp(alpha, aValue, t));
				text.color = newColor;
				yield return null;
			}
		}
		
	public static IEnumerator ChangeColorTo(GameObject obj, float r, float g, float b, float duration) {
		float _r = obj.GetComponent<SpriteRenderer>().color.r;
		float _g = obj.GetComponent<SpriteRenderer>().color.g;
		float _b = obj.GetComponent<SpriteRenderer>().color.b;
		float alpha = obj.GetComponent<SpriteRenderer>().color.a;
	        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration) {
	            // Target channels are on a 0–255 scale, so r = 255 ends at 1.0; alpha always moves
	            // toward fully opaque.
	            Color newColor = new Color(Mathf.Lerp(_r, r/255f, t), Mathf.Lerp(_g, g/255f, t), Mathf.Lerp(_b, b/255f, t ), Mathf.Lerp(alpha, 1, t));
	            obj.GetComponent<SpriteRenderer>().color = newColor;
	            yield return null;
	        }
     }


	public static IEnumerator FadeTo(UnityEngine.ParticleSystem obj, float aValue, float aTime)
	{
		float alpha = obj.startColor.a;
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime) {
			// startColor applies to particles emitted from now on; particles already alive keep
			// their colour.
			obj.startColor = new Color (1, 1, 1, Mathf.Lerp(alpha, aValue, t));
			yield return null;
		}
	}

	public static IEnumerator ZoomTo(GameObject obj, Vector3 scale, float duration) {
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration) {
			// Interpolates from the current scale rather than a fixed start, so each frame covers
			// a fraction t of the remaining gap and the change slows as the gap closes.
			obj.transform.localScale = Vector3.Lerp(obj.transform.localScale,scale,t);
			yield return null;
		}
	}


	public static IEnumerator MoveTo(GameObject obj, Vector3 target, float duration) {
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration) {
			obj.transform.localPosition = Vector3.Lerp(obj.transform.localPosition,target,t);
			yield return null;
		}
	}

	public static void RotateAgainstObject(GameObject obj, GameObject target) {

		// Looks along the line between the two positions and keeps only the z and w components,
		// which turns the object's up axis toward the target. Call it every frame, since each call
		// slerps only deltaTime × 8 of the way, about 0.13 at 60 fps.
		var rotation = Quaternion.LookRotation(obj.transform.position - target.transform.position, Vector3.forward);
		rotation.x = 0;
		rotation.y = 0;

		obj.transform.rotation = Quaternion.Slerp(obj.transform.rotation, rotation, Time.deltaTime * 8);
	}

        public static IEnumerator DoShake(GameObject obj,float shakeAmount, float duration)
    {
        Vector3 startPosition = obj.transform.localPosition;
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration) {
                // Offsets scale with deltaTime and add up from frame to frame as a random walk;
                // the start position is restored when the time runs out.
                obj.transform.localPosition = obj.transform.localPosition + UnityEngine.Random.insideUnitSphere * shakeAmount * Time.deltaTime;
            yield return null;
        }
        obj.transform.localPosition = startPosition;
    }
    
        public static IEnumerator DoShakeX(GameObject obj, float shakeAmount, float duration)
    {
        Vector3 startPosition = obj.transform.localPosition;
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / duration) {
			Vector2 shake = obj.transform.localPosition + UnityEngine.Random.insideUnitSphere * shakeAmount;
                
                // Shakes only x around the current position; assigning a Vector2 sets z to 0 until
                // the original position is restored at the end.
                obj.transform.localPosition = new Vector2(shake.x, obj.transform.localPosition.y);
                
            yield return null;
        }
        obj.transform.localPosition = startPosition;
    }
}
