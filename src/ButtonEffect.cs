/*
 * Shrinks myObject, or this object when myObject is unset, to 90% of its x and y while pressed. On
 * release it eases back to the remembered scale over 0.1s, timed by the inherited deltaTime. The
 * Button's own transition is turned off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonEffect : TimeScaleIndependentUpdate, IPointerDownHandler, IPointerUpHandler 
{
	Vector3 localScale;
	public GameObject myObject;

	void Start ()
	{
		if(GetComponent<Button>()) {
			GetComponent<Button> ().transition  = Selectable.Transition.None;
		}

		// OnEnable runs before Start. Without myObject, the scale was already captured there. With
		// myObject, it is captured here instead.
		if(!myObject) {
			myObject = gameObject;
		} else {
			localScale = myObject.transform.localScale;
		}
	}

	void OnEnable() 
	{
		if (!myObject) {
			localScale = this.transform.localScale;
		}
	}

	protected override void Update() 
	{
		base.Update ();
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		// For example, a scale of (1, 1, 1) shrinks to (0.9, 0.9, 1), with z unchanged.
		StartCoroutine (ZoomTo (myObject, new Vector3 (localScale.x * 0.9f, localScale.y * 0.9f, localScale.z), 0.1f));
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		StartCoroutine (ZoomTo (myObject, localScale, 0.1f));
	}

	IEnumerator ZoomTo(GameObject go, Vector3 scale, float duration)
	{
		Vector3 startScale = go.transform.localScale;
		float t = 0f;
		while(t < 1f) { // we cannot use Time.fixedDeltaTime since FixedUpdate isn't used
			// t is raised before the lerp, and Lerp clamps it, so the last frame lands exactly on
			// scale.
			t += deltaTime/duration;
			go.transform.localScale  = Vector3.Lerp(startScale, scale, t);
			yield return null;
		}
	}
}
