// Stand-in for the Unity engine: audio (its speaker prints what an enabled source plays), sprites and particles.
// Nothing is drawn; renderers keep the state a renderer would draw.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        [NonSerialized] bool m_Playing;

        public bool isPlaying => m_Playing && isActiveAndEnabled;

        public void Play()
        {
            m_Playing = clip != null && isActiveAndEnabled;
            if (m_Playing) { Speak(clip, volume); }
        }

        public void Pause() => m_Playing = false;
        public void UnPause() => m_Playing = clip != null && isActiveAndEnabled;
        public void Stop() => m_Playing = false;

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1)
        {
            if (oneShot != null && isActiveAndEnabled) { Speak(oneShot, volume * volumeScale); }
        }

        void Speak(AudioClip played, float level) =>
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[sound] {0}: {1} at {2:0.###}", name, played.name, level));
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        // No particles are simulated, so every emitted one is counted.
        public int particleCount { get; private set; }
        public void Emit(int count) => particleCount += count;
    }

    public static class Animator
    {
        // FNV-1a: the same name always gives the same id.
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name) { hash = (hash ^ c) * 16777619; }
            return (int)hash;
        }
    }
}
