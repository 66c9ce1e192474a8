/*
 * Controls two background particle systems. Pausing sets their simulation speed to 0, so particles
 * freeze in place instead of clearing, and resuming sets it back to 1. Start pauses both, so they
 * stay frozen until StartAnimations or UnPauseAnimations runs. ResetAnimations restarts playback
 * without touching the speed.
 */
using UnityEngine;

public class BackGroundWorldManager : MonoBehaviour
{
    public static BackGroundWorldManager current;

    [SerializeField] private ParticleSystem StarsParticle;
    [SerializeField] private ParticleSystem onPiPeParticles;

    void Awake()
    {
        current = this;
    }


    void Start()
    {
        // With speed 0 the systems may still be playing but nothing moves until the speed is
        // restored.
        PauseAnimations();
    }


    public void ResetAnimations()
    {
        StarsParticle.Stop();
        StarsParticle.Play();

        onPiPeParticles.Stop();
        onPiPeParticles.Play();
    }

    /// <summary>
    /// Unlike UnPauseAnimations, this also calls Play, so it works when the systems were stopped as
    /// well as when they were paused.
    /// </summary>
    public void StartAnimations()
    {
        var mainModuleStarts = StarsParticle.main;
        mainModuleStarts.simulationSpeed = 1f;
        StarsParticle.Play();

        var mainModuleEffects = onPiPeParticles.main;
        mainModuleEffects.simulationSpeed = 1f;
        onPiPeParticles.Play();
    }

    public void PauseAnimations()
    {
        var mainModuleStarts = StarsParticle.main;
        mainModuleStarts.simulationSpeed = 0f;

        var mainModuleEffects = onPiPeParticles.main;
        mainModuleEffects.simulationSpeed = 0f;
    }

    public void UnPauseAnimations()
    {
        var mainModuleStarts = StarsParticle.main;
        mainModuleStarts.simulationSpeed = 1f;

        var mainModuleEffects = onPiPeParticles.main;
        mainModuleEffects.simulationSpeed = 1f;
    }
}
