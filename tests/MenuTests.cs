/*
 * Checks the start-up, title, loading and hub screens. Each test seeds GameManager fields, saves
 * them and opens a scene (Ui.Hub opens the shop hub). It then taps named objects and advances game
 * time, reading scene names, texts, sprite names and sounds, along with the records kept by the
 * store, ad, rating, sign-in and URL objects. The constructor runs after GameTest's, so its values
 * apply to the fresh save and any test can override them before saving.
 */
using System;
using System.Linq;
using GooglePlayGames;
using Heyzap;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Tutorial 5 skips the tutorial. countPack 1 keeps the pack popup shut, since visit counts 0
    /// and 10 open it.
    /// </summary>
    public MenuTests() { GameManager.Tutorial = 5; GameManager.countPack = 1; }

    [Fact]
    public void StartUpLoadsThenMenu()
    {
        // Still loading at 2.1 s with the bar near full (x near 0) and the runner near x 4. By 2.6
        // s the menu is open and the GameManager and AudioController objects exist.
        GameHost g = GameHost.Start();
        g.Wait(2.1f);
        Assert.Equal("LoadingFirst", Ui.Scene());
        Assert.InRange(g.Find("Bar").GetComponent<tk2dClippedSprite>().ClipRect.x, -0.05f, 0.05f);
        Assert.InRange(g.Find("Runner").transform.position.x, 3.9f, 4.2f);
        g.Wait(0.5f);
        Assert.Equal("Menu", Ui.Scene());
        Assert.True(Ui.On("GameManager") && Ui.On("AudioController"));
    }

    [Fact]
    public void TitleBlinksSignsInAndTapGoesToHubLoading()
    {
        SignedOutUser user = (SignedOutUser)PlayGamesPlatform.Instance.localUser;
        int signIns = user.authenticateCalls;
        GameHost g = GameHost.Open("Menu");
        // Opening the menu asks for sign-in exactly once.
        Assert.Equal(signIns + 1, user.authenticateCalls);
        tk2dSprite prompt = g.Find("taptostart").GetComponent<tk2dSprite>();
        g.Wait(0.1f);
        // From 0.1 s on, the prompt's alpha flips between 1 and 0 every 0.22 s.
        foreach (float alpha in new[] { 1f, 0f, 1f, 0f })
        {
            Assert.Equal(alpha, prompt.color.a);
            g.Wait(0.22f);
        }
        g.Tap("btnPlay");
        Assert.Equal("LoadingShop", Ui.Scene());
        Assert.Equal("buttonAll", Ui.LastSound());
    }

    [Theory]
    [InlineData("LoadingShop", "Shop")]
    [InlineData("LoadingGamePlay", "GamePlay")]
    public void LoadingScreenLeadsOn(string loading, string next)
    {
        GameManager.Save();
        // At 0.8 s the bar is partly filled (x between -0.9 and -0.1, where 0 is full). By 2.6 s
        // the next scene is open.
        GameHost g = GameHost.Open(loading);
        g.Wait(0.8f);
        Assert.Equal(loading, Ui.Scene());
        Assert.InRange(g.Find("Bar").GetComponent<tk2dClippedSprite>().ClipRect.x, -0.9f, -0.1f);
        g.Wait(1.8f);
        Assert.Equal(next, Ui.Scene());
    }

    [Fact]
    public void HubCountersDailyResetRedDotAndSettings()
    {
        GameManager.totalCoin = 1234;
        GameManager.totalGem = 56;
        GameManager.progressMissionDaily[0] = 50;
        GameManager.progressMission[0] = 100;
        GameHost g = Ui.Hub();
        Assert.Equal("1234", g.Text("textCoin"));
        Assert.Equal("56", g.Text("textGem"));
        // The totals change after the hub opened and show up within 0.1 s, so the hub reads them
        // live.
        GameManager.totalCoin = 2000;
        GameManager.totalGem = 60;
        g.Wait(0.1f);
        Assert.Equal(("2000", "60"), (g.Text("textCoin"), g.Text("textGem")));
        // With no day set here, opening the hub resets daily progress and stores today's day.
        // Mission 0 at 100 has a reward ready, which lights the red dot.
        Assert.Equal(0, GameManager.progressMissionDaily[0]);
        Assert.Equal(DateTime.Now.DayOfYear, GameManager.saveDay);
        Assert.True(Ui.On("pointRed"));

        // Each settings tap slides the sound button over 0.6 s, to y -0.6 and then back to 0. Each
        // off state shows its "off" sprite.
        g.Tap("btnSetting");
        g.Wait(0.6f);
        Assert.Equal(-0.6f, g.Find("btnSound").transform.localPosition.y, 2);
        g.Tap("btnSound");
        g.Tap("btnMusic");
        Assert.Equal((0, 0), (GameManager.key_sound, GameManager.key_music));
        Assert.Equal("btn_sound off", g.Sprite("btnSound"));
        Assert.Equal("btn_music off", g.Sprite("btnMusic"));
        g.Tap("btnSound");
        Assert.Equal(1, GameManager.key_sound);
        Assert.Equal("btn_sound", g.Sprite("btnSound"));
        g.Tap("btnSetting");
        g.Wait(0.6f);
        Assert.Equal(0f, g.Find("btnSound").transform.localPosition.y, 2);
    }

    /// <summary>
    /// Row one: same year and day, so no reset. Row two: last year's day 366, so progress resets
    /// and the year becomes this year. Row three: same day next year, so no reset and the saved
    /// year stays.
    /// </summary>
    [Theory]
    [InlineData(0, 0, false)]
    [InlineData(-1, 366, true)]
    [InlineData(1, 0, false)]
    public void DailyMissionsResetOnANewDayOnly(int yearShift, int savedDay, bool resets)
    {
        GameManager.saveYear = DateTime.Now.Year + yearShift;
        GameManager.saveDay = savedDay == 0 ? DateTime.Now.DayOfYear : savedDay;
        GameManager.progressMissionDaily[0] = 50;
        Ui.Hub();
        Assert.Equal(resets ? 0 : 50, GameManager.progressMissionDaily[0]);
        Assert.Equal(DateTime.Now.Year + (resets ? 0 : yearShift), GameManager.saveYear);
    }

    /// <summary>
    /// The dot lights only for a target met and not yet claimed. Mission 3 at 999 with claim count
    /// 6 gives none, daily 2 at 10 already claimed gives none, and the same daily unclaimed lights
    /// it.
    /// </summary>
    [Theory]
    [InlineData(false, 3, 999, 6, false)]
    [InlineData(true, 2, 10, 1, false)]
    [InlineData(true, 2, 10, 0, true)]
    public void HubRedDotOnlyForUnclaimedRewards(bool daily, int mission, int progress, int claimed, bool dot)
    {
        GameManager.saveYear = DateTime.Now.Year;
        GameManager.saveDay = DateTime.Now.DayOfYear;
        (daily ? GameManager.progressMissionDaily : GameManager.progressMission)[mission] = progress;
        (daily ? GameManager.receiveDaily : GameManager.receive)[mission] = claimed;
        Ui.Hub().Wait(0.1f);
        Assert.Equal(dot, Ui.On("pointRed"));
    }

    [Fact]
    public void PlanetsStageWindowAndStagePick()
    {
        // 12 cleared stages fill planet 1 (10/10, boss shown) and 2 stages of planet 2. Planet 3
        // is locked and cannot be tapped.
        GameManager.key_stage = 12;
        GameHost g = Ui.Hub();
        Assert.Equal("10/10", g.Text("Map1/textStage"));
        Assert.True(Ui.On("Boss1"));
        Assert.Equal("2/10", g.Text("Map2/textStage"));
        Assert.False(Ui.On("Boss2"));
        Assert.Equal("planet3_lock", g.Sprite("Map3"));
        Assert.Throws<ArgumentException>(() => g.Tap("Map3"));

        // In planet 2 the third stage is the pick and the fourth is locked. The stage index is 10
        // × (planet - 1) + button index, so Stage2 gives 12.
        g.Tap("Map2");
        Assert.Equal("3", g.Text("Stage2/textStage"));
        Assert.Equal("stage_pick", g.Sprite("Stage2"));
        Assert.Equal("stage_lock", g.Sprite("Stage3"));
        Assert.NotNull(g.Find("Stage3/Lock"));
        Assert.Throws<ArgumentException>(() => g.Find("Stage2/Lock"));
        Assert.Throws<ArgumentException>(() => g.Tap("Stage3"));
        g.Tap("btnCloseStage");
        Assert.False(Ui.On("WindowStage(Clone)"));
        g.Tap("Map2");
        g.Tap("Stage2");
        Assert.Equal(12, GameManager.stage);
        Assert.Equal("LoadingGamePlay", Ui.Scene());
    }

    /// <summary>
    /// Boss stages follow the 60 normal ones, so Boss3 is 62, and Endless is 66.
    /// </summary>
    [Theory]
    [InlineData("Boss3", 62)]
    [InlineData("btnEndless", 66)]
    public void BossAndEndlessButtonsLoadTheirStage(string button, int stage)
    {
        GameManager.key_stage = 30;
        Ui.Hub().Tap(button);
        Assert.Equal(stage, GameManager.stage);
        Assert.Equal("LoadingGamePlay", Ui.Scene());
    }

    [Fact]
    public void LanguageNeedsConfirmationAndShowsFlag()
    {
        GameHost g = Ui.Hub();
        g.Tap("btnLanguage");
        // A language choice needs confirmation. Cancel keeps English and the en flag.
        g.Tap("langKorean");
        Assert.False(Ui.On("LanguageDialog"));
        Assert.True(Ui.On("ConfirmLanguage"));
        g.Tap("btnLanguageCancel");
        Assert.False(Ui.On("ConfirmLanguage"));
        Assert.Equal("English", GameManager._languageSave);
        Assert.Equal("en", g.Sprite("btnLanguage"));

        g.Tap("btnLanguage");
        g.Tap("langJapan");
        // Ok saves Japanese, and the flag updates within 0.1 s.
        g.Tap("btnLanguageOk");
        g.Wait(0.1f);
        Assert.Equal("Japanese", GameManager._languageSave);
        Assert.Equal("jp", g.Sprite("btnLanguage"));
    }

    /// <summary>
    /// A language with no flag of its own, such as German, shows the en flag.
    /// </summary>
    [Theory]
    [InlineData("Brazil", "po")]
    [InlineData("Thai", "th")]
    [InlineData("German", "en")]
    public void FlagFollowsSavedLanguage(string language, string flag)
    {
        GameManager._languageSave = language;
        Assert.Equal(flag, Ui.Hub().Sprite("btnLanguage"));
    }

    [Fact]
    public void MissionBoardTabsAndRedDots()
    {
        // Mission 3 at 5 has a reward ready, so only the mission tab gets a dot. The tab already
        // open cannot be tapped.
        GameManager.progressMission[3] = 5;
        GameHost g = Ui.Hub();
        g.Tap("btnMission");
        g.Wait(0.6f);
        Assert.Throws<ArgumentException>(() => g.Tap("tabMission"));
        Assert.True(Ui.On("listMission") && !Ui.On("listDaily"));
        Assert.True(Ui.On("pointRedMission"));
        Assert.False(Ui.On("pointRedDaily"));

        g.Tap("tabDaily");
        Assert.True(Ui.On("listDaily") && !Ui.On("listMission"));
        Assert.Equal(("Btn_1", "Btn_2"), (g.Sprite("tabMission"), g.Sprite("tabDaily")));
        // With daily 1 at 100 and mission 3 marked claimed, the two dots swap within 0.1 s.
        GameManager.progressMissionDaily[1] = 100;
        GameManager.receive[3] = 1;
        g.Wait(0.1f);
        Assert.True(Ui.On("pointRedDaily"));
        Assert.False(Ui.On("pointRedMission"));
        g.Tap("btnCloseMission");
        g.Wait(0.6f);
        Assert.False(Ui.On("Mission(Clone)"));
    }

    [Fact]
    public void MissionBoardClaimsOnlyReadyRewardsAndKeepsThem()
    {
        GameManager.saveYear = DateTime.Now.Year;
        GameManager.saveDay = DateTime.Now.DayOfYear;
        // key_stage 5 completes mission 4 (5/5). Mission 0 at 0/100 refuses with the error sound.
        // Mission 4 pays 5 gems and moves on to 5/10, and daily 2 pays 5 more and shows DONE.
        // Quitting and loading again proves the claims were saved.
        GameManager.key_stage = 5;
        GameManager.progressMissionDaily[2] = 10;
        GameHost g = Ui.Hub();
        g.Tap("btnMission");
        g.Wait(0.6f);
        Assert.Equal(("0/100", "5/5"), (g.Text("Mission0/textProgress"), g.Text("Mission4/textProgress")));
        g.Tap("Mission0/btnReceive");
        Assert.Equal(("error", 0, 0), (Ui.LastSound(), GameManager.totalGem, GameManager.receive[0]));
        g.Tap("Mission4/btnReceive");
        Assert.Equal((5, 1, "5/10"), (GameManager.totalGem, GameManager.receive[4], g.Text("Mission4/textProgress")));
        g.Tap("tabDaily");
        g.Tap("Daily2/btnReceive");
        g.Wait(0.1f);
        Assert.Equal((10, 1, "DONE"), (GameManager.totalGem, GameManager.receiveDaily[2], g.Text("Daily2/textProgress")));
        Assert.False(Ui.On("pointRedMission") || Ui.On("pointRedDaily") || Ui.On("pointRed"));
        g.Quit();
        GameManager.Load();
        Assert.Equal((10, 1, 1), (GameManager.totalGem, GameManager.receive[4], GameManager.receiveDaily[2]));
    }

    [Fact]
    public void PackPopupPagesAndBuysThroughStore()
    {
        // Visit count 0 opens the popup and is raised to 1. Pack 0 is owned, so the popup opens on
        // page 1. Pages wrap: three Nexts go 1 → 2 → 3 → 0, and Prev returns to 3. An owned pack
        // hides Pay.
        GameManager.countPack = 0;
        GameManager.packUnlock[0] = 1;
        GameHost g = Ui.Hub();
        Assert.Equal(1, GameManager.countPack);
        Assert.Equal("Sniper Pack", g.Text("textTitle"));
        Assert.True(Ui.On("packHero1") && !Ui.On("packHero0"));
        g.Tap("btnNextPack");
        g.Tap("btnNextPack");
        g.Tap("btnNextPack");
        Assert.Equal("Starter Pack", g.Text("textTitle"));
        Assert.False(Ui.On("btnPay"));
        g.Tap("btnPrevPack");
        Assert.Equal(("Warrior Pack", "14.99$", "btn-2"), (g.Text("textTitle"), g.Text("textPrice"), g.Sprite("page3")));

        // With PayNext set the purchase succeeds, the product id is recorded, pack 3 is unlocked
        // and Pay is hidden.
        Store.PayNext = true;
        g.Tap("btnPay");
        Assert.Equal("com.mirorex.stickman.ghost2.warriorpack", Store.Requests.Last());
        Assert.Equal(1, GameManager.packUnlock[3]);
        Assert.False(Ui.On("btnPay"));
        g.Tap("btnClosePack");
        g.Wait(0.6f);
        Assert.False(Ui.On("SystemPack(Clone)"));
    }

    [Theory]
    [InlineData(10, false, true)]
    [InlineData(3, false, false)]
    [InlineData(0, true, false)]
    public void PackPopupOpensEveryTenthHubVisitWhileAPackIsLeft(int visits, bool allBought, bool popup)
    {
        // Ten visits opens the popup and counts 11; three does not open it. With every pack
        // bought, neither the popup nor the pack button shows.
        GameManager.countPack = visits;
        if (allBought) GameManager.packUnlock = new[] { 1, 1, 1, 1 };
        Ui.Hub();
        Assert.Equal(popup, Ui.On("SystemPack(Clone)"));
        Assert.Equal(visits + (popup ? 1 : 0), GameManager.countPack);
        Assert.Equal(!allBought, Ui.On("btnPack"));
    }

    [Fact]
    public void CoinAndGemStoreBuysPaidBundlesOnly()
    {
        GameHost g = Ui.Hub();
        g.Tap("btnShopCoinGem");
        g.Wait(0.6f);
        // Every paid buy sets PayNext first. BuyCoin0 without it still records a request but adds
        // no coins.
        Store.PayNext = true;
        g.Tap("BuyCoin1");
        Store.PayNext = true;
        g.Tap("BuyGem3");
        Assert.Equal((60000, 3000), (GameManager.totalCoin, GameManager.totalGem));
        g.Tap("BuyCoin0");
        Assert.Equal("com.mirorex.stickman.ghost2.10000gold", Store.Requests.Last());
        Assert.Equal(60000, GameManager.totalCoin);
        Assert.Equal("60000", g.Text("textCoin"));
        g.Tap("btnCloseStore");
        // While the store is closing, a second close tap is refused.
        Assert.Throws<ArgumentException>(() => g.Tap("btnCloseStore"));
        g.Wait(0.6f);
        Assert.False(Ui.On("ShopCoinGem(Clone)"));
    }

    [Fact]
    public void FreeGiftAfterAdLoadsWatchGivesReward()
    {
        GameHost g = Ui.Hub();
        // The gift button stays hidden on the first hub open even though an ad is available, and
        // reloading the shop shows it. 0.6 s after the tap, the window shows the gift chosen by
        // BonusGift.
        Assert.False(Ui.On("btnGift"));
        Assert.True(HZIncentivizedAd.IsAvailable());
        SceneManager.LoadScene("Shop");
        g.Wait(0.1f);
        g.Tap("btnGift");
        Assert.False(Ui.On("btnGift"));
        g.Wait(0.6f);
        int gift = GameManager.BonusGift;
        Assert.True(Ui.On(new[] { "giftCoin", "giftHp", "giftGem" }[gift]));
        Assert.Equal(new[] { "x 3000", "x 1", "x 10" }[gift], g.Text("textGift"));

        g.Tap("btnWatch");
        Assert.False(Ui.On("SystemGift(Clone)"));
        Assert.Equal(new[] { 3000, 1, 10 }[gift], new[] { GameManager.totalCoin, GameManager.totalHP, GameManager.totalGem }[gift]);
        // All three totals start at 0, so a sum equal to the reward shows that only the chosen
        // gift was given.
        Assert.Equal(new[] { 3000, 1, 10 }[gift], GameManager.totalCoin + GameManager.totalHP + GameManager.totalGem);
    }

    [Fact]
    public void RateLeaderboardAndPageButtons()
    {
        GameHost g = Ui.Hub();
        // Rate marks the game as rated and sends one request. Rank shows no leaderboard for the
        // signed-out user, and the page button opens both URLs in order.
        g.Tap("btnRate");
        Assert.Equal(1, GameManager.rate);
        Assert.Equal(1, UniRate.Instance.rateRequests);
        g.Tap("btnRank");
        Assert.Empty(PlayGamesPlatform.Instance.leaderboardsShown);
        g.Tap("btnFB");
        Assert.Equal(new[] { "fb://profile/0000000000000000", "https://www.facebook.com/ExampleGamePage/" }, Application.openedURLs);
    }

    [Fact]
    public void LogViewerKeepsLoggedLinesAcrossScenes()
    {
        GameHost g = GameHost.Start();
        g.Wait(0.1f);
        // A line logged on the loading screen and one logged after the menu opens are both kept by
        // Reporter.
        Debug.Log("first line");
        g.Wait(2.5f);
        Assert.Equal("Menu", Ui.Scene());
        Debug.Log("second line");
        g.Wait(0.1f);
        Reporter r = g.Find("Reporter").GetComponent<Reporter>();
        Assert.Equal(new[] { "first line", "second line" }, r.lines);
        Assert.Equal(2, r.shownLines);
    }
}
