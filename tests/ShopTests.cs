/*
 * Exercises the shop opened from the hub: tab switching, the stat panel, and buying and upgrading
 * weapons, guns, skins and pets with gems or coins, including refusal when funds fall short. xUnit
 * builds a new instance for each test, so the constructor marks the tutorial finished and sets
 * countPack before every test. Each test then presets currency or levels in GameManager before
 * opening the hub. Shop opens the hub, taps btnShop, waits 0.6 seconds for the panel and
 * optionally picks a tab. Red checks for the pure red flash that a failed purchase gives a
 * currency counter, alongside the "error" sound.
 */
using System;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    public ShopTests() { GameManager.Tutorial = 5; GameManager.countPack = 1; }

    static GameHost Shop(string tab = null)
    {
        GameHost g = Ui.Hub();
        g.Tap("btnShop");
        g.Wait(0.6f);
        if (tab != null) g.Tap(tab);
        return g;
    }

    /// <summary>
    /// Exact colour comparison, so any tint other than full red counts as not flashing.
    /// </summary>
    static bool Red(GameHost g, string counter) => g.Find(counter).GetComponent<tk2dTextMesh>().color == new Color(1, 0, 0, 1);

    [Fact]
    public void ShopTabsSwapPagesAndStats()
    {
        GameHost g = Shop();
        Assert.False(Ui.On("btnShop"));
        Assert.True(Ui.On("btnBack"));
        // The open shop panel sits at y 0.2; after btnBack it slides to -4. Both are compared to
        // two decimals.
        Assert.Equal(0.2f, g.Find("Shop").transform.localPosition.y, 2);
        Assert.True(Ui.On("ShopWeapon") && Ui.On("PreviewWeapon"));
        // Tap throws ArgumentException on the tab that is already active.
        Assert.Throws<ArgumentException>(() => g.Tap("tabWeapon"));
        Assert.Equal(("120", "None", "3000"), (g.Text("infoDamage"), g.Text("infoLast"), g.Text("infoHp")));

        g.Tap("tabGun");
        Assert.True(Ui.On("ShopGun") && Ui.On("PreviewGun") && !Ui.On("ShopWeapon") && !Ui.On("PreviewWeapon"));
        // For guns, infoLast shows the bullet count of 8 with the numberbullet icon.
        Assert.Equal(("130", "8", "numberbullet"), (g.Text("infoDamage"), g.Text("infoLast"), g.Sprite("iconLast")));
        g.Tap("tabSkin");
        // The skin tab keeps the gun preview and its damage figure.
        Assert.True(Ui.On("ShopSkin") && Ui.On("PreviewGun") && !Ui.On("ShopGun"));
        Assert.Equal("130", g.Text("infoDamage"));

        g.Tap("btnBack");
        g.Wait(0.8f);
        Assert.True(Ui.On("btnShop") && !Ui.On("btnBack"));
        Assert.Equal(-4f, g.Find("Shop").transform.localPosition.y, 2);
    }

    /// <summary>
    /// Each row gives a skin id, that skin's level, a pet id (-1 for none), the hub stat to read
    /// and the text expected. For example, skin 5 at level 1 with pet 2 shows a damage of 300.
    /// </summary>
    [Theory]
    [InlineData(5, 1, 2, "infoDamage", "300")]
    [InlineData(2, 1, 1, "infoHp", "4860")]
    [InlineData(0, 4, -1, "infoAtkSpeed", "1.2")]
    [InlineData(1, 1, -1, "infoCrit", "10%")]
    public void StatsAddSkinAndPetBonuses(int skin, int level, int pet, string stat, string shown)
    {
        GameManager.idSkin = skin;
        GameManager.levelSkin[skin] = level;
        GameManager.idPet = pet;
        Assert.Equal(shown, Ui.Hub().Text(stat));
    }

    [Fact]
    public void WeaponBuyWithGemsUpgradeWithCoinsShortOfGems()
    {
        // 150 gems buy weapon 1 for 140, leaving 10. 3000 coins pay its 2500 upgrade, leaving 500,
        // and progressMission[9] reaches 2 after the buy and the upgrade. Weapon 2 then fails on
        // the 10 remaining gems.
        GameManager.totalGem = 150;
        GameManager.totalCoin = 3000;
        GameHost g = Shop();
        g.Tap("UpgradeWeapon1");
        g.Wait(0.6f);
        Assert.Equal(("Buy", "140", "gem"), (g.Text("btnUpgrade/label"), g.Text("btnUpgrade/price"), g.Sprite("coinOrGem")));
        Assert.False(Ui.On("Next"));
        g.Tap("btnUpgrade");
        Assert.Equal((1, 10, 1), (GameManager.levelWeapon[1], GameManager.totalGem, GameManager.idWp));
        Assert.True(Ui.On("HeroWeapon1") && !Ui.On("HeroWeapon0"));
        Assert.Equal(("Upgrade", "2500", "coin copy"), (g.Text("btnUpgrade/label"), g.Text("btnUpgrade/price"), g.Sprite("coinOrGem")));

        g.Tap("btnUpgrade");
        Assert.Equal((2, 500, 2), (GameManager.levelWeapon[1], GameManager.totalCoin, GameManager.progressMission[9]));
        Assert.Equal("NUNCHAKU  LV 2", g.Text("Weapon1/name"));
        Assert.Equal(("Lv.2", "Lv.3"), (g.Text("levelNow"), g.Text("levelAfter")));
        g.Tap("btnCloseUpgrade");
        g.Wait(0.6f);
        Assert.False(Ui.On("DialogUpgrade(Clone)"));

        g.Tap("UpgradeWeapon2");
        g.Tap("btnUpgrade");
        Assert.Equal((0, 10), (GameManager.levelWeapon[2], GameManager.totalGem));
        Assert.Equal("error", Ui.LastSound());
        Assert.True(Red(g, "textGem"));
    }

    [Fact]
    public void WeaponEvolveToMaxClosesDialogAndLocksButton()
    {
        // At level 19 the card reads EVOLVE. Evolving costs 75 gems, which spends all 75 gems and
        // reaches level 20, the maximum. This closes the dialog, sets the label to MAX and makes
        // the button untappable.
        GameManager.levelWeapon[0] = 19;
        GameManager.totalGem = 75;
        GameHost g = Shop();
        Assert.Equal("EVOLVE", g.Text("UpgradeWeapon0/label"));
        g.Tap("UpgradeWeapon0");
        Assert.Equal(("Evolve", "75", "khung-5"), (g.Text("btnUpgrade/label"), g.Text("btnUpgrade/price"), g.Sprite("frameAfter")));
        g.Tap("btnUpgrade");
        Assert.Equal((20, 0), (GameManager.levelWeapon[0], GameManager.totalGem));
        Assert.False(Ui.On("DialogUpgrade(Clone)"));
        Assert.Equal(("MAX", "wp0_4"), (g.Text("UpgradeWeapon0/label"), g.Sprite("Weapon0/frame/icon")));
        Assert.Throws<ArgumentException>(() => g.Tap("UpgradeWeapon0"));
    }

    [Fact]
    public void UpgradeWithoutEnoughCoinsChangesNothing()
    {
        // 1000 coins are below the 1200 price, so nothing changes, the error sound plays and the
        // counter flashes red. The flash is gone within 0.3 seconds.
        GameManager.totalCoin = 1000;
        GameHost g = Shop();
        g.Tap("UpgradeWeapon0");
        g.Tap("btnUpgrade");
        Assert.Equal((1, 1000, 0), (GameManager.levelWeapon[0], GameManager.totalCoin, GameManager.progressMission[9]));
        Assert.Equal(("Lv.1", "1200"), (g.Text("levelNow"), g.Text("btnUpgrade/price")));
        Assert.Equal("error", Ui.LastSound());
        Assert.True(Red(g, "textCoin"));
        g.Wait(0.3f);
        Assert.False(Red(g, "textCoin"));
    }

    [Fact]
    public void GunPagePreviewShootsAndUpgradeEquips()
    {
        // Exactly 100 gems buy Gun1 and leave 0. Buying also equips it, so idGun becomes 1 and the
        // bullet count shows 12.
        GameManager.totalGem = 100;
        GameHost g = Shop("tabGun");
        Assert.True(Ui.On("HeroGun0"));
        Assert.Equal(("PISTOL  LV 1", "UNLOCK"), (g.Text("Gun0/name"), g.Text("UpgradeGun1/label")));
        g.Wait(0.3f);
        // After 0.3 seconds the preview hero has fired a bullet that sits to its right.
        Assert.True(g.Find("ShopBullet(Clone)").transform.position.x > g.Find("HeroGun0").transform.position.x);

        g.Tap("UpgradeGun1");
        Assert.Equal(("Buy", "100"), (g.Text("btnUpgrade/label"), g.Text("btnUpgrade/price")));
        g.Tap("btnUpgrade");
        Assert.Equal((1, 1, 0), (GameManager.levelGun[1], GameManager.idGun, GameManager.totalGem));
        Assert.True(Ui.On("HeroGun1") && !Ui.On("HeroGun0"));
        Assert.Equal(("12", "MP5  LV 1"), (g.Text("infoLast"), g.Text("Gun1/name")));
        g.Tap("btnCloseUpgrade");
        g.Wait(0.6f);
        // Tapping the Gun0 card re-equips the pistol without a dialog.
        g.Tap("Gun0");
        Assert.Equal(0, GameManager.idGun);
        Assert.True(Ui.On("HeroGun0") && !Ui.On("HeroGun1"));
        Assert.Equal("8", g.Text("infoLast"));
    }

    [Fact]
    public void SkinPageTriesOnBuysAndUpgrades()
    {
        // Tapping the Skin3 card only tries it on: the head attachment changes while idSkin stays
        // at -1. Buying for 630 of the 700 gems leaves 70 and equips the skin, and the 7000-coin
        // upgrade uses all 7000 coins.
        GameManager.totalGem = 700;
        GameManager.totalCoin = 7000;
        GameHost g = Shop("tabSkin");
        Func<string> head = () => g.Find("HeroWeapon0").GetComponent<SkeletonAnimation>().skeleton.FindSlot("head").Attachment.Name;
        Assert.False(Ui.On("Equiped"));
        Assert.Equal("Clothes/1Iron/Iron_Head", head());
        g.Tap("Skin3");
        Assert.Equal(-1, GameManager.idSkin);
        Assert.Equal("Clothes/4Daxua/Daxua__Head", head());

        g.Tap("UpgradeSkin3");
        Assert.Equal(("Buy", "630"), (g.Text("btnUpgrade/label"), g.Text("btnUpgrade/price")));
        g.Tap("btnUpgrade");
        Assert.Equal((1, 3, 70), (GameManager.levelSkin[3], GameManager.idSkin, GameManager.totalGem));
        Assert.Equal("Skin3", g.Find("Equiped").transform.parent.name);
        Assert.Equal(("Upgrade", "7000"), (g.Text("btnUpgrade/label"), g.Text("btnUpgrade/price")));
        g.Tap("btnUpgrade");
        Assert.Equal((2, 0), (GameManager.levelSkin[3], GameManager.totalCoin));
        Assert.Equal("ASSASSIN  LV 2", g.Text("Skin3/name"));
    }

    [Fact]
    public void PetsBoughtWithGemsOrStoreThenEquippedAndPotions()
    {
        GameManager.totalGem = 1000;
        GameHost g = Shop("tabPet");
        // The first tap buys pet 0 for 500 gems without equipping it, the second tap equips it,
        // and a third tap throws because the button reads EQUIPED.
        g.Tap("BuyPet0");
        Assert.Equal((1, -1, 500), (GameManager.levelPet[0], GameManager.idPet, GameManager.totalGem));
        Assert.Equal("EQUIP", g.Text("BuyPet0/label"));
        g.Tap("BuyPet0");
        Assert.Equal(0, GameManager.idPet);
        Assert.Equal("EQUIPED", g.Text("BuyPet0/label"));
        Assert.Throws<ArgumentException>(() => g.Tap("BuyPet0"));
        Assert.True(Ui.On("PetPreview0"));

        // Pet 1 is refused with the remaining 500 gems, while pet 2 is paid through Store.PayNext
        // rather than with gems.
        g.Tap("BuyPet1");
        Assert.Equal((0, 500), (GameManager.levelPet[1], GameManager.totalGem));
        Assert.Equal("error", Ui.LastSound());
        Store.PayNext = true;
        g.Tap("BuyPet2");
        Assert.Equal(1, GameManager.levelPet[2]);
        Assert.Equal("EQUIP", g.Text("BuyPet2/label"));
        // One potion costs 15 gems: 500 becomes 485, and the HP count becomes 1.
        g.Tap("btnBuyHp");
        Assert.Equal((485, 1, "1"), (GameManager.totalGem, GameManager.totalHP, g.Text("textHp")));
    }
}
