// Stand-in for Unity's UnityEngine.Application (URLs and Quit recorded for StandIn, log callback, scenes built by the builders the host registers).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        internal static readonly List<string> openedUrls = new List<string>();
        internal static bool quitRequested;
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<KeyValuePair<string, AsyncOperation>> pendingLoads = new List<KeyValuePair<string, AsyncOperation>>();

        public static event LogCallback logMessageReceived;

        public static bool isPlaying
        {
            // Always true in this stub; Unity gives false in the Editor outside Play mode.
            get { return true; }
        }

        public static NetworkReachability internetReachability
        {
            get { return reachability; }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static void OpenURL(string url)
        {
            // Only records the URL for StandIn; Unity hands it to the system to open.
            openedUrls.Add(url);
        }

        public static void Quit()
        {
            // Only sets a flag; Unity shuts the player down, and ignores the call in the Editor.
            quitRequested = true;
        }

        // Adds the scene registered with StandIn.RegisterScene on the next frame, as an async load finishes later.
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            if (levelName == null || !scenes.ContainsKey(levelName))
            {
                Debug.LogError("Scene '" + levelName + "' couldn't be loaded because it has not been added to the build settings (StandIn.RegisterScene).");
                return null;
            }
            AsyncOperation operation = new AsyncOperation();
            pendingLoads.Add(new KeyValuePair<string, AsyncOperation>(levelName, operation));
            return operation;
        }

        internal static void FinishLoads()
        {
            KeyValuePair<string, AsyncOperation>[] loads = pendingLoads.ToArray();
            pendingLoads.Clear();
            foreach (KeyValuePair<string, AsyncOperation> load in loads)
            {
                try
                {
                    scenes[load.Key]();
                }
                catch (Exception e)
                {
                    PlayerLoop.ReportException(e);
                }
                load.Value.isDone = true;
            }
        }

        internal static void SendLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers != null)
            {
                handlers(condition, stackTrace, type);
            }
        }

        internal static void Reset()
        {
            reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            openedUrls.Clear();
            quitRequested = false;
            pendingLoads.Clear();
            logMessageReceived = null;
        }
    }
}
