/*
 * Gives an object one of three idle animations chosen in Start, using the scale captured in Start
 * as the base. playAnim takes priority over rotateAnim, and if neither is set the object gets an
 * endless ping-pong scale.
 */
using UnityEngine;

public class ZoomAnim : MonoBehaviour {
    private Vector3 initScale;
    public float delay = .15f;
    private int animCount = 2;
    private int rotateAnimCount = 2;
    public int rotateDirection = 1;

    public int ratio = 10;
    public float incr = 1;

    public bool playAnim = false;
    public bool rotateAnim = false;
    void Start() {
        initScale = transform.localScale;
        if (playAnim) {
            Invoke("PlayAnim", Random.Range(20, 40) * .1f);
        } else if (rotateAnim) {
            Invoke("RotateAnim", .2f);
        } else {
            // Adds ratio/100 to x and y and leaves z alone. For example, ratio 10 grows the object
            // by 0.1 over each half-cycle of delay seconds.
            LeanTween.scale(gameObject, new Vector3(initScale.x + ratio / 100.0f, initScale.y + ratio / 100.0f, initScale.z), delay).setLoopPingPong();
        }
    }
    void RotateAnim() {
        // Rotation is relative, so two tilts of -20 followed by a flip give two +20 tilts back to
        // the start. With delay 0.15 the tilts happen at 0 and 0.24 s, the reset at 0.48 s, and
        // the next pair begins at 1.68 s.
        if (rotateAnimCount > 0) {
            LeanTween.rotateAroundLocal(gameObject, Vector3.forward, -20 * rotateDirection, delay);
            rotateAnimCount--;
            Invoke("RotateAnim", delay * 1.6f);
        } else {
            rotateAnimCount = 2;
            rotateDirection *= -1;
            Invoke("RotateAnim", delay * 8);
        }
    }
    public void PlayAnim() {
        // Pulses twice, up to +0.16*incr and then settling at +0.08*incr, delay*2 apart. It then
        // returns to initScale over delay/2 and rests for delay*8. The first run starts after
        // 2.0–3.9 s, because the integer range 20–39 is multiplied by 0.1.
        if (animCount > 0) {
            LeanTween.scale(gameObject, new Vector3(initScale.x + .16f * incr, initScale.y + .16f * incr, initScale.z), delay);
            LeanTween.scale(gameObject, new Vector3(initScale.x + .08f * incr, initScale.y + .08f * incr, initScale.z), delay).setDelay(delay);
            animCount--;
            Invoke("PlayAnim", delay * 2);
        } else {
            LeanTween.scale(gameObject, new Vector3(initScale.x, initScale.y, initScale.z), delay * .5f);

            animCount = 2;
            Invoke("PlayAnim", delay * 8);
        }
    }

    private void OnEnable() {

    }

    private void OnDisable() {
    }
}
