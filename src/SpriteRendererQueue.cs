/*
 * Sets the SpriteRenderer material's render queue to renderQueue at start and again every frame.
 */
using UnityEngine;

public class SpriteRendererQueue : MonoBehaviour 
{
	public int renderQueue;

	void Start () 
	{
		GetComponent<SpriteRenderer> ().material.renderQueue = renderQueue;
	}

	void Update () {
		GetComponent<SpriteRenderer> ().material.renderQueue = renderQueue;
	}
}
