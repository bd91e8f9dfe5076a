/*
 * Keeps a static list of enabled emitters. CallNonStaticEmission moves each matching emitter to
 * the shared particlePosition and emits there, so particlePosition must be set before the call.
 * Each emitter's Update then pulls its live particles toward Target.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Coin or jewel particles that fly from particlePosition to the Target counter.
/// </summary>
public class CoinParticle : MonoBehaviour
{
    public static Vector3 particlePosition;
    static List<CoinParticle> emitters = new List<CoinParticle>();
    static ParticleSystem.Particle[] particles = new ParticleSystem.Particle[1000];

    /// <summary>
    /// Jewel particles answer type 0, coin particles type 1; type 2 calls both.
    /// </summary>
    public bool jewels;
    public Transform Target;
    public float speed = 10f;

    void OnEnable()
    {
        emitters.Add(this);
    }

    void OnDisable()
    {
        emitters.Remove(this);
    }

    public static void CallNonStaticEmission(int count, int type)
    {
        // Iterates a copy, so an emitter enabled or disabled meanwhile cannot change the list
        // mid-loop.
        foreach (CoinParticle emitter in emitters.ToArray())
        {
            // For example, type 0 picks jewel emitters only, type 1 coin ones and type 2 both.
            if (type == 2 || type == (emitter.jewels ? 0 : 1))
            {
                emitter.transform.position = particlePosition;
                emitter.GetComponent<ParticleSystem>().Emit(count);
            }
        }
    }

    void Update()
    {
        ParticleSystem system = GetComponent<ParticleSystem>();
        if (Target == null || system.particleCount == 0) return;
        int alive = system.GetParticles(particles);
        for (int i = 0; i < alive; i++)
        {
            // MoveTowards never overshoots: at speed 10 and a 0.02 s frame each particle steps 0.2
            // units, then rests on Target.
            particles[i].position = Vector3.MoveTowards(particles[i].position, Target.position, speed * Time.deltaTime);
        }
        system.SetParticles(particles, alive);
    }
}
