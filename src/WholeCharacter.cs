/*
 * Builds a cartoon character from the assigned sprites in Start and animates it with LeanTween: an
 * endless squash, random blinks, eyes that track a target, and jump gestures. Because of
 * ExecuteInEditMode, Start also runs in the editor. Start schedules EyeBlip after 0.1 s and
 * SquashAnim after a random 0.3–1.4 s. EyeBlip then reschedules itself forever, while InJump,
 * JumpFinish and MakeEyeFollow are public hooks called from outside.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WholeCharacter : MonoBehaviour {

    public Sprite bodySprite, eye, eyeBall, eyeBrow, hand, mouthSprite, topSprite;

    public Transform leftEyebrow, rightEyebrow, leftEyeball, rightEyeball, mouth, leftHand, rightHand;
    public GameObject lefteyeTear, rightEyeTear;

    public GameObject leg;
    public Transform body;
    public GameObject top;

    public GameObject playerSprite;

    public Color[] skinColors = { Color.white };
    public int bgIndex = 0;
    // Use this for initialization
    void Start() {
        Invoke("EyeBlip", .1f);
        Invoke("SquashAnim", Random.Range(.3f, 1.4f));

        playerSprite.GetComponent<SpriteRenderer>().sprite = bodySprite;
        leftEyebrow.GetComponent<SpriteRenderer>().sprite = eyeBrow;
        rightEyebrow.GetComponent<SpriteRenderer>().sprite = eyeBrow;
        leftEyeball.GetComponent<SpriteRenderer>().sprite = eye;
        rightEyeball.GetComponent<SpriteRenderer>().sprite = eye;
        // The pupil sprite sits on a grandchild of each eye. The child in between is the pivot
        // that MakeEyeFollow rotates, and it starts at 90 degrees.
        leftEyeball.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = eyeBall;
        rightEyeball.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = eyeBall;
        mouth.GetComponent<SpriteRenderer>().sprite = mouthSprite;
        leftHand.GetComponent<SpriteRenderer>().sprite = hand;
        rightHand.GetComponent<SpriteRenderer>().sprite = hand;

        top.GetComponent<SpriteRenderer>().sprite = topSprite;

        leftEyeball.GetChild(0).localEulerAngles = new Vector3(0, 0, 90);
        rightEyeball.GetChild(0).localEulerAngles = new Vector3(0, 0, 90);
    }
    void SquashAnim() {
        // Both axes ping-pong to 1.1 forever. The random delay on X keeps the two axes out of
        // phase. This runs only once, from Start.
        LeanTween.scaleY(playerSprite.gameObject, 1.1f, .8f).setLoopPingPong();
        LeanTween.scaleX(playerSprite.gameObject, 1.1f, .8f).setDelay(Random.Range(.3f, .8f)).setLoopPingPong();
    }
    void EyeBlip() {
        float extraDelay = 0;
        // Random.Range(0, 10) returns an int from 0 to 9, so this is a 20% chance, and only
        // outside gameplay. The long blink squeezes the eyes to 0.03, restarts the tears by
        // switching them off and on, and flaps the mouth between 1.8 and 1.3 before settling at 1
        // at 1.2 s.
        if (Random.Range(0, 10) < 2 && GlobalData.isInGamePlay == false) {
            LeanTween.scaleY(leftEyeball.gameObject, .03f, .1f);
            LeanTween.scaleY(rightEyeball.gameObject, .03f, .1f);

            // Setting extraDelay to 1 delays reopening the eyes to 1.06 s and the next blink by an
            // extra second. A plain blink squints to 0.1 and reopens at 0.06 s.
            extraDelay = 1;
            lefteyeTear.SetActive(false);
            lefteyeTear.SetActive(true);
            rightEyeTear.SetActive(false);
            rightEyeTear.SetActive(true);

            LeanTween.scaleY(mouth.gameObject, 1.8f, .1f);
            LeanTween.scaleY(mouth.gameObject, 1.3f, .1f).setDelay(.15f);
            LeanTween.scaleY(mouth.gameObject, 1.8f, .1f).setDelay(.25f);
            LeanTween.scaleY(mouth.gameObject, 1.3f, .1f).setDelay(.5f);
            LeanTween.scaleY(mouth.gameObject, 1.8f, .1f).setDelay(.6f);
            LeanTween.scaleY(mouth.gameObject, 1, .1f).setDelay(1.2f);
        } else {
            LeanTween.scaleY(leftEyeball.gameObject, .1f, .06f);
            LeanTween.scaleY(rightEyeball.gameObject, .1f, .06f);
        }
        LeanTween.scaleY(rightEyeball.gameObject, 1, .06f).setDelay(.06f + extraDelay);
        LeanTween.scaleY(leftEyeball.gameObject, 1, .06f).setDelay(.06f + extraDelay);

        Invoke("EyeBlip", Random.Range(1.2f, 2.8f) + extraDelay);
    }
    /// <summary>
    /// Returns the counterclockwise angle from v1 to v2 in [0, 360), using the sign of the cross
    /// product's z value. For example, p1 (1,0) and p2 (0,-1) give an angle of 90 and a z of -1, so
    /// the result is 270. With p2 at (0,1) the result is 90. Mathf.Sign(0) is 1, so collinear
    /// vectors give 0 or 180.
    /// </summary>
    public static float Angle360(Vector2 p1, Vector2 p2, Vector2 o = new Vector2()) {
        var v1 = (o == new Vector2()) ? (p1).normalized : (p1 - o).normalized;
        var v2 = (p2 - o).normalized;
        var angle = Vector2.Angle(v1, v2);
        var sign = Mathf.Sign(Vector3.Cross(v1, v2).z);
        return (sign < 0) ? (360 - angle) % 360 : angle;
    }

    public void MakeEyeFollow(Transform target) {
        // The direction from the character to the target, counterclockwise from the right. The +90
        // offset matches the 90-degree rest angle set in Start, and both eyes get the same angle.
        leftEyeball.GetChild(0).localEulerAngles = new Vector3(0, 0, WholeCharacter.Angle360(Vector2.right, target.position - this.transform.position) + 90);
        rightEyeball.GetChild(0).localEulerAngles = new Vector3(0, 0, WholeCharacter.Angle360(Vector2.right, target.position - this.transform.position) + 90);
    }

    public void JumpFinish() {
        leg.GetComponent<Animator>().SetTrigger("leg-anim");

    }

    public void InJump() {
        // Each part swings out over 0.1 s and back after a 0.2 s delay: the hands turn ±60, the
        // brows turn ±30 and shift, and the mouth goes to 1.8 and then back to 1. Rotation is
        // relative, so each pair cancels out.
        LeanTween.rotateAroundLocal(leftHand.gameObject, Vector3.forward, -60, .1f);
        LeanTween.rotateAroundLocal(leftHand.gameObject, Vector3.forward, 60, .1f).setDelay(.2f);

        LeanTween.rotateAroundLocal(rightHand.gameObject, Vector3.forward, 60, .1f);
        LeanTween.rotateAroundLocal(rightHand.gameObject, Vector3.forward, -60, .1f).setDelay(.2f);

        LeanTween.rotateAroundLocal(leftEyebrow.gameObject, Vector3.forward, 30, .1f); LeanTween.rotateAroundLocal(leftEyebrow.gameObject, Vector3.forward, -30, .1f).setDelay(.2f);
        // The brows' return target is their local position at the moment of the call.
        LeanTween.moveLocal(leftEyebrow.gameObject, leftEyebrow.localPosition - new Vector3(.3f, -.1f, 0), .1f); LeanTween.moveLocal(leftEyebrow.gameObject, leftEyebrow.localPosition, .1f).setDelay(.2f);

        LeanTween.rotateAroundLocal(rightEyebrow.gameObject, Vector3.forward, -30, .1f); LeanTween.rotateAroundLocal(rightEyebrow.gameObject, Vector3.forward, 30, .1f).setDelay(.2f);
        LeanTween.moveLocal(rightEyebrow.gameObject, rightEyebrow.localPosition - new Vector3(-.3f, -.1f, 0), .1f); LeanTween.moveLocal(rightEyebrow.gameObject, rightEyebrow.localPosition, .1f).setDelay(.2f);

        LeanTween.scaleY(mouth.gameObject, 1.8f, .1f);
        LeanTween.scaleY(mouth.gameObject, 1f, .1f).setDelay(.2f);

    }

}
