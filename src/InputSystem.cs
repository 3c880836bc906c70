/*
 * Turns touches inside configured screen rectangles into axis values between 0 and 1. Start copies
 * the inspector rects and snap flag. GetAxis then does one of two things for a touch inside an
 * axis rect: with snapping on it returns 1 at once, and otherwise it eases a shared value toward
 * 1. When no touch is inside a rect, it eases that value back toward 0.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public sealed class InputSystem : MonoBehaviour
{
    public enum Axis { Hor, Vert }

    public Rect[] axisVert;
    public Rect[] axisHor;
    public bool snap = true;

    private Rect[] r_axisVert;
    private Rect[] r_axisHor;
    
    /// <summary>
    /// These fields are static, so every instance shares the snap flag and eased values, and
    /// whichever Start runs last sets the flag.
    /// </summary>
    static bool b_snap;
    static float ratio = 0.5f;
    static float xMov;
    static float yMov;

    void Start()
    {
        b_snap = snap;
        r_axisVert = axisVert;
        r_axisHor = axisHor;
    }

    public float GetAxis(Axis axis)
    {
        Touch[] touches = Input.touches;
        foreach (Touch touch in touches)
        {
            if (axis == Axis.Vert)
            {
                for (int i = 0; i < r_axisVert.Length; i++)
                    if (r_axisVert[i].Contains(touch.position))
                    {
                        float value = 1f;
                        if (b_snap) return value;
                        // At ratio 0.5 and 0.02 s frames the value climbs 0.01 per frame, reaching
                        // 1 after two seconds of holding.
                        yMov = Mathf.MoveTowards(yMov, value, ratio * Time.deltaTime); 
                        return yMov;
                    }
            }
            else if (axis == Axis.Hor)
            {
                for (int i = 0; i < r_axisHor.Length; i++)
                    if (r_axisHor[i].Contains(touch.position))
                    {
                        float value = 1f;
                        if (b_snap) return value;
                        xMov = Mathf.MoveTowards(xMov, value, ratio * Time.deltaTime); 
                        return xMov;
                    }
            }
        }

        // no touch lies inside an axis rect
        if (touches.Length == 0) return 0;
        // Decay only happens while some touch is on screen elsewhere; with no touches the result
        // was 0 and the eased value kept its level for the next touch.
        if (axis == Axis.Vert)
        {
            yMov = Mathf.MoveTowards(yMov, 0, ratio * Time.deltaTime);
            return yMov;
        }
        xMov = Mathf.MoveTowards(xMov, 0, ratio * Time.deltaTime);
        return xMov;
    }
}
