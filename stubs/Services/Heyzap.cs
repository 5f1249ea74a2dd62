// Stand-in for Heyzap ads (Heyzap): a plain ad service. Nothing plays by itself; an ad is available after Fetch, and
// Show tells the display listener the ad was shown, completed (rewarded ads) and hidden.
namespace Heyzap
{
    public delegate void HZAdDisplayListener(string state, string tag);

    public static class HZInterstitialAd
    {
        public static bool loaded;
        public static int shows;
        static HZAdDisplayListener listener;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            UnityEngine.Engine.Cleared += () => { loaded = false; shows = 0; listener = null; };
        }

        public static void SetDisplayListener(HZAdDisplayListener displayListener) { listener = displayListener; }

        public static void Fetch()
        {
            loaded = true;
            if (listener != null) listener("available", "default");
        }

        public static bool IsAvailable() { return loaded; }

        public static void Show()
        {
            if (!loaded)
            {
                if (listener != null) listener("failed", "default");
                return;
            }
            loaded = false;
            shows++;
            if (listener != null)
            {
                listener("show", "default");
                listener("hide", "default");
            }
        }
    }

    public static class HZIncentivizedAd
    {
        public static bool loaded;
        public static int shows;
        static HZAdDisplayListener listener;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            UnityEngine.Engine.Cleared += () => { loaded = false; shows = 0; listener = null; };
        }

        public static void SetDisplayListener(HZAdDisplayListener displayListener) { listener = displayListener; }

        public static void Fetch()
        {
            loaded = true;
            if (listener != null) listener("available", "default");
        }

        public static bool IsAvailable() { return loaded; }

        public static void Show()
        {
            if (!loaded)
            {
                if (listener != null) listener("failed", "default");
                return;
            }
            loaded = false;
            shows++;
            if (listener != null)
            {
                listener("show", "default");
                listener("incentivized_result_complete", "default");
                listener("hide", "default");
            }
        }
    }
}
