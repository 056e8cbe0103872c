// Stand-in for the Unity engine's sound, particle and rendering types; placeholders that keep their state (the engine is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A sound asset with no samples; only its length counts.</summary>
    public class AudioClip : Object
    {
        public float length = 1f;
        internal AudioClip() { }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>Plays nothing; isPlaying stays true until the clip's length has passed in game time.</summary>
    public class AudioSource : Behaviour
    {
        float startTime, oneShotsEnd;
        bool playing;

        public AudioClip clip;
        public bool loop;

        public bool isPlaying =>
            playing && clip != null && (loop || Time.time - startTime < clip.length) || Time.time < oneShotsEnd;

        public void Play() { playing = true; startTime = Time.time; Debug.Log("[sound] " + (clip != null ? clip.name : name)); }
        /// <summary>Plays the clip beside whatever is playing; isPlaying holds until it has ended too.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) return;
            oneShotsEnd = Mathf.Max(oneShotsEnd, Time.time + clip.length);
            Debug.Log("[sound] " + clip.name);
        }
        public void Stop() { playing = false; oneShotsEnd = 0; }
        public void Pause() => playing = false;
    }

    /// <summary>Emits nothing.</summary>
    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public void Play() { }
        public void Clear() { }
    }

    public class ParticleEmitter : Behaviour
    {
        public bool emit = true;
    }

    public class Texture : Object { }

    public class RenderTexture : Texture { }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
        public bool isSupported => true;
    }

    /// <summary>Keeps the shader and the values set on it.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Shader shader;
        internal Material() { }
        public Material(Shader shader) { this.shader = shader; }

        T Get<T>(string name) => values.TryGetValue(name, out var v) ? (T)v : default(T);
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        public void SetTexture(string name, Texture value) => values[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name);
    }

    public static class Graphics
    {
        /// <summary>Draws nothing.</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
