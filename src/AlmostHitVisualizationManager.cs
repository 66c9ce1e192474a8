/*
 * Shows a single reusable particle effect: the first call creates it under the container. Each
 * call restarts it at the given position, facing down, and parents it to the given transform so it
 * follows that object. 0.7 seconds later ResetParticle moves it back under the container and stops
 * it.
 */
using UnityEngine;

public class AlmostHitVisualizationManager : MonoBehaviour
{
    public static AlmostHitVisualizationManager current;

    [SerializeField] private ParticleSystem HitParticlePrefab;
    private ParticleSystem HitParticle;
    [SerializeField] private GameObject TestCube;
    [SerializeField] private Transform ParticleContainer;

    private void Awake()
    {
        current = this;
        TestCube.SetActive(false);
    }

    public void PlaceAlmostHitParticle(Vector3 Position, Transform Parent)
    {
        if(HitParticle==null)
        {
            HitParticle = Instantiate(HitParticlePrefab, ParticleContainer);
        }

        // Cancelling the pending reset keeps rapid calls from stopping the newest effect early, so
        // each one gets its full 0.7 seconds.
        CancelInvoke("ResetParticle");
        HitParticle.Stop();

        HitParticle.gameObject.transform.position = Position;
        HitParticle.gameObject.transform.parent = ParticleContainer;
        HitParticle.gameObject.transform.eulerAngles = new Vector3(90f, 0f, 0f);
        HitParticle.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        HitParticle.gameObject.transform.parent = Parent;

        HitParticle.Play();

        Invoke("ResetParticle",0.7f);
    }

    void ResetParticle()
    {
        if (HitParticle != null)
        {
            HitParticle.gameObject.transform.parent = ParticleContainer;
            HitParticle.Stop();
        }
    }
}
