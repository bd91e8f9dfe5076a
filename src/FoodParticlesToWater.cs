/*
 * Makes food particles float once they reach the water. Forty times a second it reads the live
 * particles. Any particle at or below the height stored in its Custom1 x value stops, is squashed
 * to 60% height and drifts left.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoodParticlesToWater : MonoBehaviour {
    ParticleSystem system;
    /// <summary>
    /// A static buffer of 1000 shared by every instance; GetParticles reads at most its length.
    /// </summary>
    static ParticleSystem.Particle[] particles = new ParticleSystem.Particle[1000];
    private int particleCount;
    private List<Vector4> customData = new List<Vector4>();
    
    void Start () {
        if (system == null) system = GetComponent<ParticleSystem>();

        InvokeRepeating("MoveParticles", 0, 0.025f);

        particleCount = system.particleCount;
    }

    void MoveParticles() {
        if (system.particleCount > 0) {
            int numParticlesAlive = system.GetParticles(particles);
           // Get custom particle data
            system.GetCustomParticleData(customData, ParticleSystemCustomData.Custom1);

            for (int i = 0; i < numParticlesAlive; i++) {
                ParticleSystem.Particle particle = particles[i];
                // customData indexes match the particles read from the same system in this pass.
                if (particle.position.y <= customData[i].x) {
                    particle.velocity = Vector3.zero;
                    particle.startSize3D = new Vector3(particle.GetCurrentSize(system),particle.GetCurrentSize(system)*0.6f);
                    // Moving 0.01 on each 0.025 s tick drifts the particle 0.4 units per second to
                    // the left.
                    particle.position -= new Vector3(0.01f,0,0);
                }
                particles[i] = particle;
            }   
            system.SetParticles(particles, numParticlesAlive);
        }
    }
}
