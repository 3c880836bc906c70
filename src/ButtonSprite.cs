/*
 * Turns a sprite into a button. Every frame it raycasts from the mouse's world point along
 * transform.forward for up to 100 units. Pressing over boxCollider marks it hovered, and releasing
 * over it invokes onClick. The colour eases toward hoverColor or normalColor.
 */
using UnityEngine;
using UnityEngine.Events;

public class ButtonSprite : MonoBehaviour 
{
	public SpriteRenderer targetGraphic;
	public BoxCollider boxCollider;
	public Color normalColor;
	public Color hoverColor;
	public UnityEvent onClick;

	Camera cam;
	bool isHovered;

	public float fadeDuration = 0.1f;

	void Start () 
	{
        cam = Camera.main;
	}

	void Update () 
	{
        RaycastHit hit;
        Physics.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), transform.forward, out hit, 100f);

        if (Input.GetMouseButtonDown (0) && hit.collider != null && hit.collider == boxCollider)
        {
            isHovered = true;
        }

        // onClick fires on any release over the collider, whether or not the press began there.
        if (Input.GetMouseButtonUp (0) && hit.collider != null && hit.collider == boxCollider)
        {
			isHovered = false;
			onClick.Invoke ();
		}

        if (isHovered) 
        {
            // Moving off the collider ends the hovered state.
            if(hit.collider != boxCollider)
            {
                isHovered = false;
            }

            // Each frame covers deltaTime/fadeDuration of the remaining gap, about 0.17 at 60 fps
            // with 0.1s, so the change eases out.
            targetGraphic.color = Color.Lerp (targetGraphic.color, hoverColor, Time.deltaTime / fadeDuration);
        } 
        else 
        {
            targetGraphic.color = Color.Lerp (targetGraphic.color, normalColor, Time.deltaTime / fadeDuration);
        }
    }
}
