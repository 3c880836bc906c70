/*
 * Holds a colour list set in the inspector, read by other components.
 */
using UnityEngine;
using UnityEngine.UI; 

public class BGColorInfo : MonoBehaviour {
	public Color[] colors;
}
