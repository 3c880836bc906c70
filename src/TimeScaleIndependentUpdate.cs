/*
 * Gives subclasses a protected deltaTime, refreshed each frame in Update, to use instead of
 * Time.deltaTime, and can keep the object alive across scene loads.
 */
using UnityEngine;

public class TimeScaleIndependentUpdate : MonoBehaviour 
{
    private bool oldIsTimeFrozen = false;
    private bool isTimeFrozen = false;

    // Public var that indicates whether to keep the object alive across scene changes.
    public bool DontDestroyOnLoad = false;

    private void Awake () 
    {
        oldIsTimeFrozen = Mathf.Approximately(Time.timeScale, 0.0f);

        if (DontDestroyOnLoad)
            DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Subclasses that override Update must call base.Update, or deltaTime stops being refreshed.
    /// </summary>
    protected virtual void Update () 
    {
        isTimeFrozen = Mathf.Approximately(Time.timeScale, 0.0f);
        deltaTime = isTimeFrozen ? Time.unscaledDeltaTime : Time.deltaTime;
    }

    // Custom deltaTime replaces old deltaTime
    protected float deltaTime;
}
