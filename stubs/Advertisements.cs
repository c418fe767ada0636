/*
 * Stand-in for the ad service (UnityEngine.Advertisements): no ad is fetched or played. Initialize
 * marks it ready; Show ends at once with nextResult, which the host or a test sets (Finished unless
 * set); the banner only keeps whether it is shown.
 */
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static ShowResult nextResult = ShowResult.Finished;
        public static string lastShown { get; private set; }
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }
        public static void Initialize(string gameId, bool testMode) => isInitialized = true;
        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions options = null)
        {
            lastShown = placementId;
            options?.resultCallback?.Invoke(nextResult);
        }

        internal static void Reset()
        {
            nextResult = ShowResult.Finished;
            lastShown = null;
            isInitialized = false;
            Banner.Hide();
        }

        public static class Banner
        {
            public static bool isShown { get; private set; }
            public static void Show(string placementId) => isShown = true;
            public static void Hide() => isShown = false;
        }
    }
}
