// Stand-in for the engine's components that only hold their values (UnityEngine, UnityEngine.UI):
// camera, audio, renderers, animator, particles, 2D colliders and the two UI parts. No sound is
// made, nothing is drawn, no clip is played; a particle system only keeps the particles emitted.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;
        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => Host.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) => isPlaying = true;
    }
    public class AudioReverbFilter : Behaviour { }
    public class AudioLowPassFilter : Behaviour { }

    public class Sprite : Object { }
    public class Material : Object { }
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        /// <summary>
        /// Unlike Unity, where reading material gives the renderer its own copy, here material and
        /// sharedMaterial are one field.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public int sortingOrder;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }
    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }
    public class ParticleSystemRenderer : Renderer { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>The state last played on each layer, with its normalized time.</summary>
        public readonly Dictionary<int, (string state, float normalizedTime)> playing = new Dictionary<int, (string, float)>();
        public float speed = 1f;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        /// <summary>A trigger stays set (GetBool reads it) until the animator is rebound.</summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void Play(string stateName, int layer, float normalizedTime) => playing[layer] = (stateName, normalizedTime);
        public void Rebind()
        {
            parameters.Clear();
            playing.Clear();
        }
    }

    public enum ParticleSystemCustomData { Custom1 }
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position, velocity, startSize3D;
            internal Vector4 custom1;
            /// <summary>
            /// Returns only the start size's x, while Unity also applies size-over-lifetime and the
            /// other size modules.
            /// </summary>
            public float GetCurrentSize(ParticleSystem system) => startSize3D.x;
        }
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public float rateOverTime { get => system.rate; set => system.rate = value; }
        }

        readonly List<Particle> particles = new List<Particle>();
        float rate;
        /// <summary>What the Custom Data module gives each new particle (Custom1).</summary>
        public Vector4 customData1;
        public int particleCount => particles.Count;
        public EmissionModule emission => new EmissionModule { system = this };

        public void Emit(int count)
        {
            // New particles sit at the transform's position with size one and no velocity, while
            // Unity uses the shape, start speed and start size modules.
            for (int i = 0; i < count; i++)
                particles.Add(new Particle { position = transform.position, startSize3D = Vector3.one, custom1 = customData1 });
        }
        public int GetParticles(Particle[] buffer)
        {
            int n = Math.Min(buffer.Length, particles.Count);
            particles.CopyTo(0, buffer, 0, n);
            return n;
        }
        public void SetParticles(Particle[] buffer, int size)
        {
            particles.Clear();
            particles.AddRange(buffer.Take(size));
        }
        public void GetCustomParticleData(List<Vector4> customData, ParticleSystemCustomData streamIndex)
        {
            customData.Clear();
            customData.AddRange(particles.Select(p => p.custom1));
        }
    }

    public abstract class Collider2D : Behaviour
    {
        internal abstract bool Contains(Vector2 point);
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1f, 1f);
        /// <summary>
        /// Ignores rotation, so the box stays axis-aligned, while Unity's box turns with the
        /// transform.
        /// </summary>
        internal override bool Contains(Vector2 point)
        {
            var s = transform.lossyScale;
            var c = transform.position + Vector3.Scale(offset, s);
            return Math.Abs(point.x - c.x) <= Math.Abs(size.x * s.x) / 2 && Math.Abs(point.y - c.y) <= Math.Abs(size.y * s.y) / 2;
        }
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool Contains(Vector2 point)
        {
            var s = transform.lossyScale;
            return (point - (Vector2)transform.position).magnitude <= radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class InputField : Behaviour
    {
        public class OnChangeEvent
        {
            event Action<string> changed;
            public void AddListener(Action<string> call) => changed += call;
            internal void Invoke(string value) => changed?.Invoke(value);
        }

        string value = "";
        public bool interactable = true;
        public readonly OnChangeEvent onValueChanged = new OnChangeEvent();
        /// <summary>Null reads as ""; a different value raises onValueChanged.</summary>
        public string text
        {
            get => value;
            set
            {
                if ((value ?? "") == this.value) return;
                this.value = value ?? "";
                onValueChanged.Invoke(this.value);
            }
        }
    }
}
