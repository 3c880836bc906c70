/*
 * Builds colours from channel values on a 0–255 scale: RGB(255, 128, 0) gives (1, 0.502, 0) with
 * alpha 1, and Alpha replaces the alpha with a 0–255 value.
 */
using UnityEngine;
using UnityEngine.UI;
	public class Colors : MonoBehaviour {

		public static Color RGB(float r, float g, float b, float a) {
			return new Color(r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f);
		}
		
		public static Color RGB(float r, float g, float b) {
			return new Color(r / 255.0f, g / 255.0f, b / 255.0f);
		}
		
		public static Color Alpha(Color color, float a) {
			return new Color(color.r, color.g, color.b, a / 255.0f);
		}
	}
