/*
 * Sets the canvas 1 unit from its camera and places the wheel 6 units deep with zero rotation; the
 * wheel object is destroyed when this page is disabled.
 */
using UnityEngine;

public class IncentiveWheelPage : MonoBehaviour {
	public Transform incentiveWheelTransform;
	public Canvas canvas;
	void Start () {
		canvas.planeDistance = 1f;

		incentiveWheelTransform.localPosition = new Vector3 ( 0f,0f,6f );
		incentiveWheelTransform.localRotation = Quaternion.Euler ( Vector3.zero );
	}

	void OnDisable ()
	{
		if ( incentiveWheelTransform != null )
		{
			Destroy ( incentiveWheelTransform.gameObject );
		}
	}
}
