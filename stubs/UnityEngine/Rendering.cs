// Part of the plain stand-in of the Unity engine: renderers, materials, audio sources and particle systems (state only, nothing drawn or heard).
namespace UnityEngine
{
    public class Material : Object
    {
        public Material() { }
        public Material(Material source) { name = source.name; renderQueue = source.renderQueue; }
        public int renderQueue { get; set; } = 3000;
    }

    public class Renderer : Component
    {
        Material mat;
        int matOwner;
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        /// <summary>This renderer's own material: the shared one is copied on first use, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (matOwner != GetInstanceID()) { mat = mat == null ? new Material() : new Material(mat); matOwner = GetInstanceID(); }
                return mat;
            }
            set { mat = value; matOwner = GetInstanceID(); }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    /// <summary>Plays nothing, but a clip counts as playing for its length in simulated time.</summary>
    public sealed class AudioSource : Behaviour
    {
        float playEnd = -1f, oneShotEnd = -1f;
        bool looping;
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, mute, playOnAwake = true;

        public bool isPlaying => isActiveAndEnabled && (looping || Time.time < playEnd || Time.time < oneShotEnd);

        public void Play()
        {
            if (clip == null) return;
            looping = loop;
            playEnd = Time.time + clip.length;
        }
        public void Stop() { looping = false; playEnd = oneShotEnd = -1f; }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) oneShotEnd = System.Math.Max(oneShotEnd, Time.time + clip.length);
        }

        protected internal override void EngineEnable() { if (playOnAwake) Play(); }
        protected internal override void EngineDisable() => Stop();
    }

    /// <summary>Emits nothing, but holds one particle while playing: for duration seconds, or until stopped if loop.</summary>
    public sealed class ParticleSystem : Component
    {
        float end = -1f;
        bool playing;
        public float duration = 1f;   // Unity's main.duration
        public bool loop, playOnAwake = true;   // Unity's main.loop / main.playOnAwake

        public bool isPlaying => playing && (loop || Time.time < end);
        public int particleCount => isPlaying ? 1 : 0;
        public void Play() { playing = true; end = Time.time + duration; }
        public void Stop() => playing = false;

        protected internal override void EngineEnable() { if (playOnAwake) Play(); }
        protected internal override void EngineDisable() => Stop();
    }
}
