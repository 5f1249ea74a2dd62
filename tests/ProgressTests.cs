/*
 * Drives the game through GameHost taps and waits, and checks the progress state kept in
 * GameManager statics. The first test follows the tutorial counter from the first stage, through
 * the shop upgrades and back to the map. Other tests check that coins, settings and levels survive
 * a simulated restart, that sound and music follow the settings, that store and ad rewards are
 * granted only when paid or played, and the shape of the stage wave table. Tests that preset
 * GameManager fields call Save before opening a scene.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ProgressTests : GameTest
{
    /// <summary>
    /// Returns the name of the object the tutorial pointer clone is parented under, which is the
    /// button the tutorial currently points at.
    /// </summary>
    static string Pointer(GameHost g) => g.Find("Tutorial(Clone)").transform.parent.name;

    /// <summary>
    /// Waits one second after every tap so that UI transitions finish before the next lookup or
    /// assertion.
    /// </summary>
    static void Taps(GameHost g, params string[] names)
    {
        foreach (string name in names) { g.Tap(name); g.Wait(1); }
    }

    [Fact]
    public void TutorialRunsFromFirstStageThroughShopBackToMap()
    {
        GameHost g = GameHost.Open("Shop");
        Taps(g, "Map1", "Stage0");
        g.Wait(3);
        Assert.Equal("GamePlay", Ui.Scene());
        Assert.Equal("BtnAttack", Pointer(g));
        // The first two BtnGun taps leave the pointer on BtnGun and spawn no enemies; the third
        // tap moves the pointer to BtnSkill1 and sets Tutorial to 1.
        Taps(g, "BtnAttack", "BtnGun", "BtnGun");
        Assert.Equal("BtnGun", Pointer(g));
        Assert.Empty(GameManager.AllEnemy);
        g.Tap("BtnGun"); g.Wait(0.5f);
        Assert.Equal("BtnSkill1", Pointer(g));
        Assert.Equal(1, GameManager.Tutorial);
        Taps(g, "BtnSkill1");
        Assert.NotEmpty(GameManager.AllEnemy);
        // Fights until the win board shows; during this run the board has no BtnNext, so BtnHome
        // is the only way back.
        Hand.Fight(g, () => Ui.On("SystemWin(Clone)"));
        Assert.Throws<ArgumentException>(() => g.Find("SystemWin(Clone)/Board/BtnNext"));
        g.Tap("BtnHome"); g.Wait(3);
        Assert.Equal("Shop", Ui.Scene());
        Assert.Equal(0, GameManager.levelWeapon[2]);
        // Each pair is a tap and the Tutorial value expected after it. For example, btnUpgrade on
        // UpgradeWeapon0 moves the counter from 1 to 2, and the second UpgradeGun0 upgrade moves
        // it to 3. The first UpgradeGun0 visit only opens and closes the dialog, so the counter
        // stays at 2.
        var steps = new (string tap, int tutorial)[] { ("btnShop", 1), ("UpgradeWeapon0", 1), ("btnUpgrade", 2),
            ("btnCloseUpgrade", 2), ("tabGun", 2), ("UpgradeGun0", 2), ("btnCloseUpgrade", 2), ("UpgradeGun0", 2), ("btnUpgrade", 3), ("btnCloseUpgrade", 4),
            ("tabSkin", 4), ("btnBack", 4), ("Map1", 5) };
        foreach (var (tap, tutorial) in steps)
        {
            Taps(g, tap);
            // The failure message names the tap and the actual counter value.
            Assert.True(tutorial == GameManager.Tutorial, tap + ": " + GameManager.Tutorial);
        }
        // The weapon and the gun were each upgraded once, from level 1 to level 2.
        Assert.Equal(2, GameManager.levelWeapon[0]);
        Assert.Equal(2, GameManager.levelGun[0]);
        Assert.Equal("Stage1", Pointer(g));
        Taps(g, "Stage1");
        Assert.Equal(1, GameManager.stage);
        Assert.Equal("LoadingGamePlay", Ui.Scene());
    }

    [Fact]
    public void SkillOneOnAStageReplayedMidTutorialAddsNoWaves()
    {
        // A saved Tutorial of 1 replays the stage with its tutorial steps already done. BtnSkill1
        // then spawns nothing for 0.5 seconds, and enemies appear only after a further 1.2
        // seconds.
        GameManager.Tutorial = 1;
        GameManager.Save();
        GameHost g = GameHost.Open("GamePlay");
        g.Wait(0.5f);
        g.Tap("BtnSkill1");
        g.Wait(0.5f);
        Assert.Empty(GameManager.AllEnemy);
        g.Wait(1.2f);
        Assert.NotEmpty(GameManager.AllEnemy);
    }

    [Fact]
    public void ProgressSurvivesRestartButNotTheRunningStage()
    {
        // Tutorial finished and 2000 coins. The 1200-coin weapon upgrade tapped below leaves 800,
        // which must still show after the restart.
        GameManager.Tutorial = 5;
        GameManager.countPack = 1;
        GameManager.totalCoin = 2000;
        GameManager.Save();
        GameHost g = GameHost.Open("Shop");
        Taps(g, "btnShop", "UpgradeWeapon0", "btnUpgrade", "btnCloseUpgrade", "btnSound", "btnMusic",
            "btnLanguage", "langEspanol", "btnLanguageOk", "Map1", "Stage0");
        g.Wait(3);
        Taps(g, "BtnGun", "BtnGun");
        Assert.Equal("GamePlay", Ui.Scene());
        // Inside the running stage, TutorialNoSave mirrors the saved tutorial value of 5.
        Assert.Equal(5, GameManager.TutorialNoSave);
        Assert.NotEmpty(GameManager.AllEnemy);
        string file = PlayerPrefs.FilePath;
        g.Quit();
        Assert.Empty(Engine.Errors);
        PlayerPrefs.FilePath = file + ".none";   // a new process: new-player values in memory
        // Loading from the missing file wipes the in-memory state, so the checks below can pass
        // only through what was written to the real file.
        GameManager.Load();
        GameManager.TutorialNoSave = 0;
        PlayerPrefs.FilePath = file;
        g = GameHost.Start();
        g.Wait(3);
        // TutorialNoSave stays at 0 after the restart, because the running stage's value is not
        // restored.
        Assert.Equal(0, GameManager.TutorialNoSave);
        Taps(g, "btnPlay");
        g.Wait(3);
        Assert.Equal("Shop", Ui.Scene());
        Assert.Equal("800", g.Text("textCoin"));
        Assert.Equal("btn_sound off", g.Sprite("btnSound"));
        Assert.Equal("btn_music off", g.Sprite("btnMusic"));
        Assert.Equal("es", g.Sprite("btnLanguage"));
        Taps(g, "btnShop");
        Assert.Equal("PUNCH  LV 2", g.Text("Weapon0/name"));
    }

    [Fact]
    public void SoundAndMusicFollowTheSettings()
    {
        GameManager.Tutorial = 5;
        GameManager.countPack = 1;
        GameManager.Save();
        GameHost g = GameHost.Open("Shop");
        var played = AudioController.Instance.source.Played;
        Taps(g, "btnSetting");
        Assert.Contains(played, p => p.clip.name == "buttonAll");
        Taps(g, "btnSound", "btnMusic");
        // Cleared after sound and music are toggled off, so only sounds played afterwards are
        // counted.
        played.Clear();
        Taps(g, "btnSetting", "Map1", "Stage0");
        g.Wait(3);
        Taps(g, "BtnJump", "BtnAttack", "BtnGun", "BtnGun", "BtnSkill1");
        Assert.Empty(played);
        AudioSource music = g.Find("UIGamePlay").GetComponent<AudioSource>();
        Assert.True(music.mute);
        // The music source still plays one clip, and that clip is muted.
        Assert.True(music.Played.Single().mute);
    }

    [Fact]
    public void StoreGrantsOnlyWhatIsPaid()
    {
        // Each case holds a product id suffix, a getter for the granted value and the amount
        // expected after payment. A Buy without Store.PayNext grants nothing; setting PayNext
        // makes the next purchase succeed.
        var cases = new (string id, Func<int> held, int paid)[] {
            ("10000gold", () => GameManager.totalCoin, 10000), ("600diamond", () => GameManager.totalGem, 600),
            ("ninjapack", () => GameManager.packUnlock[2], 1), ("pet", () => GameManager.levelPet[2], 1) };
        foreach (var (id, held, paid) in cases)
        {
            InappController.Buy("com.mirorex.stickman.ghost2." + id);
            Assert.True(held() == 0, id + " unpaid");
            Store.PayNext = true;
            InappController.Buy("com.mirorex.stickman.ghost2." + id);
            Assert.True(held() == paid, id + " paid");
        }
        // Only pack index 2, unlocked by ninjapack, is set.
        Assert.Equal(new[] { 0, 0, 1, 0 }, GameManager.packUnlock);
    }

    [Fact]
    public void FreeGiftAdGrantsRecordedGiftOnlyWhenPlayed()
    {
        GameManager.key_stage = 30;
        // Each row holds a BonusGift index, a getter and the amount granted. As its assertion
        // message says, the first ShowAds finds no ad loaded and grants nothing; the second plays
        // and grants, for example, 8000 coins for gift 0.
        var gifts = new (int gift, Func<int> held, int granted)[] {
            (0, () => GameManager.totalCoin, 8000), (1, () => GameManager.totalHP, 2), (2, () => GameManager.totalGem, 10) };
        foreach (var (gift, held, granted) in gifts)
        {
            GameManager.BonusGift = gift;
            AdsVideoController.ShowAds();
            Assert.True(held() == 0, "no ad loaded, gift " + gift);
            AdsVideoController.ShowAds();
            Assert.True(held() == granted, "ad played, gift " + gift);
        }
    }

    [Fact]
    public void NewPlayerOpensFirstStage()
    {
        GameHost g = GameHost.Open("GamePlay");
        g.Wait(1);
        Assert.Equal("Stage 1", g.Text("TextStage"));
        Assert.Equal("1", g.Text("TextLevel"));
        // Find throws ArgumentException if the player lacks the Wp0 clone, so this line alone
        // fails the test.
        g.Find("Player/Wp0(Clone)");
    }

    [Fact]
    public void WavesHoldOnlyNormalEnemies()
    {
        // There are 60 stages, each with at least one wave. Every wave must be non-empty and hold
        // only ids from 0 to 16 inclusive.
        Assert.Equal(60, GameManager.DataInstace.Length);
        for (int s = 0; s < 60; s++)
        {
            Assert.NotEmpty(GameManager.DataInstace[s]);
            foreach (int[] wave in GameManager.DataInstace[s])
                Assert.True(wave.Length > 0 && wave.All(id => id >= 0 && id <= 16), "stage " + s);
        }
    }
}
