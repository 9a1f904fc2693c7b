// Stand-in for Unity's AudioClip and AudioSource (engine not available here): playback state that runs on the clock, no sound.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        float playedTime;

        public void Play() { playedTime = 0f; isPlaying = clip != null; }
        public void Stop() { isPlaying = false; playedTime = 0f; }
        public void Pause() { isPlaying = false; }

        // A clip that is not looping stops once its length has played.
        void Update()
        {
            if (!isPlaying) return;
            playedTime += Time.deltaTime;
            if (clip != null && playedTime >= clip.length) { if (loop && clip.length > 0f) playedTime %= clip.length; else isPlaying = false; }
        }
        void OnDisable() => Stop();
    }
}
