/*
 * Plays the inspector-assigned particle system each time particlePlay runs.
 */
using UnityEngine;

public class animationParticlePlay : MonoBehaviour
{
    public ParticleSystem particle;

    void particlePlay()
    {
        particle.Play();
    }
}
