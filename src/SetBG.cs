/*
 * Shows the background that matches the current character: that character's bgIndex picks a sprite
 * from StoreSprites for the attached Image, looked up once the first frame's Start calls have run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

	public class SetBG : MonoBehaviour {

		public static SetBG Instance;

		void Awake() {
			Instance = this;
		}

		void Start() {
			StartCoroutine (Init());
		}

	IEnumerator Init() {
			yield return new WaitForEndOfFrame();

			SetSprite ();
		}

		public void SetSprite() {
			var current = PlayerPrefs.GetInt ("CURRENT_CHAR");
			var bg = StoreSprites.Instance.charPrefs[current].GetComponent<WholeCharacter> ().bgIndex;
			GetComponent<Image> ().sprite = StoreSprites.Instance.bgSprites [bg];
		}
	}
