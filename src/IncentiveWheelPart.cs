/*
 * One segment of the fortune wheel: the sprite that is flashed when the wheel stops on it, the
 * colour it goes back to after each flash, and the rubies it pays.
 */
using UnityEngine;

public class IncentiveWheelPart : MonoBehaviour
{
	public SpriteRenderer sprite;
	public Color color;
	public float value;
}
