/*
 * Asks Unity to aim for 60 frames per second as soon as the object wakes.
 */
using UnityEngine;

public class FPSHandler : MonoBehaviour
{
    void Awake()
    {
        Application.targetFrameRate = 60;
    }
}
