/*
 * Drives combat through the screen. Each test sets saved progress in GameManager, opens a stage
 * with Hand.Play, then taps or holds buttons and advances game time through the GameHost before it
 * reads texts, clip rects, played sounds and enemy fields. The static helpers read the hero's
 * height, the health bar, the list of played clips and the hero's maximum health; the last is read
 * by reflection because PlayerController keeps that field non-public. Enemy health is read from
 * HealthMaxEnemy, which hits lower, so the tests treat it as current health.
 */
using System;
using System.Linq;
using System.Reflection;
using Spine;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
    static float HeroY(GameHost g) => g.Find("Player").transform.position.y;
    /// <summary>
    /// The player's bar is full at clip x 0 and goes negative as health is lost, so any value below
    /// 0 means the hero was hit.
    /// </summary>
    static float HealthBar(GameHost g) => g.Find("HealthBar").GetComponent<tk2dClippedSprite>().ClipRect.x;
    static bool Played(string clip) => AudioController.Instance.source.Played.Any(p => p.clip.name == clip);
    /// <summary>
    /// Names must match exactly, so instantiated copies have to be searched with the "(Clone)"
    /// suffix that Unity adds.
    /// </summary>
    static GameObject[] All(string name) => Engine.AllObjects().Where(o => o.name == name).ToArray();
    static float MaxHealth(GameHost g) => (float)typeof(PlayerController)
        .GetField("HealthMaxPlayer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g.Find("Player").GetComponent<PlayerController>());

    [Fact]
    public void SkillCooldownTurnsItsButtonOffAndLocksOtherActions()
    {
        GameHost g = Hand.Play(0);
        // On a fresh save the third skill button is not shown.
        Assert.False(Ui.On("BtnSkill3"));
        g.Tap("BtnSkill1");
        Assert.Equal("13", g.Text("BtnSkill1/Cooldown/TextCooldown"));
        // A button that is cooling down refuses the tap, and GameHost.Tap reports the refusal as
        // ArgumentException.
        Assert.Throws<ArgumentException>(() => g.Tap("BtnSkill1"));
        g.Tap("BtnSkill2");
        g.Tap("BtnJump");
        g.Wait(0.3f);
        // Skill 2 and the jump were both tapped during skill 1's action. No cooldown object
        // appears and the hero stays at y -2.05, so both taps were ignored.
        Assert.Throws<ArgumentException>(() => g.Find("BtnSkill2/Cooldown"));
        Assert.Equal(-2.05f, HeroY(g), 2);
        g.Wait(1f);
        // One second later the lock is over, and a jump lifts the hero above -1.5.
        g.Tap("BtnJump");
        g.Wait(0.3f);
        Assert.True(HeroY(g) > -1.5f);
        g.Wait(6f);
        // By now 0.3 + 1 + 0.3 + 6 = 7.6 s have passed since the tap. 13 - 7.6 = 5.4 is shown as
        // 6, so the count rounds up.
        Assert.Equal("6", g.Text("BtnSkill1/Cooldown/TextCooldown"));
        g.Wait(5.9f);
        // At 13.5 s after the first tap the cooldown object is gone, and a new tap restarts the
        // count at 13.
        Assert.Throws<ArgumentException>(() => g.Find("BtnSkill1/Cooldown"));
        g.Tap("BtnSkill1");
        Assert.Equal("13", g.Text("BtnSkill1/Cooldown/TextCooldown"));
    }

    [Fact]
    public void HitsRollEightyToFullDamageAndCritsAddHalf()
    {
        // Skin 1 at level 10 gives a full hit of 340. Plain hits land between 80% and 100% (272 to
        // 340), and crits add half (408 to 510).
        GameManager.idSkin = 1;
        GameManager.levelSkin[1] = 10;
        GameHost g = Hand.Play(0);
        bool plain = false, crit = false;
        // Fight strikes with this action until both a plain hit and a crit have been seen. A crit
        // is recognised by a BloodCrit effect that was not there before the attack.
        Hand.Fight(g, () => plain && crit, () =>
        {
            var hp = Hand.Foes().ToDictionary(e => e, e => e.HealthMaxEnemy);
            var old = All("BloodCrit(Clone)");
            g.Tap("BtnAttack");
            g.Wait(0.6f);
            bool c = All("BloodCrit(Clone)").Except(old).Any();
            // Only enemies whose health changed are counted. The e check skips enemies destroyed
            // in the meantime, because a destroyed Unity object compares false.
            foreach (EnemyController e in hp.Keys.Where(e => e && e.HealthMaxEnemy != hp[e]))
            {
                if (c) Assert.InRange(hp[e] - e.HealthMaxEnemy, 408, 510);
                else Assert.InRange(hp[e] - e.HealthMaxEnemy, 272, 340);
                Assert.True(Ui.On("Combo"));
                crit |= c;
                plain |= !c;
            }
        });
        Assert.True(plain && crit);
        // 3.1 s after the last hit, the combo counter is hidden.
        g.Wait(3.1f);
        Assert.False(Ui.On("Combo"));
    }

    [Fact]
    public void DodgeShowsMissWhileOtherHitsLand()
    {
        // Skin 7 at level 10 lets the hero dodge. The loop waits up to 60 s (240 × 0.25) for a
        // MISS text, and a health bar below 0 shows that other hits still got through.
        GameManager.idSkin = 7;
        GameManager.levelSkin[7] = 10;
        GameHost g = Hand.Play(0);
        for (int i = 0; i < 240 && !Ui.On("TextMeshMiss(Clone)"); i++) g.Wait(0.25f);
        Assert.Equal("MISS", g.Text("TextMeshMiss(Clone)/Text"));
        Assert.True(HealthBar(g) < 0);
    }

    /// <summary>
    /// Row one: 95 exp plus one kill crosses to level 2, and the expected 0 means nothing carries
    /// over. Row two: pet 0 is shown and the kill gives 12 exp, against 10 per kill in the
    /// stage-win test. Row three: at level 60 the hero gains neither a level nor exp.
    /// </summary>
    [Theory]
    [InlineData(1, 95, -1, 2, 0)]
    [InlineData(1, 0, 0, 1, 12)]
    [InlineData(60, 0, -1, 60, 0)]
    public void KillGivesExpAndLevelsUp(int level, int exp, int pet, int wantLevel, int wantExp)
    {
        GameManager.levelPlayer = level;
        GameManager.Exp = exp;
        GameManager.idPet = pet;
        GameHost g = Hand.Play(0);
        Assert.Equal(pet == 0, Ui.On("Pet0(Clone)"));
        // Maximum health is read before the fight, because it rises only when the hero levels up.
        float health = MaxHealth(g);
        // Mission 0 counts kills, so the fight stops after the first kill.
        Hand.Fight(g, () => GameManager.progressMission[0] > 0);
        Assert.Equal(wantLevel > level, MaxHealth(g) > health);
        Assert.Equal(wantLevel, GameManager.levelPlayer);
        Assert.Equal(wantExp, GameManager.Exp);
        Assert.Equal(wantLevel.ToString(), g.Text("TextLevel"));
        Assert.Equal(wantLevel > level, Played("levelUp"));
    }

    [Fact]
    public void AttackPetLasersFoesWithoutBuildingTheCombo()
    {
        GameManager.idPet = 2;
        GameHost g = Hand.Play(0);
        // 2.2 s lets the first wave arrive. The loop then waits up to 20 s for the pet's laser
        // sound.
        g.Wait(2.2f);
        for (int i = 0; i < 80 && !Played("lazePet"); i++) g.Wait(0.25f);
        // Enemy bars are offset the other way from the player's: a positive x means health was
        // lost.
        Assert.Contains(Hand.Foes(), e => e.ClipHealthEnemy.ClipRect.x > 0);
        // Laser damage does not raise the combo counter.
        Assert.False(Ui.On("Combo"));
    }

    [Fact]
    public void BomberFrozenIntoItsRushStillBlowsUp()
    {
        GameHost g = Hand.Play(0);
        // Enemy 11 is spawned 2 units to the hero's right and added to AllEnemy by hand, so that
        // Foes lists it.
        GameObject go = UnityEngine.Object.Instantiate((GameObject)Resources.Load("Enemy/11"), g.Find("Player").transform.position + Vector3.right * 2, Quaternion.identity);
        GameManager.AllEnemy.Add(go);
        EnemyController bomber = go.GetComponent<EnemyController>();
        // Half a second lets it start its rush before Ice freezes it. The hit takes half its
        // health, and after 5 s the object must be destroyed (Unity's bool check is false).
        g.Wait(0.5f);
        bomber.Ice();
        bomber.Hit_Player((int)(bomber.HealthMaxEnemy / 2), 0, false, false, false);
        g.Wait(5f);
        Assert.False(bomber);
    }

    [Fact]
    public void PotionRefillsHealthWhileAnyAreLeft()
    {
        GameManager.totalHP = 1;
        GameHost g = Hand.Play(0);
        Assert.Equal("1", g.Text("TextHP"));
        for (int n = 0; n < 2; n++)
        {
            // Waits up to 60 s for the hero to be hurt before trying the potion.
            for (int i = 0; i < 240 && HealthBar(g) == 0; i++) g.Wait(0.25f);
            g.Tap("BtnHp");
            // The first tap uses the only potion and refills the bar to 0. The second tap finds
            // none left, so the bar stays below 0 and both counts stay 0.
            Assert.Equal(n == 0, HealthBar(g) == 0);
            Assert.Equal(0, GameManager.totalHP);
            Assert.Equal("0", g.Text("TextHP"));
        }
    }

    /// <summary>
    /// Stage 0 is a normal stage. Stage 60 is the first boss stage, where a gun hit shows a shield
    /// instead of taking health.
    /// </summary>
    [Theory]
    [InlineData(0, true)]
    [InlineData(60, false)]
    public void GunHitHurtsButBossStagesShieldIt(int stage, bool hurts)
    {
        GameHost g = Hand.Play(stage);
        // The first tap swaps to the gun, which shows the bullet panel.
        g.Tap("BtnGun");
        Assert.True(Ui.On("SystemBullet"));
        g.Wait(2.6f);
        EnemyController foe = null;
        float hp = 0;
        // One shot at the foe nearest along x ends the fight loop and leaves 7 of 8 bullets.
        Hand.Fight(g, () => foe != null, () =>
        {
            foe = Hand.Foes().OrderBy(e => Mathf.Abs(e.transform.position.x - g.Find("Player").transform.position.x)).First();
            hp = foe.HealthMaxEnemy;
            g.Tap("BtnGun");
            g.Wait(0.3f);
        });
        Assert.Equal("7 / 8", g.Text("TextBullet"));
        Assert.Equal(hurts, foe.HealthMaxEnemy < hp);
        Assert.Equal(!hurts, Ui.On("shield(Clone)"));
    }

    [Fact]
    public void MagazineEmptiesThenRefillsAndAttackPutsGunAway()
    {
        GameHost g = Hand.Play(0);
        // Fires until the empty-gun sound plays, at most 30 shots.
        for (int i = 0; i < 30 && !Played("errorGun"); i++)
        {
            g.Tap("BtnGun");
            g.Wait(0.45f);
        }
        Assert.Equal("0 / 8", g.Text("TextBullet"));
        // Within 1.6 s exactly one bullet comes back, and the icons show one bullet.
        for (int i = 0; i < 16 && g.Text("TextBullet") == "0 / 8"; i++) g.Wait(0.1f);
        Assert.Equal("1 / 8", g.Text("TextBullet"));
        Assert.True(Ui.On("Bullet0") && !Ui.On("Bullet1"));
        // Attacking swaps back to the fist and hides the bullet panel.
        g.Tap("BtnAttack");
        Assert.False(Ui.On("SystemBullet"));
    }

    [Fact]
    public void SwapsWhileStunnedLeaveTheHeroFreeToMove()
    {
        GameHost g = Hand.Play(0);
        PlayerController hero = g.Find("Player").GetComponent<PlayerController>();
        // Sock stuns the hero. Swapping weapons and attacking during the stun must not leave the
        // controls locked, so after the last swap the right arrow still moves the hero.
        hero.Sock();
        g.Tap("BtnGun");
        g.Wait(0.6f);
        g.Tap("BtnAttack");
        g.Wait(2f);
        g.Tap("BtnGun");
        g.Wait(1f);
        float x = hero.transform.position.x;
        g.Down("BtnRight");
        g.Wait(0.5f);
        Assert.True(hero.transform.position.x > x);
    }

    [Fact]
    public void GunSixChargesWhileHeldAndFiresItsHeavyShot()
    {
        // Gun index 5 at level 1 does 255 per bullet and holds a 4-bullet magazine.
        GameManager.idGun = 5;
        GameManager.levelGun[5] = 1;
        GameHost g = Hand.Play(0);
        g.Tap("BtnGun");   // gun 6 reads the pointer of the frame before: this touch only brings it over the button
        g.Tap("BtnGun");
        g.Wait(0.4f);
        g.Tap("BtnGun");
        g.Wait(0.2f);
        Assert.Equal(255, All("BulletRM1(Clone)").Single().GetComponent<BulletController>().damageBullet);
        g.Wait(0.6f);
        Assert.Equal("4 / 4", g.Text("TextBullet"));
        // Holding for 2.1 s fills the charge bar (x 0). Releasing fires all four bullets as one
        // heavy shot of 255 × 4 / 2 = 510 and returns the bar to -1.
        g.Down("BtnGun");
        g.Wait(2.1f);
        Assert.Equal(0f, g.Find("PowerGun6").GetComponent<tk2dClippedSprite>().ClipRect.x);
        g.Up("BtnGun");
        g.Wait(0.2f);
        Assert.Equal("0 / 4", g.Text("TextBullet"));
        Assert.Equal(255 * 4 / 2, All("BulletRM2(Clone)").Single().GetComponent<BulletController>().damageBullet);
        Assert.Equal(-1f, g.Find("PowerGun6").GetComponent<tk2dClippedSprite>().ClipRect.x);
    }

    [Fact]
    public void GunSixChargedShotStillFiresWhenSlowed()
    {
        GameManager.idGun = 5;
        GameManager.levelGun[5] = 1;
        GameHost g = Hand.Play(0);
        g.Tap("BtnGun");
        g.Tap("BtnGun");
        g.Wait(1.2f);
        g.Find("Player").GetComponent<PlayerController>().Slow();
        g.Down("BtnGun");
        g.Wait(0.9f);
        g.Up("BtnGun");
        g.Wait(0.5f);
        Assert.Equal("0 / 4", g.Text("TextBullet"));
        // The expected value counts three bullets: 255 × 3 / 2 is 382 in integer division. So the
        // charged shot fires with what is left, even after a shorter hold while slowed.
        Assert.Equal(255 * 3 / 2, All("BulletRM2(Clone)").Single().GetComponent<BulletController>().damageBullet);
    }
}
