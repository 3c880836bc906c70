/*
 * Plays every assigned particle system at once when PlayEffect is called.
 */
using UnityEngine;

public class ParticleEffects : MonoBehaviour
{
    public ParticleSystem[] ps;

    public void PlayEffect()
    { 
        for(int i = 0; i < ps.Length; i++) 
        {
            ps[i].Play();
        }
    }
}
