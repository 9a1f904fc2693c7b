using System.Collections.Generic;
using UnityEngine;

namespace OBDEZA.Mumbler
{
  /// <summary>
  /// The state of one speaker's utterance: the speaker's intonation chances (IntonCtrl), the pitch
  /// and volume currently applied (SpeakSeg snapshots them, PropMem restores them) and the audio
  /// sources still playing (AutoRelease_AudioSource removes each when it ends).
  /// </summary>
  public class SpeakContext
  {
    public class Speaker
    {
      public float chanceStartToneUp;
      public float chanceStartToneDown;
      public float chanceMidToneChange;
    }

    public Speaker speaker = new Speaker();
    public float curModPitch = 1f;
    public float curModVolume = 1f;
    public List<AudioSource> runningSources = new List<AudioSource>();
  }
}
