/*
 * Deactivates its GameObject once the attached ParticleSystem has stopped, checking every frame.
 */
using UnityEngine;

public class ParticleEffect : MonoBehaviour 
{
	ParticleSystem ps;

	void Start ()
	{
		ps = GetComponent<ParticleSystem> ();
	}

	void Update ()
	{
		if(ps.isStopped) {
			gameObject.SetActive (false);
		}
	}
}
