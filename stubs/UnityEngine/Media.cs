// Stand-in for the Unity engine's sound device and its plain holders. Sound: each sound that starts
// prints its clip's name. Animator, Animation, ParticleSystem, ReflectionProbe, Camera and Gizmos
// hold what is set on them; there is no renderer.
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A blank clip of lengthSamples / frequency seconds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays for the clip's length in real time, until stopped.</summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        float end = -1;

        public bool isPlaying => Engine.realtime < end;

        public void Play()
        {
            if (!clip)
                return;
            end = Engine.realtime + clip.length;
            Engine.Print("[sound] " + clip.name);
        }

        public void Stop() => end = -1;
        public void PlayOneShot(AudioClip clip) => PlayClipAtPoint(clip, transform.position);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip)
                Engine.Print("[sound] " + clip.name);
        }
    }

    public class Animator : Component
    {
        public float speed = 1;
        public void SetTrigger(string name) { }
        public void Play(string stateName) { }
    }

    public class Animation : Component
    {
        public void Play() { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ReflectionProbe : Component
    {
        public void RenderProbe() { }
    }

    public class Camera : Component
    {
        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main => Engine.objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
