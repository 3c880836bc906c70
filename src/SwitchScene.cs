/*
 * Asks Navigation to load the "Gameplay" scene as soon as this object starts.
 */
using UnityEngine;

public class SwitchScene : MonoBehaviour 
{
	string sceneName = "Gameplay";

	void Start ()
	{
		Navigation.Instance.LoadLevel (sceneName);
	}
}
