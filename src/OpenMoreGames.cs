/*
 * While enabled, wires the button to play the button sound and open the more-games panel; Reset
 * fills the field in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenMoreGames : MonoBehaviour
{
	public Button button;

	private void Reset()
	{
		button = GetComponent<Button>();
	}

	private void OnEnable()
	{
		button.onClick.AddListener(ButtonAction);
	}

	private void OnDisable()
	{
		button.onClick.RemoveListener(ButtonAction);
	}

	private void ButtonAction()
	{
		SoundManager.Instance.PlaySound(SoundManager.Instance.buttonSound);
		CrossPromotion.ShowMoreGames();
	}
}
