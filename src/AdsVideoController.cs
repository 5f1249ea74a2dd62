using Heyzap;

/// <summary>
/// Ads through Heyzap. ShowAds plays the free gift's rewarded video and, once it has played to the
/// end, grants the gift that GameManager.BonusGift records. ShowAdFull shows a full-screen ad after
/// a win or a loss. LoadUnityAds asks for a rewarded video to be loaded.
/// </summary>
public static class AdsVideoController
{
    public static void ShowAds()
    {
        if (!HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Fetch();
            return;
        }
        HZIncentivizedAd.SetDisplayListener(OnIncentivized);
        HZIncentivizedAd.Show();
    }

    public static void ShowAdFull()
    {
        if (HZInterstitialAd.IsAvailable())
            HZInterstitialAd.Show();
        else
            HZInterstitialAd.Fetch();
    }

    public static void LoadUnityAds()
    {
        HZIncentivizedAd.Fetch();
    }

    // The gift as SystemGiftController shows it: coins by key_stage, potions, or 10 gems.
    static void OnIncentivized(string state, string tag)
    {
        if (state != "incentivized_result_complete")
            return;
        int stage = GameManager.key_stage;
        if (GameManager.BonusGift == 0)
            GameManager.totalCoin += stage < 10 ? 3000 : stage < 25 ? 5000 : stage < 40 ? 8000 : 10000;
        else if (GameManager.BonusGift == 1)
            GameManager.totalHP += stage < 20 ? 1 : 2;
        else if (GameManager.BonusGift == 2)
            GameManager.totalGem += 10;
    }
}
