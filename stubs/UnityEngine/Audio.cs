// Stand-in for UnityEngine (Unity is not here): audio sources and clips; state only, no sound.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        internal bool playing;

        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
