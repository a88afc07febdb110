// Stand-in for Unity Ads (UnityEngine.Advertisements.Advertisement): never ready, shows nothing; calls recorded.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>
        /// testMode is ignored here; Unity Ads would serve test ads when it is true.
        /// </summary>
        public static void Initialize(string gameId, bool testMode)
        {
            UnityAdsStandIn.initializedGameIds.Add(gameId);
        }

        public static bool IsReady()
        {
            UnityAdsStandIn.ReadyChecks++;
            return false;
        }

        public static void Show()
        {
            UnityAdsStandIn.ShowCalls++;
        }
    }

    // What the game asked of Unity Ads; cleared by StandIn.Reset.
    public static class UnityAdsStandIn
    {
        internal static readonly List<string> initializedGameIds = new List<string>();

        public static IReadOnlyList<string> InitializedGameIds
        {
            get { return initializedGameIds; }
        }

        public static int ReadyChecks { get; internal set; }

        public static int ShowCalls { get; internal set; }

        internal static void ResetState()
        {
            initializedGameIds.Clear();
            ReadyChecks = 0;
            ShowCalls = 0;
        }
    }
}
