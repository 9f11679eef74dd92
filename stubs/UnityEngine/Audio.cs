// Stand-in for the Unity engine (UnityEngine): sound (AudioClip, AudioSource) and looks (MeshRenderer, Material, Texture).
namespace UnityEngine {
    public class AudioClip : Object {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour {
        double? playedAt;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        /// <summary>
        /// Nothing is heard here; isPlaying only compares scene time with clip length.
        /// </summary>
        public bool isPlaying => playedAt is double t && clip is not null && (loop || Scene.time < t + clip.length);
        public void Play() => playedAt = Scene.time;
        public void Stop() => playedAt = null;
    }

    public class Texture : Object { }

    public class Material : Object {
        public Texture mainTexture { get; set; }
    }

    public class MeshRenderer : Component {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
    }
}
