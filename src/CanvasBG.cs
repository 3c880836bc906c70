/*
 * Keeps the latest instance in Instance and lets callers push the background canvas and its child
 * sprites above or below other content. It also starts looping idle tweens on each ground child.
 */
using UnityEngine;
using UnityEngine.UI; 

public class CanvasBG : MonoBehaviour {	
	public static CanvasBG Instance;
	public GameObject ground;
	public Image bg;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// SetTop and SetDown write the same order to the canvas and to every child SpriteRenderer,
	/// since those renderers carry their own sorting order.
	/// </summary>
	public void SetTop()
	{
		GetComponent<Canvas> ().sortingOrder = 100;
		SpriteRenderer[] renders = GetComponentsInChildren<SpriteRenderer> ();
		foreach (SpriteRenderer render in renders) {
			render.sortingOrder = 100;
		}
	}

	public void SetDown()
	{
		GetComponent<Canvas> ().sortingOrder = -100;
		SpriteRenderer[] renders = GetComponentsInChildren<SpriteRenderer> ();
		foreach (SpriteRenderer render in renders) {
			render.sortingOrder = -100;
		}
	}


	// Use this for initialization
	void Start () {
		for (int i = 0; i < ground.transform.childCount; i++) {
			float time = UnityEngine.Random.Range (1f, 1.2f);
			// Child 1 gets no scale pulse, only the rotation; random periods and delays keep the
			// pieces out of step.
			if(i!=1)
			{
				LeanTween.scaleY (ground.transform.GetChild(i).gameObject, 1.05f, time).setLoopPingPong();
				LeanTween.scaleX (ground.transform.GetChild(i).gameObject, 1.05f, time).setDelay(UnityEngine.Random.Range(0.3f, 0.8f)).setLoopPingPong();
			}

			int dir = UnityEngine.Random.Range(0, 10)>=5?-1:1;
			// Integer Random.Range excludes its max, so each piece swings -8 or -9 degrees over 3
			// to 4 seconds.
			LeanTween.rotateAroundLocal (ground.transform.GetChild(i).gameObject, Vector3.forward, -UnityEngine.Random.Range(8, 10), UnityEngine.Random.Range(3, 4f)).setLoopPingPong().setEaseInOutSine().setDelay(UnityEngine.Random.Range(0.3f, 0.8f));
		}
	}
}
