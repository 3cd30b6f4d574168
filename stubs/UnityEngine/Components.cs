// Stand-in for the Unity engine's built-in components and assets that the scripts use: audio,
// animator, lights, cameras, renderers, meshes, materials, particles and canvas groups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// channels and stream are ignored and no sample data is held, unlike Unity's clip; only
        /// length is kept, as samples over frequency, so 66150 samples at 44100 Hz give 1.5 s.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    // Plays for the clip's length; volume stays within 0 and 1.
    public class AudioSource : Behaviour
    {
        float m_volume = 1;
        bool m_playing;
        float m_oneShotLeft;
        public AudioClip clip;
        public float time;

        public float volume
        {
            get { return m_volume; }
            set { m_volume = Mathf.Clamp01(value); }
        }

        public bool isPlaying { get { return m_playing || m_oneShotLeft > 0; } }

        public void Play()
        {
            m_playing = clip != null;
            time = 0;
        }

        public void Stop()
        {
            m_playing = false;
            m_oneShotLeft = 0;
            time = 0;
        }

        /// <summary>
        /// volumeScale is ignored here, while Unity plays the one-shot at volume times volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (clip != null)
            {
                m_oneShotLeft = Math.Max(m_oneShotLeft, clip.length);
            }
        }

        internal override void Tick()
        {
            if (m_playing)
            {
                time += Time.unscaledDeltaTime;
                if (time >= clip.length)
                {
                    m_playing = false;
                    time = 0;
                }
            }
            m_oneShotLeft -= Time.unscaledDeltaTime;
        }
    }

    public class AnimationClip : Object
    {
        // Read from the asset by the engine; the host sets it.
        public float length;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_parameters = new Dictionary<string, bool>();
        public float speed = 1;

        public void SetBool(string name, bool value) { m_parameters[name] = value; }
        /// <summary>
        /// A trigger here stays set until SetBool clears it; in Unity it resets once a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(string name) { m_parameters[name] = true; }
        public bool GetBool(string name) { return m_parameters.TryGetValue(name, out bool value) && value; }
    }

    public class Light : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        public static Camera[] allCameras
        {
            get { return Engine.ActiveComponents().OfType<Camera>().Where(c => c.enabled).ToArray(); }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    // materials and material hand out this renderer's own copies, made on first access.
    public class Renderer : Component
    {
        Material[] m_materials = new Material[0];
        HashSet<Material> m_instances = new HashSet<Material>();

        public Material[] sharedMaterials
        {
            get { return (Material[])m_materials.Clone(); }
            set { m_materials = (Material[])value.Clone(); }
        }

        public Material sharedMaterial
        {
            get { return m_materials.FirstOrDefault(); }
            set { SetFirst(value); }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_materials.Length; i++)
                {
                    if (m_materials[i] != null && !m_instances.Contains(m_materials[i]))
                    {
                        m_materials[i] = new Material(m_materials[i]);
                        m_instances.Add(m_materials[i]);
                    }
                }
                return (Material[])m_materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        public Material material
        {
            get { return materials.FirstOrDefault(); }
            set { SetFirst(value); }
        }

        void SetFirst(Material value)
        {
            if (m_materials.Length == 0)
            {
                m_materials = new Material[1];
            }
            m_materials[0] = value;
        }

        internal override void OnCloned()
        {
            m_materials = (Material[])m_materials.Clone();
            m_instances = new HashSet<Material>();
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying = true;

        /// <summary>
        /// This stub has no Play, so once Stop is called isPlaying never turns true again; Unity's
        /// ParticleSystem can be restarted with Play.
        /// </summary>
        public void Stop() { isPlaying = false; }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}
