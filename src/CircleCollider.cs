/*
 * Forwards 2D trigger enter and exit, with the other collider, to OnTriggerBegin and OnTriggerEnd
 * on this object and its parents.
 */
using UnityEngine;

public class CircleCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		SendMessageUpwards ("OnTriggerBegin", col);
	}
	
	void OnTriggerExit2D(Collider2D col)
	{
		SendMessageUpwards ("OnTriggerEnd", col);
	}
}
