/*
 * Jitters a transform around its resting local position for a set time, shrinking the jitter each
 * frame, and then snaps it back. ShakeCamera starts a shake and Update plays it out, skipping
 * frames while the game is paused.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{

    public Transform camTransform;

    // How long the object should shake for.
    private float shakeDuration = 0f;

    // Amplitude of the shake. A larger value shakes the camera harder.
    [SerializeField] float shakeAmount = 0.7f;
    [SerializeField] float decreaseFactor = 1.0f;


    Vector3 originalPos;

    /// <summary>
    /// Set by ShakeCamera and cleared after the single restore to originalPos, so the position is
    /// reset once per shake, not every frame.
    /// </summary>
    bool canShake = false;

    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnEnable()
    {
        originalPos = camTransform.localPosition;
    }

    void Update()
    {
        if (GlobalData.isInPause)
        {
            // While paused nothing advances, so the camera keeps its last offset until play
            // resumes.
            return;
        }
        if (shakeDuration > 0)
        {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            shakeDuration -= Time.deltaTime;
            // The decay applies per frame, not per second: an amount of 0.5 with a decay of 0.1
            // reaches zero after five frames at any frame rate, and stays there.
            shakeAmount = Mathf.Max(0f, shakeAmount - decreaseFactor);
        }
        else if (canShake)
        {
            canShake = false;
            shakeDuration = 0f;
            camTransform.localPosition = originalPos;

        }
    }

    public void ShakeCamera(float amount, float duration, float decay)
    {
        canShake = true;
        originalPos = camTransform.localPosition;
        shakeDuration = duration;
        shakeAmount = amount;
        decreaseFactor = decay;
    }

}
