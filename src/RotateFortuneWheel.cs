/*
 * Spins the wheel's Rigidbody2D with a random counter-clockwise torque impulse, first after 2–5
 * seconds and then every 8–12 seconds.
 */
using UnityEngine;

public class RotateFortuneWheel : MonoBehaviour 
{
    Rigidbody2D rb2d;

	void Start () 
    {
        rb2d = GetComponent<Rigidbody2D>();
        Invoke("RandomRotate", Random.Range(2f, 5f));
	}

    void RandomRotate()
    {
        // Integer Random.Range excludes the max, so the impulse is 15 to 24.
        rb2d.AddTorque(-Random.Range(15, 25), ForceMode2D.Impulse);
        Invoke("RandomRotate", Random.Range(8f, 12f));
    }
}
