// Layout of the Resources prefabs opened from the hub and the shop (the tutorial pointer, the stage
// window, the missions, packs, coin and gem store, free gift and upgrade popups, the upgrade burst),
// the clothes atlases and the placeholder Spine data of the shop previews.
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;

public static partial class Layout
{
    static void RegisterPopups()
    {
        Prefab("Tutorial", MenuTutorial);
        Prefab("SelectMap/WindowStage", MenuWindowStage);
        Prefab("SelectMap/Mission", MenuMission);
        Prefab("SelectMap/SystemPack", MenuPack);
        Prefab("SelectMap/ShopCoinGem", MenuCoinGem);
        Prefab("SelectMap/SystemGift", MenuGift);
        Prefab("SelectMap/DialogUpgrade", MenuDialogUpgrade);
        Prefab("Eff/EffBtn", MenuEffBtn);
        Prefab("Layout/ShopBullet", MenuBullet);
        for (int i = 0; i < MenuClothesRegions.Length; i++)
        {
            string[] regions = MenuClothesRegions[i];
            Resources.Register("AtlasClothes/" + i, () => MenuAtlas(regions));
        }
    }

    static GameObject MenuTutorial()
    {
        GameObject tu = Sprite("Tutorial", null, "hand").gameObject;
        tu.AddComponent<TutorialController>();
        return tu;
    }

    // The stage window of one planet: ten stage buttons (open or locked) and a close button.
    static GameObject MenuWindowStage()
    {
        GameObject root = Node("WindowStage");
        root.AddComponent<WindowStageController>();
        GameObject board = Sprite("boardStage", root.transform, "board").gameObject;
        for (int i = 0; i < 10; i++)
        {
            GameObject stage = Button("Stage" + i, board.transform, null, "OnclickMyself", -3f + (i % 5) * 1.5f, 0.8f - (i / 5) * 1.6f).gameObject;
            StageController sc = stage.AddComponent<StageController>();
            sc.idStage = i;
            sc.textMeshStage = Text("textStage", stage.transform);
            sc.LockStage = Sprite("Lock", stage.transform, "lock").gameObject;
        }
        Button("btnCloseStage", board.transform, root, "OnclickClose", 4f, 2.5f);
        return root;
    }

    // The missions board: two tabs (missions, daily) each with its red dot, and a row per task with its
    // progress and its claim button.
    static GameObject MenuMission()
    {
        GameObject root = Node("Mission");
        SystemMissionController c = root.AddComponent<SystemMissionController>();
        c.board = Sprite("boardMission", root.transform, "board").gameObject;
        Transform b = c.board.transform;
        c.btnAll = new[]
        {
            Button("tabMission", b, root, "OnclickBtnAll", -2f, 3f, 0).gameObject,
            Button("tabDaily", b, root, "OnclickBtnAll", 2f, 3f, 1).gameObject,
        };
        // Tab 0 opens first: its sprite shows it chosen and its collider is off.
        c.btnAll[0].GetComponent<tk2dSprite>().SetSprite("Btn_2");
        c.btnAll[0].GetComponent<BoxCollider>().enabled = false;
        c.btnAll[1].GetComponent<tk2dSprite>().SetSprite("Btn_1");
        c.systemShopAll = new[] { Node("listMission", b), Node("listDaily", b) };
        c.systemShopAll[1].SetActive(false);
        c.textMeshMission = Enumerable.Range(0, 10).Select(i => MenuMissionRow("Mission" + i, c.systemShopAll[0].transform, root, "OnclickReceive", i)).ToArray();
        c.textMeshDaily = Enumerable.Range(0, 6).Select(i => MenuMissionRow("Daily" + i, c.systemShopAll[1].transform, root, "OnclickReceiveDaily", i)).ToArray();
        c.pointRed = Sprite("pointRedMission", c.btnAll[0].transform, "point red", 1f, 0.3f).gameObject;
        c.pointRed.AddComponent<PointRedController>();
        c.pointRed1 = Sprite("pointRedDaily", c.btnAll[1].transform, "point red", 1f, 0.3f).gameObject;
        c.pointRed1.AddComponent<PointRedController>();
        c.btnclose = Button("btnCloseMission", b, root, "OnclickClose", 4f, 3f).GetComponent<BoxCollider>();
        return root;
    }

    static tk2dTextMesh MenuMissionRow(string name, Transform list, GameObject root, string onClick, int i)
    {
        Transform row = Node(name, list, 0, 2.2f - i * 0.5f).transform;
        Button("btnReceive", row, root, onClick, 3f, 0, i);
        return Text("textProgress", row);
    }

    // The packs popup: one page per pack, paged with next and back, bought with pay.
    static GameObject MenuPack()
    {
        GameObject root = Node("SystemPack");
        SystemPackController c = root.AddComponent<SystemPackController>();
        c.board = Sprite("boardPack", root.transform, "board").gameObject;
        Transform b = c.board.transform;
        c.playerPack = Enumerable.Range(0, 4).Select(i => Sprite("packHero" + i, b, "pack" + i, -2f, 0).gameObject).ToArray();
        c.bonusPack = Enumerable.Range(0, 4).Select(i => Sprite("packBonus" + i, b, "bonus" + i, 2f, 0).gameObject).ToArray();
        c.spritePage = Enumerable.Range(0, 4).Select(i => Sprite("page" + i, b, "btn-1", -0.75f + i * 0.5f, -2.5f)).ToArray();
        c.textMeshtitle = Text("textTitle", b, "", 0, 3f);
        c.textMeshPrice = Text("textPrice", b, "", 0, -1.8f);
        c.btnPay = Button("btnPay", b, root, "OnclickPay", 0, -1.8f).gameObject;
        Button("btnNextPack", b, root, "OnclickNext", 4f, 0);
        Button("btnPrevPack", b, root, "OnclickBack", -4f, 0);
        c.btnclose = Button("btnClosePack", b, root, "OnclickClose", 4f, 3f).GetComponent<BoxCollider>();
        return root;
    }

    // The coin and gem store: four coin bundles and four gem bundles.
    static GameObject MenuCoinGem()
    {
        GameObject root = Node("ShopCoinGem");
        ShopCoinGemController c = root.AddComponent<ShopCoinGemController>();
        c.board = Sprite("boardStore", root.transform, "board").gameObject;
        Transform b = c.board.transform;
        for (int i = 0; i < 4; i++)
        {
            Button("BuyCoin" + i, b, root, "OnclickBuyCoin", -3f + i * 2f, 1f, i);
            Button("BuyGem" + i, b, root, "OnclickBuyGem", -3f + i * 2f, -1.5f, i);
        }
        c.btnclose = Button("btnCloseStore", b, root, "OnclickClose", 4f, 3f).GetComponent<BoxCollider>();
        return root;
    }

    // The free gift: one of coins, potion or gems, got by watching an ad.
    static GameObject MenuGift()
    {
        GameObject root = Node("SystemGift");
        SystemGiftController c = root.AddComponent<SystemGiftController>();
        c.board = Sprite("boardGift", root.transform, "board").gameObject;
        Transform b = c.board.transform;
        c.bonusCoin = Sprite("giftCoin", b, "coin").gameObject;
        c.bonusHP = Sprite("giftHp", b, "hp").gameObject;
        c.bonusGem = Sprite("giftGem", b, "gem").gameObject;
        c.bonusCoin.SetActive(false);
        c.bonusHP.SetActive(false);
        c.bonusGem.SetActive(false);
        c.textMesh = Text("textGift", b, "", 0, -1f);
        Button("btnWatch", b, root, "OnclickWatch", 0, -2.5f);
        c.btnclose = Button("btnCloseGift", b, root, "OnclickClose", 4f, 3f).GetComponent<BoxCollider>();
        return root;
    }

    // The upgrade dialog: the item now (left, or centred before it is bought) and after (the Next card).
    static GameObject MenuDialogUpgrade()
    {
        GameObject root = Node("DialogUpgrade");
        DialogUpgradeController c = root.AddComponent<DialogUpgradeController>();
        c.board = Sprite("boardUpgrade", root.transform, "board").transform;
        c.FrameItemNow = Sprite("frameNow", c.board, "khung-1", -1.5f, 1.4f);
        c.SpriteItemNow = Sprite("itemNow", c.FrameItemNow.transform);
        c.textMeshLevelNow = Text("levelNow", c.FrameItemNow.transform, "", 0, 0.8f);
        c.spriteInfoNow = MenuInfoIcons("iconNow", c.FrameItemNow.transform);
        c.textMeshInfoNow = MenuInfoTexts("infoNow", c.FrameItemNow.transform);
        c.Next = Node("Next", c.board);
        c.FrameItemAfter = Sprite("frameAfter", c.Next.transform, "khung-1", 1.5f, 1.4f);
        c.SpriteItemAfter = Sprite("itemAfter", c.FrameItemAfter.transform);
        c.textMeshLevelAfter = Text("levelAfter", c.FrameItemAfter.transform, "", 0, 0.8f);
        c.spriteInfoAfter = MenuInfoIcons("iconAfter", c.FrameItemAfter.transform);
        c.textMeshInfoAfter = MenuInfoTexts("infoAfter", c.FrameItemAfter.transform);
        c.btnUpgrade = Button("btnUpgrade", c.board, root, "OnclickUpgrade", 0, -2.5f).GetComponent<tk2dSprite>();
        c.textMeshUpgrade = Text("label", c.btnUpgrade.transform, "", 0, 0.15f);
        c.spriteCoinAndGem = Sprite("coinOrGem", c.btnUpgrade.transform, "gem", -0.4f, -0.2f);
        c.textMeshPrice = Text("price", c.btnUpgrade.transform, "", 0.2f, -0.2f);
        c.btnclose = Button("btnCloseUpgrade", c.board, root, "OnclickClose", 4f, 3f).GetComponent<BoxCollider>();
        return root;
    }

    static tk2dSprite[] MenuInfoIcons(string name, Transform parent)
    {
        return Enumerable.Range(0, 4).Select(i => Sprite(name + i, parent, "attack", -0.6f, -1f - i * 0.5f)).ToArray();
    }

    static tk2dTextMesh[] MenuInfoTexts(string name, Transform parent)
    {
        return Enumerable.Range(0, 4).Select(i => Text(name + i, parent, "", 0.2f, -1f - i * 0.5f)).ToArray();
    }

    // The burst shown on an upgrade: a one-shot tk2d animation that removes itself when done.
    static GameObject MenuEffBtn()
    {
        GameObject eff = Sprite("EffBtn", null, "effbtn").gameObject;
        tk2dSpriteAnimator anim = eff.AddComponent<tk2dSpriteAnimator>();
        anim.Library = new tk2dSpriteAnimation { clips = new[] { new tk2dSpriteAnimationClip { name = "effbtn", frameCount = 12, fps = 24 } } };
        anim.playAutomatically = true;
        eff.AddComponent<Completetk2dAnim>().anim = anim;
        return eff;
    }

    // The shop heroes' bullet (a prefab outside Resources, so under a private path): flies right and
    // is gone after BulletController's 0.7 s.
    static GameObject MenuPreviewBullet()
    {
        return (GameObject)Resources.Load("Layout/ShopBullet");
    }

    static GameObject MenuBullet()
    {
        GameObject go = Sprite("ShopBullet", null, "bullet").gameObject;
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        go.AddComponent<BulletController>();
        return go;
    }

    // The shop hero's Spine data: idle, and attack1 whose "attack" event fires the preview's shot;
    // the weapon slot and the clothes slots.
    static SkeletonDataAsset MenuPreviewSkeleton()
    {
        SkeletonDataAsset data = new SkeletonDataAsset().AddAnimation("idle", 1f).AddAnimation("attack1", 0.5f, ("attack", 0.25f));
        data.AddSlot("weapon");
        foreach (string slot in MenuClothesSlots)
            data.AddSlot(slot);
        return data;
    }

    static AtlasAsset MenuAtlas(string[] regions)
    {
        AtlasAsset atlas = new AtlasAsset();
        foreach (string region in regions)
            atlas.AddRegion(region);
        return atlas;
    }

    // The slots the clothes go on, in the order of EquipmentClothes' rows.
    static readonly string[] MenuClothesSlots = { "head", "neck", "neck2", "hand_front", "hand_back", "trim", "leg_front", "leg_back" };

    // The regions EquipmentClothes asks for, per skin 0..7 (AtlasClothes/0..7).
    static readonly string[][] MenuClothesRegions =
    {
        new[] { "Clothes/1Iron/Iron_Head", "Clothes/1Iron/Iron__Hand", "Clothes/1Iron/Iron_Leg" },
        new[] { "Clothes/2Hitle/Hitle_Head", "Clothes/2Hitle/Hitle_Neck", "Clothes/2Hitle/Hitle_Hand" },
        new[] { "Clothes/3UncleHo/UncleHo_Head", "Clothes/3UncleHo/UncleHo_Hand", "Clothes/3UncleHo/UncleHo_trim" },
        new[] { "Clothes/4Daxua/Daxua__Head", "Clothes/4Daxua/Daxua__hand", "Clothes/4Daxua/Daxua_Leg" },
        new[] { "Clothes/5Santa/Santa_Head", "Clothes/5Santa/Santa_Neck2", "Clothes/5Santa/Santa_Hand", "Clothes/5Santa/Santa_Leg" },
        new[] { "Clothes/6Hentai/Hentai_Head", "Clothes/6Hentai/Hentai_Neck", "Clothes/6Hentai/Hentai_trim", "Clothes/6Hentai/Hentai_Leg" },
        new[] { "Clothes/7Songoku/Songoku_Head", "Clothes/7Songoku/Songoku_Hand", "Clothes/7Songoku/Songoku_Leg" },
        new[] { "Clothes/8Sparta/Spa_head", "Clothes/8Sparta/Spa_neck", "Clothes/8Sparta/Spa_Hand", "Clothes/8Sparta/Spa_leg" },
    };
}
