/*
 * Each static method adds a new instance of this component to the target's GameObject. It records
 * the start value read at call time, an end value, a duration and an optional callback. Update
 * advances progress by deltaTime / duration and applies the chosen change through Run. Once
 * progress passes 1, the component calls the callback with true and removes itself. Every call
 * adds its own component, so several tweens can run on one object.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TransformService : MonoBehaviour
{
    Transform t;
    RectTransform rt;
    Color startColor, targetColor;
    /// <summary>
    /// originalPosition is set only for SHAKE, whose end-of-tween Move returns to it.
    /// </summary>
    Vector3 startLocalScale, targetLocalScale, startPosition, targetPosition, originalPosition;
    private Quaternion startRotation, targetRotation;
    SpriteRenderer spriteRenderer;
    ParticleSystem _particleSystem;
    Image image;
    Text text;
    float alpha = 0f;
    /// <summary>
    /// Every factory overwrites the 2 s default duration. progress runs from 0 to just above 1.
    /// </summary>
    private float duration = 2f, randomStart, magnitude, shakingSpeed, progress;
    Action<bool> isDone;
    TRANSFORMS CURRENT_TRANSFORM;

    enum TRANSFORMS
    {
        MOVE,
        MOVE_RECT,
        FADE,
        ZOOM,
        COLOR,
        SHAKE,
        ROTATE,
        /// <summary>
        /// Run has no case for DELAY, so a delay only waits out its duration and then fires the
        /// callback.
        /// </summary>
        DELAY = 7
    }

    void Update()
    {
        // Progress rises before Run, so the last applied frame usually has progress slightly over
        // 1. The Lerp and Slerp calls clamp it, so the target is reached exactly. For example, 0.5
        // s at 60 fps adds about 0.033 per frame, roughly 30 frames.
        if (progress <= 1f)
        {
            progress += Time.deltaTime / duration;
            Run();
        }
        else
        {
            progress = 0;
            if (isDone != null)
            {
                // The callback always receives true and fires before the component is removed.
                isDone(true);
            }
            if (CURRENT_TRANSFORM == TRANSFORMS.SHAKE)
            {
                // Since damper reaches 0, a shake ends at local (0, 0, original z). A fresh MOVE
                // component brings it back to originalPosition over another full duration.
                Move(t, originalPosition, duration);
            }
            Destroy(this);
        }
    }



    void Run()
    {
        switch (CURRENT_TRANSFORM)
        {
            case TRANSFORMS.MOVE:
                Move();
                break;
            case TRANSFORMS.MOVE_RECT:
                MoveRect();
                break;
            case TRANSFORMS.ROTATE:
                Rotate();
                break;
            case TRANSFORMS.ZOOM:
                Zoom();
                break;
            case TRANSFORMS.COLOR:
                ChangeColor();
                break;
            case TRANSFORMS.SHAKE:
                Shake();
                break;
            case TRANSFORMS.FADE:
                Fade();
                break;
        }
    }

    void Move()
    {
        t.localPosition = Vector3.Lerp(startPosition, targetPosition, progress);
    }
    void MoveRect()
    {
        rt.localPosition = Vector3.Lerp(startPosition, targetPosition, progress);
    }

    void Rotate()
    {
        t.localRotation = Quaternion.Slerp(startRotation, targetRotation, progress);
    }

    /// <summary>
    /// Keeps startColor's RGB and lerps only alpha. Each factory sets exactly one target, checked
    /// in the order sprite, particle, text, image.
    /// </summary>
    void Fade()
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.color = new Color(startColor.r, startColor.g, startColor.b
               , Mathf.Lerp(startColor.a, alpha, progress));
        }
        else if (_particleSystem != null)
        {
            _particleSystem.startColor = new Color(startColor.r, startColor.g, startColor.b
               , Mathf.Lerp(startColor.a, alpha, progress));
        }
        else if (text != null)
        {
            text.color = new Color(startColor.r, startColor.g, startColor.b
               , Mathf.Lerp(startColor.a, alpha, progress));
        }
        else if (image != null)
        {
            image.color = new Color(startColor.r, startColor.g, startColor.b
               , Mathf.Lerp(startColor.a, alpha, progress));
        }
    }
    void Zoom()
    {
        t.localScale = Vector3.Lerp(startLocalScale, targetLocalScale, progress);
    }

    void ChangeColor()
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.color = Color.Lerp(startColor, targetColor, progress);
        }
        else if (_particleSystem != null)
        {
            _particleSystem.startColor = Color.Lerp(startColor, targetColor, progress);
        }
        else if (text != null)
        {
            text.color = Color.Lerp(startColor, targetColor, progress);
        }
        else if (image != null)
        {
            image.color = Color.Lerp(startColor, targetColor, progress);
        }
    }

    void Shake()
    {
        float percentage = progress;
        // damper stays 1 for the first half, then falls linearly to 0: progress 0.75 gives 1 - 0.5
        // = 0.5.
        float damper = 1.0f - Mathf.Clamp(2.0f * percentage - 1.0f, 0.0f, 1.0f);
        // randomStart, drawn from -1000 to 1000, puts each shake at a different spot on the noise.
        // shakingSpeed sets how far along it the whole shake travels.
        float noisePosition = randomStart + shakingSpeed * percentage;
        // x and y sample the same noise with the coordinate on different axes, each rescaled by *2
        // - 1, then by magnitude and damper.
        float x = Util.Noise.GetNoise(noisePosition, 0, 0) * 2 - 1;
        float y = Util.Noise.GetNoise(0, noisePosition, 0) * 2 - 1;
        x *= magnitude * damper;
        y *= magnitude * damper;

        // The offset is built around local (0, 0), not originalPosition. Each frame blends from
        // the current position toward it by progress, so the pull strengthens as the shake goes
        // on.
        t.localPosition = Vector3.Lerp(t.localPosition, new Vector3(x, y, originalPosition.z), progress);
    }

    /// <summary>
    /// Passing a RectTransform selects the overload below instead, since it is the more specific
    /// type.
    /// </summary>
    public static void Move(Transform t, Vector3 position, float duration
        , Action<bool> isDone = null)
    {
        TransformService tw = t.gameObject.AddComponent<TransformService>();
        tw.CURRENT_TRANSFORM = TRANSFORMS.MOVE;
        tw.t = t;
        tw.startPosition = t.localPosition;
        tw.targetPosition = position;
        tw.duration = duration;
        tw.isDone = isDone;
    }
    /// <summary>
    /// Same move, but driven through rt as MOVE_RECT.
    /// </summary>
    public static void Move(RectTransform t, Vector3 position, float duration
        , Action<bool> isDone = null)
    {
        TransformService tw = t.gameObject.AddComponent<TransformService>();
        tw.CURRENT_TRANSFORM = TRANSFORMS.MOVE_RECT;
        tw.rt = t;
        tw.startPosition = t.localPosition;
        tw.targetPosition = position;
        tw.duration = duration;
        tw.isDone = isDone;
    }

    public static void Rotate(Transform t, Quaternion targetRotation
        , float duration, Action<bool> isDone = null)
    {
        TransformService tw = t.gameObject.AddComponent<TransformService>();
        tw.CURRENT_TRANSFORM = TRANSFORMS.ROTATE;
        tw.t = t;
        tw.startRotation = t.localRotation;
        tw.targetRotation = targetRotation;
        tw.duration = duration;
        tw.isDone = isDone;
    }

    /// <summary>
    /// magnitude bounds the offset on each axis. duration covers both the shake and the return
    /// move.
    /// </summary>
    public static void Shake(Transform t
        , float duration, float magnitude, float shakingSpeed, Action<bool> isDone = null)
    {
        TransformService tw = t.gameObject.AddComponent<TransformService>();
        tw.CURRENT_TRANSFORM = TRANSFORMS.SHAKE;
        tw.t = t;
        tw.magnitude = magnitude;
        tw.shakingSpeed = shakingSpeed;
        tw.originalPosition = t.localPosition;
        tw.randomStart = UnityEngine.Random.Range(-1000.0f, 1000.0f);
        tw.duration = duration;
        tw.isDone = isDone;
    }

    public static void Zoom(Transform t, Vector3 size
        , float duration, Action<bool> isDone = null)
    {
        TransformService tw = t.gameObject.AddComponent<TransformService>();
        tw.CURRENT_TRANSFORM = TRANSFORMS.ZOOM;
        tw.t = t;
        tw.targetLocalScale = size;
        tw.startLocalScale = t.localScale;
        tw.duration = duration;
        tw.isDone = isDone;
    }

    /// <summary>
    /// alpha is the target; RGB stays as the color was when called.
    /// </summary>
    public static void Fade(SpriteRenderer spriteRenderer, float alpha
        , float duration, Action<bool> isDone = null)
    {
        TransformService tw = spriteRenderer.gameObject.AddComponent<TransformService>();
        tw.CURRENT_TRANSFORM = TRANSFORMS.FADE;
        tw.spriteRenderer = spriteRenderer;
        tw.alpha = alpha;
        tw.startColor = spriteRenderer.color;
        tw.duration = duration;
        tw.isDone = isDone;
    }
    /// <summary>
    /// Reads and writes ParticleSystem.startColor, so the fade affects particles by their start
    /// color.
    /// </summary>
    public static void Fade(ParticleSystem particleSystem, float alpha
        , float duration, Action<bool> isDone = null)
    {
        TransformService tw = particleSystem.gameObject.AddComponent<TransformService>();
        tw.CURRENT_TRANSFORM = TRANSFORMS.FADE;
        tw._particleSystem = particleSystem;
        tw.alpha = alpha;
        tw.startColor = particleSystem.startColor;
        tw.duration = duration;
        tw.isDone = isDone;
    }

    public static void Fade(Image image, float alpha
        , float duration, Action<bool> isDone = null)
    {
        TransformService tw = image.gameObject.AddComponent<TransformService>();
        tw.CURRENT_TRANSFORM = TRANSFORMS.FADE;
        tw.image = image;
        tw.alpha = alpha;
        tw.startColor = image.color;
        tw.duration = duration;
        tw.isDone = isDone;
    }
    public static void Fade(Text text, float alpha
        , float duration, Action<bool> isDone = null)
    {
        TransformService tw = text.gameObject.AddComponent<TransformService>();
        tw.CURRENT_TRANSFORM = TRANSFORMS.FADE;
        tw.text = text;
        tw.alpha = alpha;
        tw.startColor = text.color;
        tw.duration = duration;
        tw.isDone = isDone;
    }

    public static void ChangeColor(SpriteRenderer spriteRenderer, Color color
        , float duration, Action<bool> isDone = null)
    {
        TransformService tw = spriteRenderer.gameObject.AddComponent<TransformService>();
        tw.CURRENT_TRANSFORM = TRANSFORMS.COLOR;
        tw.spriteRenderer = spriteRenderer;
        tw.startColor = spriteRenderer.color;
        tw.targetColor = color;
        tw.duration = duration;
        tw.isDone = isDone;
    }
    public static void ChangeColor(ParticleSystem particleSystem, Color color
        , float duration, Action<bool> isDone = null)
    {
        TransformService tw = particleSystem.gameObject.AddComponent<TransformService>();
        tw.CURRENT_TRANSFORM = TRANSFORMS.COLOR;
        tw._particleSystem = particleSystem;
        tw.startColor = particleSystem.startColor;
        tw.targetColor = color;
        tw.duration = duration;
        tw.isDone = isDone;
    }

    public static void ChangeColor(Image image, Color color
        , float duration, Action<bool> isDone = null)
    {
        TransformService tw = image.gameObject.AddComponent<TransformService>();
        tw.CURRENT_TRANSFORM = TRANSFORMS.COLOR;
        tw.image = image;
        tw.startColor = image.color;
        tw.targetColor = color;
        tw.duration = duration;
        tw.isDone = isDone;
    }
    public static void ChangeColor(Text text, Color color
        , float duration, Action<bool> isDone = null)
    {
        TransformService tw = text.gameObject.AddComponent<TransformService>();
        tw.CURRENT_TRANSFORM = TRANSFORMS.COLOR;
        tw.text = text;
        tw.startColor = text.color;
        tw.targetColor = color;
        tw.duration = duration;
        tw.isDone = isDone;
    }

    /// <summary>
    /// Only the timer and callback are set; nothing on monoBehaviour's GameObject is touched.
    /// </summary>
    public static void Delay(MonoBehaviour monoBehaviour,  float duration
        , Action<bool> isDone = null)
    {
        TransformService tw = monoBehaviour.gameObject.AddComponent<TransformService>();
        tw.CURRENT_TRANSFORM = TRANSFORMS.DELAY;
        tw.duration = duration;
        tw.isDone = isDone;
    }
}
