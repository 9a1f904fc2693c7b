// Stand-in for Unity's Animator (engine not available here): keeps the parameters the scripts set; no states run.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => stateName == name;
    }

    public class Animator : Behaviour
    {
        [System.NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [System.NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        AnimatorStateInfo state;

        // A trigger is a bool parameter that stays set here (no transition consumes it).
        public void SetTrigger(string name) => bools[name] = true;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) => state.normalizedTime = normalizedTime;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => state;
    }
}
