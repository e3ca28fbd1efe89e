// Stand-in for the game engine's built-in components and assets (no renderer, no audio device):
// they hold the state the game sets and record what plays, with only the members the game calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Blank placeholder art: a texture is only its name.</summary>
    public class Texture : Object
    {
        public Texture(string name = "") { this.name = name; }
    }

    public class Font : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera tagged MainCamera in the scene.</summary>
        public static Camera main
        {
            get { return Host.FindAll<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }
    }

    public class GUIText : Behaviour
    {
        public string text = string.Empty;
        public Material material = new Material();

        internal override Component Copy()
        {
            GUIText copy = (GUIText)base.Copy();
            copy.material = new Material { color = material.color };
            return copy;
        }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
    }

    /// <summary>A sound: only its length in seconds.</summary>
    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name = "", float length = 1f)
        {
            this.name = name;
            this.length = length;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    /// <summary>Records what it plays; a clip plays for its length unless it loops.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float time;
        private bool playing;
        private float startedAt;

        /// <summary>Host API: every clip this source has played, in order.</summary>
        public List<AudioClip> played = new List<AudioClip>();

        internal override Component Copy()
        {
            AudioSource copy = (AudioSource)base.Copy();
            copy.played = new List<AudioClip>();
            return copy;
        }

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time - startedAt < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.time - time;
            played.Add(clip);
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }
}
