using System.Collections;
using UnityEngine;

/// <summary>
/// Flying-gems effect of the new-content screen: emits one gem every _emissionRate seconds, count
/// times, through its particle system. Only the effect: the caller credits the gems.
/// </summary>
public class CollectingEffectController : MonoBehaviour
{
    public float _emissionRate = 0.1f; // secondi tra due gemme
    [SerializeField] ParticleSystem GemsParticleSystem;

    Coroutine emitting;

    public void CollectItem(int count)
    {
        Debug.Log("CollectingEffectController CollectItem: " + count + " every " + _emissionRate + "s");
        if (emitting != null) StopCoroutine(emitting);
        emitting = StartCoroutine(EmitGems(count));
    }

    IEnumerator EmitGems(int count)
    {
        if (GemsParticleSystem != null) GemsParticleSystem.Play();
        yield return new WaitForSeconds(_emissionRate * count);
        if (GemsParticleSystem != null) GemsParticleSystem.Stop();
    }
}
