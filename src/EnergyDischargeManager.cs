/*
 * Plays an energy discharge. Play converts a strength into duration, size and speed boost, then
 * PlayActions changes in-game time, shakes the camera, fires haptics and sounds, grows a collider
 * along Z, and sets an impulse speed on MainCylinderController that tweens back to zero. When the
 * grow tween ends, TurnOffEnergy shrinks the collider, restores time to 1 and finally hides the
 * container. HitObject gives hit feedback through a shake, haptics, a particle, sounds and a
 * flash. Play stores its results in fields read later by the coroutine and callbacks, so a new
 * Play overwrites them and kills the earlier tweens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG;
using DG.Tweening;

public class EnergyDischargeManager : MonoBehaviour {
    public static EnergyDischargeManager current;
    [SerializeField] GameObject Container;
    [SerializeField] GameObject ColliderObject;
    Vector3 ColliderObjectStartScale;
    
    int ImpulseStrenght;
    float durationStep = 1f;
    float impulseDuration;

    Tween ColliderObjectTween;
    Tween ImpulseSpeedTween;

    [SerializeField] ParticleSystem HitParticle;
    [SerializeField] AudioSource DischargeSound;
    [SerializeField] AudioSource ElectricitySound;
    [SerializeField] AudioSource HitSound;
    [SerializeField] AudioSource HitSound2;

    float newPitch;

    float DischargeSize;
    float ImpulseSpeedBoost;

    // Use this for initialization
    void Awake () {
        current = this;

        InitMe();
    }

    void InitMe () {
        // Z is set to 0.1 to match the size TurnOffEnergy shrinks back to.
        ColliderObjectStartScale = new Vector3 (ColliderObject.transform.localScale.x, ColliderObject.transform.localScale.y, 0.1f);
        
        MainCylinderController.current.EnergyDischargeImpulseSpeed = 0f;

        HideAll();
        StopHitParticle();
    }

    public float Play(int strenght)
    {
        

        // Strengths 3 to 9 gain 1 and strengths of 10 or more gain 3, while those below 3 stay the
        // same; for example, 5 becomes 6 and 10 becomes 13.
        if (strenght >= 3 && strenght < 10)
        {
            strenght ++;
        }
        else if (strenght > 9)
        {
            strenght += 3;
        }

        ImpulseStrenght = strenght;


        // Strength 6 gives a duration of 0.1+0.42 = 0.52 s and a size of 2+4.5 = 6.5.
        impulseDuration = 0.1f + ImpulseStrenght * 0.07f;

        DischargeSize = 2 + ImpulseStrenght * 0.75f;

        // The boost is strength×2.5 while strength×3 stays under 14, that is up to strength 4,
        // which gives 10; from strength 5 upward it is 14.
        ImpulseSpeedBoost = ImpulseStrenght*3f < 14f ? ImpulseStrenght*2.5f : 14f;
        
        StartCoroutine(PlayActions());

        return impulseDuration;
    }

    IEnumerator PlayActions ()
    {
        InGameTimeScaleManager.current.InGameTimeChange(0.65f, false);
        
        GameCameraManager.current.EnergyDischargeShake(impulseDuration);
        
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.Success);
        
        Container.SetActive(true);
        
        // DOTween's Kill does not run the old OnComplete, so an earlier discharge cannot hide the
        // container midway through. The scale resets, then grows to 0.6×size, for example 3.9 for
        // size 6.5.
        ColliderObjectTween.Kill();
        ColliderObject.transform.localScale = ColliderObjectStartScale;
        ColliderObjectTween = ColliderObject.transform.DOScaleZ(DischargeSize * 0.6f, impulseDuration*1f).SetEase(Ease.OutCubic).OnComplete(TurnOffEnergy);

        // Strength 6 gives a pitch of 0.8; strength 10 would give 0.4, which is raised to 0.5.
        // Integer strength over 10f is a float division.
        newPitch = 1.4f - ImpulseStrenght/10f;
        if (newPitch < 0.5f)
        {
            newPitch = 0.5f;
        }

        DischargeSound.pitch = newPitch;
        // With this set, the sounds still play while AudioListener.pause is on.
        DischargeSound.ignoreListenerPause = true;
        DischargeSound.Play();

        ElectricitySound.ignoreListenerPause = true;
        ElectricitySound.pitch = newPitch;
        ElectricitySound.Play();
        
        ImpulseSpeedTween.Kill();
        MainCylinderController.current.EnergyDischargeImpulseSpeed = ImpulseSpeedBoost;
        // The boost decays to zero over 3.05× the duration, for example about 1.59 s for 0.52 s.
        ImpulseSpeedTween = DOTween.To(()=> MainCylinderController.current.EnergyDischargeImpulseSpeed, x=> MainCylinderController.current.EnergyDischargeImpulseSpeed = x , 0f, impulseDuration*3.05f).SetEase(Ease.OutQuad);
        
        MainCylinderController.current.ReleaseFlagsSpeed();

        // All work happens in the first frame; the yield only ends the coroutine.
        yield return null;
    }
    
    
    void TurnOffEnergy()
    {
        // Shrinks the collider back to 0.1 over 0.65 s, then hides the container.
        ColliderObjectTween = ColliderObject.transform.DOScaleZ(0.1f, 0.65f).SetEase(Ease.InCubic).OnComplete(HideAll);
        
        InGameTimeScaleManager.current.InGameTimeChange(1f ,true);
    }

    void HideAll()
    {
        Container.SetActive(false);
    }

    void PlayHitParticle()
    {
        HitParticle.Stop();
        
        HitSound.pitch = UnityEngine.Random.Range(0.7f, 1.1f);
		HitSound.Play();

        HitSound2.pitch = UnityEngine.Random.Range(0.8f, 1f);
		HitSound2.Play();

        StopHitParticle();

        // The particle is placed at 0.4×size, for example 2.6 for size 6.5.
        HitParticle.gameObject.transform.localPosition = new Vector3 (HitParticle.gameObject.transform.localPosition.x, DischargeSize * 0.4f, HitParticle.gameObject.transform.localPosition.z );

        HitParticle.Play();

        PostProcessingManager.current.FastFlash();
    }

    void StopHitParticle()
    {
        HitParticle.Stop();
    }

    public void HitObject()
    {
        GameCameraManager.current.AlmostHitShake();
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.ImpactHeavy);
        PlayHitParticle();
    }
}
