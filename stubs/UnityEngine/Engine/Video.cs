// Stand-in for Unity's UnityEngine.Video VideoPlayer and VideoClip (engine not available here): playback runs on the
// clock and raises loopPointReached at the clip's end; the host can raise it too.
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length { get; set; }
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;

        public VideoClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        double time;
        [System.NonSerialized] readonly Dictionary<ushort, float> trackVolumes = new Dictionary<ushort, float>();

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() { isPlaying = false; time = 0; }
        public void SetDirectAudioVolume(ushort trackIndex, float volume) => trackVolumes[trackIndex] = volume;
        public float GetDirectAudioVolume(ushort trackIndex) => trackVolumes.TryGetValue(trackIndex, out float v) ? v : 1f;

        // The host's side: the video reached its end.
        public void RaiseLoopPointReached() => loopPointReached?.Invoke(this);

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() => Stop();
        void Update()
        {
            if (!isPlaying || clip == null) return;
            time += Time.deltaTime;
            if (time < clip.length) return;
            Stop();
            RaiseLoopPointReached();
        }
    }
}
