// Stand-in for Unity's Time, Application, Debug, coroutine yield types and inspector attributes (engine not available here).
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        /// <summary>
        /// This advances by the stepped frame length, not by wall-clock time as in Unity, so
        /// realtime waits follow FrameTime.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        internal static void Advance(float frame)
        {
            unscaledDeltaTime = frame;
            deltaTime = frame * timeScale;
            time += deltaTime;
            realtimeSinceStartup += frame;
        }
        internal static void Reset() { timeScale = 1f; deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f; fixedDeltaTime = 0.02f; }
    }

    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, IPhonePlayer, Android, Switch, PS4, PS5, XboxOne, GameCoreXboxSeries }

    public static class Application
    {
        /// <summary>Where saves go: the GAME_DATA_PATH environment variable, else a folder under the working folder.</summary>
        public static string persistentDataPath =
            Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? System.IO.Path.Combine(Environment.CurrentDirectory, "persistent");
        /// <summary>The platform the host runs as (set by the host; a desktop player by default).</summary>
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static int targetFrameRate = -1;
        /// <summary>
        /// Unity's Quit prints nothing. Here it also logs a line, and its only effect is to stop
        /// Step from running further frames.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); EngineHost.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { internal bool done; }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }
    public sealed class WaitForSecondsRealtime : YieldInstruction { internal readonly float seconds; public WaitForSecondsRealtime(float time) => seconds = time; }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Unlike Unity's, this AsyncOperation has no completed event and no allowSceneActivation.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}
