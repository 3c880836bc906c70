/*
 * Skins the background from the current store selection, then slides it down a little every frame
 * and jumps it back by one tiled span so it loops.
 */
using UnityEngine;
using UnityEngine.UI;

public class BGScroll : MonoBehaviour {
	public static BGScroll Instance;
	public float offset = 3;
	RectTransform rect;
	int imageHeight;

	// Use this for initialization
	void Start () {
		rect = GetComponent<RectTransform>();
		if (StoreSprites.Instance) {
			if (transform.parent.GetComponent<Canvas>().worldCamera != null)
			transform.parent.GetComponent<Canvas>().worldCamera.backgroundColor = StoreSprites.Instance.GetBGColor();
			GetComponent<Image>().sprite = StoreSprites.Instance.bgSprites[StoreSprites.bgIndex];
			imageHeight = GetComponent<Image>().sprite.texture.height;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (GlobalData.isInPause)
			return;
		// The step is a fixed amount per frame, not scaled by time, and it stops while the game is
		// paused.
		Vector2 offsetMin= rect.offsetMin;
		offsetMin.y-=offset;
		rect.offsetMin=offsetMin; 
		// The span is imageHeight*4*100/pixelsPerUnit: 512 px at 100 ppu gives 2048, so with
		// offset 3 it wraps once below -2051 by adding 2048.
		if(rect.offsetMin.y< -imageHeight*4*100/GetComponent<Image>().sprite.pixelsPerUnit - offset)
		{
			offsetMin.y = rect.offsetMin.y + imageHeight*4*100/GetComponent<Image>().sprite.pixelsPerUnit;
			rect.offsetMin = offsetMin;
		}
	}
}
