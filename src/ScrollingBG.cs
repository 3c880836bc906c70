using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
public class ScrollingBG : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
