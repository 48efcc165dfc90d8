// Stand-in for UnityEngine's Application, Time, Debug, Random, Screen, SystemInfo, Input, Resources, Handheld and attributes.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android,
        LinuxPlayer,
        WebGLPlayer
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        private static string mPersistentDataPath;

        /// <summary>Setting: the platform the game believes it runs on (default a desktop player).</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

        public static NetworkReachability internetReachability
        {
            // Fixed answer: the network always reads as reachable over LAN, where Unity reports
            // the device's real state.
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static int targetFrameRate { get; set; }

        public static bool isPlaying
        {
            // Always true, whereas in the Unity editor this is false outside play mode.
            get { return true; }
        }

        /// <summary>Setting: env GAME_DATA_PATH, else ~/.kingbling; tests point it at a temp folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (mPersistentDataPath == null)
                {
                    mPersistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    if (string.IsNullOrEmpty(mPersistentDataPath))
                    {
                        mPersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".kingbling");
                    }
                }
                Directory.CreateDirectory(mPersistentDataPath);
                return mPersistentDataPath;
            }
            set { mPersistentDataPath = value; }
        }

        /// <summary>The placeholder asset bundles shipped beside the assembly.</summary>
        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "stubs", "UnityEngine", "StreamingAssets"); }
        }

        /// <summary>Takes effect at the end of the current frame, as in Unity.</summary>
        public static void LoadLevel(string name)
        {
            EngineLoop.pendingLevel = name;
        }

        public static float GetStreamProgressForLevel(string levelName)
        {
            // Fixed: every level counts as fully streamed, and the next method says every level
            // can load.
            return 1f;
        }

        public static bool CanStreamedLevelBeLoaded(string levelName)
        {
            return true;
        }

        /// <summary>The page around the web build answers (stubs/Facebook/CanvasPage.cs).</summary>
        public static void ExternalCall(string functionName, params object[] args)
        {
            CanvasPage.Call(functionName, args);
        }
    }

    public static class Time
    {
        /// <summary>Fixed step: frames, not the clock, move time, so runs repeat.</summary>
        public static float deltaTime
        {
            get { return EngineLoop.FrameTime; }
        }

        public static float time { get; internal set; }

        public static float realtimeSinceStartup
        {
            // Follows frame time, not the wall clock as in Unity, so it advances only as frames
            // are stepped.
            get { return time; }
        }

        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
        }
    }

    public static class Random
    {
        internal static System.Random generator = new System.Random();

        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed 1280 by 720 screen size.
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return "standin-" + Environment.MachineName; }
        }
    }

    public enum KeyCode
    {
        Space,
        LeftShift,
        G,
        K
    }

    /// <summary>Headless: no key is ever held; Fire1 is held in the frame after a host click.</summary>
    public static class Input
    {
        internal static int fire1Frame = -1;

        public static bool GetKey(KeyCode key)
        {
            return false;
        }

        public static bool GetButton(string buttonName)
        {
            return buttonName == "Fire1" && Time.frameCount == fire1Frame;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Does nothing and returns void; Unity's version starts an unload and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }

    public enum FullScreenMovieControlMode
    {
        Full,
        Minimal,
        CancelOnInput,
        Hidden
    }

    public enum FullScreenMovieScalingMode
    {
        None,
        AspectFit,
        AspectFill,
        Fill
    }

    public static class Handheld
    {
        /// <summary>Returns at once, as if the movie played to its end.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie " + path);
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
