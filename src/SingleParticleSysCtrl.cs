/*
 * Collects the particle systems on this object and its children at Awake so they can be played
 * together; the first one found is exposed as the main one.
 */
using UnityEngine;

public class SingleParticleSysCtrl : MonoBehaviour
{
    private ParticleSystem[] particleSystems;

    public ParticleSystem MainParticleSystem { get { return particleSystems[0]; }  }

    private void Awake()
    {
        particleSystems = this.GetComponentsInChildren<ParticleSystem>();
    }

    public void PlayAllEffect()
    {
        for (int i = 0; i < particleSystems.Length; ++i)
        {
            particleSystems[i].Play();
        }
    }
}
