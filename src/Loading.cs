/*
 * Loads the scene named by levelName asynchronously while spinning this object ten degrees per
 * frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour 
{
	public string levelName = string.Empty;

	void Start() {
		SceneManager.LoadSceneAsync(levelName);
	}

	void Update() {
		transform.Rotate(Vector3.forward * 10);
	}
}
