// Stand-in for Heyzap ads (Heyzap): a plain ad service. Nothing plays by itself; an ad is available after Fetch, and
// Show tells the display listener the ad was shown, completed (rewarded ads) and hidden.
namespace Heyzap
{
    public delegate void HZAdDisplayListener(string state, string tag);

    /// <summary>One kind of ad: loaded by Fetch, used up by Show.</summary>
    public class HZAdKind
    {
        public bool loaded;
        public int shows;
        public HZAdDisplayListener listener;
        readonly bool rewarded;

        public HZAdKind(bool rewarded)
        {
            this.rewarded = rewarded;
            UnityEngine.Engine.Cleared += () => { loaded = false; shows = 0; listener = null; };
        }

        void Tell(string state)
        {
            if (listener != null) listener(state, "default");
        }

        public void Fetch()
        {
            loaded = true;
            Tell("available");
        }

        public void Show()
        {
            if (!loaded)
            {
                Tell("failed");
                return;
            }
            loaded = false;
            shows++;
            Tell("show");
            if (rewarded) Tell("incentivized_result_complete");
            Tell("hide");
        }
    }

    public static class HZInterstitialAd
    {
        public static readonly HZAdKind ad = new HZAdKind(false);
        public static void SetDisplayListener(HZAdDisplayListener listener) { ad.listener = listener; }
        public static void Fetch() { ad.Fetch(); }
        public static bool IsAvailable() { return ad.loaded; }
        public static void Show() { ad.Show(); }
    }

    public static class HZIncentivizedAd
    {
        public static readonly HZAdKind ad = new HZAdKind(true);
        public static void SetDisplayListener(HZAdDisplayListener listener) { ad.listener = listener; }
        public static void Fetch() { ad.Fetch(); }
        public static bool IsAvailable() { return ad.loaded; }
        public static void Show() { ad.Show(); }
    }
}
