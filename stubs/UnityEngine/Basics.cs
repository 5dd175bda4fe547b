// Stand-in for the Unity engine (UnityEngine): Time, Debug, Application, Input and AsyncOperation.
// The stand-in plays the Android player the game is built for.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float time { get; internal set; }
        internal static int frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate { get; set; }
    }

    public static class Input
    {
        // Where the host last put the finger.
        public static Vector3 mousePosition { get; set; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
