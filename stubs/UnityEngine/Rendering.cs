// Stand-in for Unity's engine: renderers, particles, gradients and curves, sorting groups, cameras, colliders.
// They hold what is set on them; nothing is drawn or simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps render, particle and collider settings as plain properties that code can read back.
    /// Camera.main looks through Engine's live cameras.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public sealed class TrailRenderer : Renderer
    {
        /// <summary>
        /// Does nothing here, whereas Unity's Clear removes the trail's points.
        /// </summary>
        public void Clear()
        {
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color color, float time)
        {
            this.color = color;
            this.time = time;
        }
    }

    public class Gradient
    {
        public GradientAlphaKey[] alphaKeys { get; set; } = new GradientAlphaKey[0];
        public GradientColorKey[] colorKeys { get; set; } = new GradientColorKey[0];
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        readonly List<Keyframe> keyList = new List<Keyframe>();

        public int AddKey(float time, float value)
        {
            // A key at a time that already exists is inserted after the existing ones. Unity
            // refuses such a key and returns -1.
            int index = keyList.FindIndex(k => k.time > time);
            if (index < 0)
            {
                index = keyList.Count;
            }
            keyList.Insert(index, new Keyframe(time, value));
            return index;
        }
    }

    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float curveMultiplier;
            public AnimationCurve curve;
            public float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
                curveMultiplier = 0f;
                curve = null;
            }

            public MinMaxCurve(float multiplier, AnimationCurve curve)
            {
                curveMultiplier = multiplier;
                this.curve = curve;
                constant = 0f;
            }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Gradient gradient;
            public Color color;

            public MinMaxGradient(Gradient gradient)
            {
                this.gradient = gradient;
                color = Color.white;
            }

            public MinMaxGradient(Color color)
            {
                gradient = null;
                this.color = color;
            }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        // Modules are copies that just store what is set on them.
        public struct ColorOverLifetimeModule
        {
            public bool enabled { get; set; }
            public MinMaxGradient color { get; set; }
        }

        public struct SizeOverLifetimeModule
        {
            public bool enabled { get; set; }
            public MinMaxCurve size { get; set; }
        }

        public struct ForceOverLifetimeModule
        {
            public bool enabled { get; set; }
            public MinMaxCurve x { get; set; }
            public MinMaxCurve y { get; set; }
            public MinMaxCurve z { get; set; }
        }

        public bool isPlaying { get; private set; }
        public float startDelay { get; set; }
        public float startLifetime { get; set; }
        public float startSpeed { get; set; }
        public float startSize { get; set; }
        public int maxParticles { get; set; }
        /// <summary>
        /// Each read returns a new default module, so anything set on one is gone at the next read
        /// and enabled reads false. In Unity, module setters write through to the particle system.
        /// </summary>
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule();
        public SizeOverLifetimeModule sizeOverLifetime => new SizeOverLifetimeModule();
        public ForceOverLifetimeModule forceOverLifetime => new ForceOverLifetimeModule();

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>
        /// Empty here, whereas Unity's Clear removes all live particles.
        /// </summary>
        public void Clear()
        {
        }
    }

    public sealed class Camera : Behaviour
    {
        // The first live camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindObjects(typeof(Camera), false))
                {
                    var camera = (Camera)o;
                    if (camera.live && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // No projection: the point comes back unchanged.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class BoxCollider : Collider
    {
    }
}

namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }
}
