/*
 * Plays a set of particle systems and hands the object back to BMPool once the longest of them
 * should have finished.
 */
using UnityEngine;

public class ParticlePlayer : BMRecycler
{
    public ParticleSystem[] particleSystems;
    public ParticleSystem[] subParticleSystems; // 별도의 속도로 실행되는 파티클(ex. 사인파)

    void Awake()
    {
        foreach (ParticleSystem ps in particleSystems)
            ps.renderer.sortingLayerName = "Particle";
        foreach (ParticleSystem ps in subParticleSystems)
            ps.renderer.sortingLayerName = "Particle";
    }

    public float Play()
    {
        float duration = 0f;
        foreach (ParticleSystem ps in particleSystems)
        {
            ps.Play();

            // Each system ends at its duration plus startLifetime, so with a 1 second duration and
            // 0.5 second lifetime the object is abandoned at 1.5 seconds. subParticleSystems are
            // neither played nor timed here.
            duration = Mathf.Max(duration, ps.duration + ps.startLifetime);
        }

        Invoke("Recycle", duration);

        return duration;
    }

    void Recycle()
    {
        BMPool.Abandon(gameObject);
    }
}
