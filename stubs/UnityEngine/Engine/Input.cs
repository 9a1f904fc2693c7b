// Stand-in for Unity's legacy UnityEngine.Input (engine not available here): buttons the host releases by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<string, float> releasedAt = new Dictionary<string, float>();

        // True during the frame after the host released the button, as Unity's is during the release frame.
        public static bool GetButtonUp(string buttonName)
        {
            if (!releasedAt.TryGetValue(buttonName, out float at)) return false;
            float now = Time.realtimeSinceStartup;
            return now > at && now <= at + EngineHost.FrameTime * 1.5f;
        }

        // The host's side: a press and release of the named button between two frames.
        public static void ReleaseButton(string buttonName) => releasedAt[buttonName] = Time.realtimeSinceStartup;
    }
}
