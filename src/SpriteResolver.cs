/*
 * Loads the right-resolution version of a named sprite from Resources into any SpriteRenderer or
 * Image on the same GameObject. Each SpriteResolution pairs a scale with a suffix that is added to
 * both the sheet path and the sprite name. Awake uses scale 2 in the editor or on non-mobile
 * platforms and scaleFactor on mobile, falling back to the first listed entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

	[Serializable]
	public class SpriteResolution {
		public string suffix;
		public float scale = 1f;
	}

	[ExecuteInEditMode]
	public class SpriteResolver : MonoBehaviour {

		/// <summary>
		/// The scale chosen on mobile; it must equal one of the listed scales exactly, or the
		/// fallback is used.
		/// </summary>
		public static float scaleFactor = 2f;

		public string spriteName;
		public string assetPath;
		public List<SpriteResolution> resolutions;

		// Cached References
		private SpriteRenderer spriteRenderer;
		private Image imageRenderer;

		public void Preinitialize() {
			if( resolutions == null )
			{
				resolutions = new List<SpriteResolution> ();
			}
		}

		void Awake() {

			spriteRenderer = GetComponent<SpriteRenderer> ();
			imageRenderer = GetComponent<Image> ();

			if (resolutions != null && resolutions.Count > 0) {
				Load (GetResolution ());
			}
		}

		void Load(SpriteResolution resolution) {

			var sprite = GetSprite (resolution);

			// A missing sprite is logged but still assigned, so the renderers end up empty rather
			// than keeping an older sprite.
			if (sprite == null) {
				Debug.LogError( string.Format( "The sprite {0} doesn't exist", spriteName ) );
			}

			if (spriteRenderer != null) {
				spriteRenderer.sprite = sprite;
			}
			if (imageRenderer != null) {
				imageRenderer.sprite = sprite;
			}
		}

		SpriteResolution GetResolution() {
			if (Application.isEditor || !Application.isMobilePlatform ) {
				return GetResolution (2, true);
			} else {
				return GetResolution (scaleFactor, true);
			}
		}

		public SpriteResolution GetResolution(float scale, bool fallback = true) {
			for( int i = 0; i < resolutions.Count; i++ ) {
				// Exact float comparison: 2 matches 2.0, but a computed 1.9999 would not.
				if (resolutions [i].scale == scale) {
					return resolutions [i];
				}
			}

			if (fallback && resolutions.Count > 0) {
				Debug.LogError(string.Format( "The sprite {0} doesn't exist at scale {1}, falling back to scale {2}", spriteName, scale, resolutions [0].scale ));
				return resolutions[0];
			}

			return null;
		}

		Sprite GetSprite(SpriteResolution resolution) {

			if (resolution == null) {
				return null;
			}

			// For example, assetPath "UI/Buttons" with suffix "@2x" loads the sheet
			// "UI/Buttons@2x" and looks for spriteName plus "@2x" inside it.
			var spriteSheetPath = assetPath + resolution.suffix;

			var sprites = Resources.LoadAll<Sprite>( spriteSheetPath );

			if (sprites == null || sprites.Length < 1) {
				Debug.LogError("No sprite assets can be found at the path "+spriteSheetPath + ". Please be sure to reprocess sprites");
				return null;
			}

			Sprite returnSprite = null;

			for (int i = 0; i < sprites.Length; i++) {
				var testSpriteName = spriteName + resolution.suffix;
				if (testSpriteName == sprites [i].name) {
					returnSprite = sprites [i];
					break;
				}
			}

			return returnSprite;
		}


		public void ForceHD() {
			// No fallback here: without a scale-2 entry, Load gets null, logs an error and clears
			// the sprite.
			Load( GetResolution( 2.0f, false ) );
		}

		public void ForceSD() {
			Load( GetResolution( 1.0f, false ) );
		}
	}
