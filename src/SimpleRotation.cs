/*
 * Spins its object around the z axis, speed degrees a second, for as long as it is enabled.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour
{
	public float speed = -180f;

	void Update()
	{
		transform.Rotate(0, 0, speed * Time.deltaTime);
	}
}
