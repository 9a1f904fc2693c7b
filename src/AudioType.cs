// Global, so it wins over UnityEngine.AudioType in the files that use UnityEngine.
public enum AudioType { SFX, MUSIC, BIRD, RAIN }
