/*
 * Plays whole stages through the screen. Hand saves progress and opens the GamePlay scene, sets up
 * a strong hero, lists live enemies from GameManager.AllEnemy, and walks the hero to the nearest
 * enemy to strike until a condition holds. GamePlayTests use these helpers to check waves,
 * rewards, bosses, endless mode, the pause board and the win and lose screens. All time passes
 * through GameHost.Wait, so every wait is a timing the game must meet.
 */
using System;
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The player's hand and eyes in a stage.</summary>
static class Hand
{
    /// <summary>Saves the state set so far (tutorial done) and opens the stage.</summary>
    public static GameHost Play(int stage)
    {
        // Tutorial 5 marks the tutorial as done. Save has to come before Open so that the scene
        // starts from the values set above.
        GameManager.Tutorial = 5;
        GameManager.stage = stage;
        GameManager.Save();
        return GameHost.Open("GamePlay");
    }

    /// <summary>A level 60 hero with the fist at level 20 and skin 5 (+50% damage) at level 10.</summary>
    public static void Strong()
    {
        GameManager.levelPlayer = 60;
        GameManager.levelWeapon[0] = 20;
        GameManager.idSkin = 5;
        GameManager.levelSkin[5] = 10;
    }

    /// <summary>
    /// Skips destroyed entries (a destroyed Unity object compares false) before reading their
    /// components.
    /// </summary>
    public static EnemyController[] Foes() =>
        GameManager.AllEnemy.Where(e => e).Select(e => e.GetComponent<EnemyController>()).ToArray();

    /// <summary>Walks to the nearest live enemy, faces it and strikes (an attack by default), until done.</summary>
    public static void Fight(GameHost g, Func<bool> done, Action strike = null)
    {
        // Runs at most 300 rounds. A round with no live foe, or with the joystick hidden, only
        // waits 0.25 s.
        for (int i = 0; i < 300 && !done(); i++)
        {
            Transform hero = g.Find("Player").transform;
            EnemyController foe = Foes().Where(e => !e.isdeath)
                .OrderBy(e => Mathf.Abs(e.transform.position.x - hero.position.x)).FirstOrDefault();
            if (foe == null || !Ui.On("Joystick")) { g.Wait(0.25f); continue; }
            float dx = foe.transform.position.x - hero.position.x;
            string arrow = dx > 0 ? "BtnRight" : "BtnLeft";
            g.Down(arrow);
            // Walks for min(|dx| - 1, 2) / 4 seconds: 3 units away holds 0.5 s, 1.8 units holds
            // 0.2 s. It then loops to measure again and strikes only within 1.2 units. The press
            // and release still happen when already close, so the hero faces the foe.
            if (Mathf.Abs(dx) > 1.2f) g.Wait(Mathf.Min(Mathf.Abs(dx) - 1f, 2f) / 4f);
            g.Up(arrow);
            if (Mathf.Abs(dx) > 1.2f) continue;
            if (strike != null) strike();
            else { g.Tap("BtnAttack"); g.Wait(0.2f); }
        }
    }
}

public class GamePlayTests : GameTest
{
    [Fact]
    public void NormalStageWavesKillsExpAndWin()
    {
        GameHost g = Hand.Play(0);
        // Stage index 0 is shown as Stage 1 and has 3 waves.
        Assert.Equal("Stage 1", g.Text("TextStage"));
        Assert.Equal("3", g.Text("TextMaxWave"));
        // By 2.2 s the first wave of two enemies has arrived.
        g.Wait(2.2f);
        Assert.Equal(2, GameManager.AllEnemy.Count);
        Assert.Equal("Wave 1", g.Text("TextWave"));
        Hand.Fight(g, () => Ui.On("SystemWin"));
        Assert.Equal("Wave 3", g.Text("TextWave"));
        // Seven kills over three waves at 10 exp each give 70. Clearing the stage sets key_stage
        // to 1, moves stage to 1 and ticks mission 5.
        Assert.Equal(7, GameManager.progressMission[0]);
        Assert.Equal(70, GameManager.Exp);
        Assert.True(GameManager.coinDrop > 0);
        Assert.Equal("7", g.Text("SystemWin(Clone)/Board/TextKill"));
        Assert.Equal(1, GameManager.key_stage);
        Assert.Equal(1, GameManager.stage);
        Assert.Equal(1, GameManager.progressMission[5]);
    }

    [Fact]
    public void BossStageBossFightDropsAndWin()
    {
        Hand.Strong();
        GameManager.idWp = 2;
        GameManager.levelWeapon[2] = 20;
        // Stage 60 is Boss 1 and shows no wave count.
        GameHost g = Hand.Play(60);
        Assert.Equal("Boss 1", g.Text("TextStage"));
        Assert.Equal("", g.Text("TextMaxWave"));
        g.Wait(2.1f);
        Assert.Equal("Enemy21(Clone)", Assert.Single(GameManager.AllEnemy).name);
        // Mission 3 reaches 1 when the boss dies.
        Hand.Fight(g, () => GameManager.progressMission[3] == 1);
        g.Down("BtnLeft");
        g.Wait(1.5f);
        g.Up("BtnLeft");
        g.Wait(3f);
        Assert.Equal("Boss 1 Complete", g.Text("Board/TextStage"));
        // No Next button after a boss win.
        Assert.False(Ui.On("BtnNext"));
        g.Wait(5f);
        // After 5 s no coin pickup is left on screen. Drops reach at least 6 × 65 = 390 coins and
        // 2 gems.
        Assert.False(Ui.On("Coin(Clone)"));
        Assert.True(GameManager.coinDrop >= 6 * 65 && GameManager.gemDrop >= 2);
        // A boss win neither advances the stage nor unlocks a normal stage.
        Assert.Equal(60, GameManager.stage);
        Assert.Equal(0, GameManager.key_stage);
    }

    [Fact]
    public void BossFrozenMidAttackAttacksAgain()
    {
        Hand.Strong();
        GameHost g = Hand.Play(65);
        g.Wait(2.2f);
        EnemyController boss = Hand.Foes().Single();
        SkeletonAnimation body = boss.GetComponent<SkeletonAnimation>();
        // Waits up to 10 s for either attack animation, then freezes the boss mid-attack. After
        // 3.1 s the boss must leave idle within 5 s.
        for (int i = 0; i < 100 && body.AnimationName != "attack1" && body.AnimationName != "attack2"; i++) g.Wait(0.1f);
        boss.Ice();
        g.Wait(3.1f);
        for (int i = 0; i < 50 && body.AnimationName == "idle"; i++) g.Wait(0.1f);
        Assert.NotEqual("idle", body.AnimationName);
    }

    [Fact]
    public void LastBossTypeTakesStageStatsOnANormalStage()
    {
        GameHost g = Hand.Play(3);
        // Enemy 26 is spawned on normal stage 3 and given type 29. One 0.05 s step later it has
        // 12000 × 1.4 = 16800 health and 320 damage.
        EnemyController boss = UnityEngine.Object.Instantiate((GameObject)Resources.Load("Enemy/26")).GetComponent<EnemyController>();
        boss.typeOfEnemy = 29;
        g.Wait(0.05f);
        Assert.Equal(12000 * 1.4f, boss.HealthMaxEnemy);
        Assert.Equal(320, boss.damageEnemy);
    }

    [Fact]
    public void EndlessModeSpawnsBurstsOfTougherFoes()
    {
        Hand.Strong();
        GameHost g = Hand.Play(66);
        Assert.Equal("Black Hole", g.Text("TextStage"));
        // Stage 66, Black Hole, has one foe at 2.05 s and eight by 2.85 s. Each has 36000 to
        // 104000 health (450 × 80 to 1300 × 80), and no more spawn in the next 5 s.
        g.Wait(2.05f);
        Assert.Single(GameManager.AllEnemy);
        g.Wait(0.8f);
        Assert.Equal(8, GameManager.AllEnemy.Count);
        Assert.All(Hand.Foes(), e => Assert.InRange(e.HealthMaxEnemy, 450 * 80, 1300 * 80));
        g.Wait(5f);
        Assert.Equal(8, GameManager.AllEnemy.Count);
    }

    [Fact]
    public void PauseBoardContinueSoundMusicReplayMenu()
    {
        GameHost g = Hand.Play(0);
        // Pausing stops scaled time and hides the joystick. No wave arrives within 3 s, though
        // unpaused the first wave is there by 2.2 s.
        g.Tap("BtnPause");
        Assert.Equal(0, Time.timeScale);
        Assert.False(Ui.On("Joystick"));
        g.Wait(3f);
        Assert.Empty(GameManager.AllEnemy);
        g.Tap("BtnSound");
        g.Tap("BtnMusic");
        // Each toggle writes 0 and shows its off icon. Sound off mutes the UI's AudioSource, and
        // turning music back on clears its icon.
        Assert.Equal(0, GameManager.key_sound);
        Assert.Equal(0, GameManager.key_music);
        Assert.True(Ui.On("OffSound") && Ui.On("OffMusic"));
        Assert.True(g.Find("UIGamePlay").GetComponent<AudioSource>().mute);
        g.Tap("BtnMusic");
        Assert.Equal(1, GameManager.key_music);
        Assert.False(Ui.On("OffMusic"));
        // Continue leaves time stopped at first and restores scale 1 within 0.3 s.
        g.Tap("BtnContinue");
        Assert.Equal(0, Time.timeScale);
        g.Wait(0.3f);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Ui.On("systemPause(Clone)"));
        Assert.True(Ui.On("Joystick"));
        Assert.False(g.Find("UIGamePlay").GetComponent<AudioSource>().mute);
        g.Tap("BtnPause");
        // Replay passes through its loading scene and is back at Stage 1 within 2.6 s. Menu leads
        // to the shop with time scale back at 1.
        g.Tap("BtnReplay");
        Assert.Equal("LoadingGamePlay", Ui.Scene());
        g.Wait(2.6f);
        Assert.Equal("GamePlay", Ui.Scene());
        Assert.Equal("Stage 1", g.Text("TextStage"));
        g.Tap("BtnPause");
        g.Tap("BtnMenu");
        Assert.Equal("LoadingShop", Ui.Scene());
        g.Wait(2.6f);
        Assert.Equal(("Shop", 1f), (Ui.Scene(), Time.timeScale));
    }

    /// <summary>
    /// A first clear (bonusStage 0) pays 3000 coins and 15 gems; a repeat pays 500 and 3. Either
    /// way bonusStage becomes 1. Next loads stage 1, Replay keeps stage 0, and Home goes to the
    /// shop with stage 1.
    /// </summary>
    [Theory]
    [InlineData(0, "BtnNext", 3000, 15, "LoadingGamePlay", 1)]
    [InlineData(1, "BtnReplay", 500, 3, "LoadingGamePlay", 0)]
    [InlineData(1, "BtnHome", 500, 3, "LoadingShop", 1)]
    public void WinScreenRewardsAndButtons(int cleared, string button, int coins, int gems, string scene, int stage)
    {
        Hand.Strong();
        GameManager.bonusStage[0] = cleared;
        GameHost g = Hand.Play(0);
        Hand.Fight(g, () => Ui.On("SystemWin"));
        Assert.Equal("Stage 1 Complete", g.Text("Board/TextStage"));
        Assert.Equal(coins.ToString(), g.Text("TextCoin"));
        Assert.Equal(gems.ToString(), g.Text("TextGem"));
        // Drops are shown apart from the reward and both are added to the totals.
        Assert.Equal("(+" + GameManager.coinDrop + ")", g.Text("TextCoinDrop"));
        Assert.Equal(coins + GameManager.coinDrop, GameManager.totalCoin);
        Assert.Equal(gems + GameManager.gemDrop, GameManager.totalGem);
        Assert.Equal(1, GameManager.bonusStage[0]);
        g.Tap(button);
        Assert.Equal(scene, Ui.Scene());
        Assert.Equal(stage, GameManager.stage);
    }

    /// <summary>
    /// Stage index 59 is shown as Stage 60, and 66 is Black Hole. The hero never fights, so the
    /// loop waits up to 30 s more for the lose board.
    /// </summary>
    [Theory]
    [InlineData(59, "BtnReplay", "Stage 60 Failed", "LoadingGamePlay")]
    [InlineData(66, "BtnHome", "Black Hole Failed", "LoadingShop")]
    public void LoseScreenAndButtons(int stage, string button, string title, string scene)
    {
        GameHost g = Hand.Play(stage);
        g.Wait(2f);
        for (int i = 0; i < 120 && !Ui.On("SystemLose"); i++) g.Wait(0.25f);
        Assert.Equal(title, g.Text("Board/TextStage"));
        Assert.Equal("0", g.Text("TextCoin"));
        Assert.Equal("0", g.Text("TextGem"));
        Assert.Equal("0", g.Text("TextKill"));
        Assert.False(Ui.On("Joystick"));
        // A loss ticks mission 6, plays the lose sound and leaves the stage unchanged.
        Assert.Equal(1, GameManager.progressMission[6]);
        Assert.Contains(AudioController.Instance.source.Played, p => p.clip.name == "lose");
        g.Tap(button);
        Assert.Equal(scene, Ui.Scene());
        Assert.Equal(stage, GameManager.stage);
    }
}
