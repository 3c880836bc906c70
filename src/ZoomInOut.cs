/*
 * Shows items appearing and disappearing with LeanTween. SetDisable hides the object and plays a
 * pop-and-shrink on a clone of it. MakeSmall shrinks the object in place and then moves it. Spawn
 * re-enables the object at a position and grows it to 0.5.
 */
using UnityEngine;

public class ZoomInOut : MonoBehaviour {
    void Start() {
    }

    private void OnEnable() {

    }

    public void SetEnable() {
    }

    public void SetDisable() {
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = false;

        // The clone copies the state set just above, so its renderer is switched back on
        // explicitly, while its collider and its own ZoomInOut stay off.
        GameObject copy = Instantiate(gameObject);
        copy.transform.position = gameObject.transform.position;
        copy.GetComponent<ZoomInOut>().enabled = false;
        copy.GetComponent<BoxCollider2D>().enabled = false;
        copy.GetComponent<SpriteRenderer>().enabled = true;

        copy.SetActive(true);
        // The original is parked at (-1000, -1000) while the clone plays a pop to 1 followed by a
        // 0.3 s shrink to 0.01, after which the clone is destroyed.
        transform.position = new Vector3(-1000, -1000, 1);
        LeanTween.scale(copy, new Vector3(1, 1, 1), .1f).setEase(LeanTweenType.easeInOutSine);
        LeanTween.scale(copy, new Vector3(.01f, .01f, 1), .3f).setDelay(.15f).setOnComplete((object done) => Destroy(copy));

    }
    public void MakeSmall(Vector3 pos) {
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = false;

        // The object moves to pos only when the 0.1 s shrink completes.
        LeanTween.scale(gameObject, new Vector3(.01f, .01f, 1), .1f).setEase(LeanTweenType.easeInOutSine).setOnComplete((object success) => {
            transform.localPosition = pos;
        });
    }
    public void Spawn(Vector3 pos) {
        GetComponent<BoxCollider2D>().enabled = true;
        GetComponent<SpriteRenderer>().enabled = true;

        transform.localPosition = pos;
        // The scale is zeroed before the grow, which is delayed by 0.1 s, so the object doesn't
        // flash at its old size.
        transform.localScale = new Vector3(0, 0, 0);
        LeanTween.scale(gameObject, new Vector3(.5f, .5f, 1), .1f).setDelay(.1f);
    }
}
