// Layout of the hub scene "Shop": the planet map, the settings, the language picker, the counters
// and popup buttons, and the shop with its four pages and its previews.
using System.Linq;
using Spine;
using Spine.Unity;
using TMPro;
using UnityEngine;

public static partial class Layout
{
    /// <summary>
    /// Registers BuildShop as the builder of the "Shop" scene, then registers the popup prefabs
    /// from the same call, so the popups this hub opens are registered whenever the hub is.
    /// </summary>
    static void RegisterShop()
    {
        Scene("Shop", BuildShop);
        RegisterPopups();
    }

    /// <summary>
    /// Builds the hub under one root, "SelectMap", which carries SelectMapController. Most buttons
    /// are given root and a method name, so those strings (OnclickShop, OnClickRank and so on) must
    /// match the handler names exactly, including their differing case.
    /// </summary>
    static void BuildShop()
    {
        GameObject root = Node("SelectMap");
        Transform t = root.transform;
        SelectMapController map = root.AddComponent<SelectMapController>();
        map.pointMid = Node("pointMid", t).transform;

        // Counters and the popup buttons.
        map.textMeshCoin = Text("textCoin", t, "0", -1.5f, 4.5f);
        // The counters start at "0" and sit either side of the centre, at x -1.5 and 1.5. The
        // store button sits at x 3 beside them.
        map.textmeshGem = Text("textGem", t, "0", 1.5f, 4.5f);
        Button("btnShopCoinGem", t, root, "OnclickShopCoinGem", 3f, 4.5f);
        GameObject mission = Button("btnMission", t, root, "OnclickMission", 7.5f, 2f).gameObject;
        // The red dot is a child of the mission button, offset 0.3 up and right, so it moves and
        // hides with that button.
        map.pointRed = Sprite("pointRed", mission.transform, "point red", 0.3f, 0.3f).gameObject;
        map.pointRed.AddComponent<PointRedController>();
        // The right-hand column steps down by 1.5: mission at y 2, pack at 0.5 and gift at -1.
        map.packIcon = Button("btnPack", t, root, "OnclickPack", 7.5f, 0.5f).gameObject;
        map.Gift = Button("btnGift", t, root, "OnclickGift", 7.5f, -1f).gameObject;

        // Settings: sound, music and language drop out of the settings button and back.
        map.stbtn = Node("stbtn", t, -7.5f, 2.8f);
        // All four buttons are placed at stbtn's origin, so until something moves them they
        // overlap. Moving stbtn moves the whole group.
        Button("btnSetting", map.stbtn.transform, root, "OnclickSetting");
        map.btnSound = Button("btnSound", map.stbtn.transform, root, "OnclickSound").gameObject;
        map.btnMusic = Button("btnMusic", map.stbtn.transform, root, "OnclickMusic").gameObject;
        map.btnLanguage = Button("btnLanguage", map.stbtn.transform, root, "OpenSelectLanguage").gameObject;

        map.socialBtn = Node("socialBtn", t, -7.5f, 0);
        // These offsets are relative to socialBtn at (-7.5, 0), so the three buttons end up at
        // world y -1, -2 and -3.
        Button("btnRate", map.socialBtn.transform, root, "OnclickRate", 0, -1f);
        Button("btnRank", map.socialBtn.transform, root, "OnClickRank", 0, -2f);
        Button("btnFB", map.socialBtn.transform, root, "OnClickFB", 0, -3f);

        map.btnShop = Button("btnShop", t, root, "OnclickShop", 7.5f, -3.5f).gameObject;
        map.btnBack = Button("btnBack", t, root, "OnclickBack", 7.5f, 4.5f).gameObject;
        // The back button starts hidden. The shop button sits at the bottom of the right column.
        map.btnBack.SetActive(false);

        // The six planets (stages idMap*10 .. idMap*10+9), each with its boss button (stage 60 + idMap).
        for (int i = 0; i < 6; i++)
        {
            // Map1 reports to the hub, which also takes the tutorial pointer off it; the others to themselves.
            GameObject planet = i == 0
                ? Button("Map1", t, root, "OnclickMap1", -5f, 1f).gameObject
                : Button("Map" + (i + 1), t, null, "OnclickMap", -5f + i * 2f, i % 2 == 0 ? 1f : -1f).gameObject;
            // The planets zigzag: x is -5 + 2i and y alternates between 1 and -1. For example, i =
            // 3 gives Map4 at (1, -1) with sprite "planet4", so art numbers run 1..6 while idMap
            // runs 0..5.
            MapController mc = planet.AddComponent<MapController>();
            mc.idMap = i;
            mc.selectMap = map;
            mc.Planet = Sprite("Planet", planet.transform, "planet" + (i + 1)).gameObject;
            mc.textMeshStage = Text("textStage", planet.transform, "", 0, -0.8f);
            // The boss button's target is root, not the planet, and its argument is the boss
            // stage. For example, i = 2 passes 62.
            mc.stBoss = Button("Boss" + (i + 1), planet.transform, root, "OnclickBoss", 0, 0.8f, 60 + i).gameObject;
            // Only the first planet is kept on the hub, in Map1.
            if (i == 0) map.Map1 = planet.transform;
        }
        Button("btnEndless", t, root, "OnclickEndLess", 0, -3.5f);
        // DOWN is an empty marker at y -5, below the endless button at -3.5.
        map.DOWN = Node("DOWN", t, 0, -5f).transform;

        // The language picker and its confirmation, both hidden until asked for.
        GameObject picker = Node("LanguageDialog", t);
        LanguageDialogController ldc = picker.AddComponent<LanguageDialogController>();
        string[] langs = { "English", "Espanol", "Portuge", "Chinese", "Indonesia", "ThaiLand", "VietNam", "Korean", "Japan" };
        // The nine buttons form three columns (x -4, 0, 4 from i % 3) and three rows (y 2, 0.5, -1
        // from i / 3). For example, "Korean" at i = 7 lands at (0, -1) and calls "SelectKorean" on
        // the picker.
        for (int i = 0; i < langs.Length; i++)
            Button("lang" + langs[i], picker.transform, picker, "Select" + langs[i], -4f + (i % 3) * 4f, 2f - (i / 3) * 1.5f);
        Button("btnCloseLanguage", picker.transform, picker, "CloseDialog", 5.5f, 3.5f);
        // The confirmation is a sibling of the picker under the hub, not a child of it, so hiding
        // the picker does not hide the confirmation. The picker's controller reaches it through
        // dialogConfirm.
        GameObject confirm = Node("ConfirmLanguage", t);
        confirm.AddComponent<DialogConfirmLanguage>();
        Button("btnLanguageOk", confirm.transform, confirm, "OnclickOk", -1.5f, -1f);
        Button("btnLanguageCancel", confirm.transform, confirm, "OnclickCancel", 1.5f, -1f);
        confirm.SetActive(false);
        ldc.dialogConfirm = confirm;
        map._dialogLanguage = picker;
        // The picker is hidden only after the hub keeps its reference in _dialogLanguage.
        picker.SetActive(false);

        // The shop panel is built last and handed to the hub as map.Shop.
        map.Shop = MenuShopPanel(t, root);
    }

    // The shop: four tabs over four pages, the stats panel, the weapon and gun previews and the pets.
    // It waits below the screen (y -4) until the shop button slides it up.
    static GameObject MenuShopPanel(Transform parent, GameObject selectMap)
    {
        GameObject shop = Node("Shop", parent, 0, -4f);
        Transform t = shop.transform;
        ShopController sc = shop.AddComponent<ShopController>();
        sc.selectMapCon = selectMap;

        string[] tabs = { "Weapon", "Gun", "Skin", "Pet" };
        sc.btnShopAll = new GameObject[4];
        sc.textMeshTitle = new TextMeshPro[4];
        for (int i = 0; i < 4; i++)
        {
            // Each tab passes its index to OnclickBtnShopAll, at x -1, 1, 3 and 5. The tab order
            // Weapon, Gun, Skin, Pet is the same order as systemShopAll below, so tab i opens page
            // i. The titles are TextMeshPro, not tk2d, and show the name upper-cased, such as
            // "WEAPON".
            sc.btnShopAll[i] = Button("tab" + tabs[i], t, shop, "OnclickBtnShopAll", -1f + i * 2f, 3.5f, i).gameObject;
            sc.textMeshTitle[i] = Node("title", sc.btnShopAll[i].transform).AddComponent<TextMeshPro>();
            sc.textMeshTitle[i].text = tabs[i].ToUpper();
        }
        sc.Selected = Sprite("Selected", t, "tab select").transform;

        // Stats: 0 damage, 1 crit, 2 attack speed, 3 health, 4 dodge, 5 the weapon effect or gun bullets.
        string[] stats = { "infoDamage", "infoCrit", "infoAtkSpeed", "infoHp", "infoDodge", "infoLast" };
        // The stat texts run down from y 0.5 in steps of 0.5. infoLast, at index 5, reaches y -2,
        // which is the height of iconLast placed 0.6 to its left.
        sc.textMeshInfo = stats.Select((s, i) => Text(s, t, "", -4f, 0.5f - i * 0.5f)).ToArray();
        sc.spriteLastInfo = Sprite("iconLast", t, "attack", -4.6f, -2f);
        sc.textMeshLevel = Text("textLevel", t, "", -5f, 3f);

        // Previews: one hero per weapon (types 0..5) and one per gun (types 6..11; they shoot).
        SkeletonDataAsset data = MenuPreviewSkeleton();
        GameObject bullet = MenuPreviewBullet();
        GameObject previewWp = Node("PreviewWeapon", t, -6f, -1.5f);
        GameObject previewGun = Node("PreviewGun", t, -6f, -1.5f);
        GameObject[] bodiesWp = Enumerable.Range(0, 6).Select(i => MenuPreviewBody("HeroWeapon" + i, previewWp.transform, data, i, null)).ToArray();
        GameObject[] bodiesGun = Enumerable.Range(0, 6).Select(i => MenuPreviewBody("HeroGun" + i, previewGun.transform, data, 6 + i, bullet)).ToArray();
        sc.PlayerGunAndWp = new[] { previewWp, previewGun };

        // The three pet previews share one position and one PetPoint. Each has a "body" child
        // holding only a MeshRenderer, given as its child.
        GameObject point = Node("PetPoint", t, -4.5f, -2.5f);
        sc.Pets = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject pet = Node("PetPreview" + i, t, -5.5f, -1f);
            PetShopController ps = pet.AddComponent<PetShopController>();
            ps.point = point;
            ps.type = i;
            GameObject body = Node("body", pet.transform);
            body.AddComponent<MeshRenderer>();
            ps.child = new[] { body };
            sc.Pets[i] = pet;
        }

        // The page order here must stay in step with the tab order above. The skin page gets both
        // sets of bodies, so it can dress weapon and gun heroes alike.
        sc.systemShopAll = new[]
        {
            MenuWeaponPage(t, sc, bodiesWp),
            MenuGunPage(t, sc, bodiesGun),
            MenuSkinPage(t, sc, bodiesWp, bodiesGun),
            MenuPetPage(t, sc),
        };
        return shop;
    }

    static GameObject MenuWeaponPage(Transform parent, ShopController sc, GameObject[] bodies)
    {
        GameObject page = Node("ShopWeapon", parent);
        ShopWeaponController c = page.AddComponent<ShopWeaponController>();
        // MenuRows returns the rows in order, so index i of every array below refers to the same
        // row. stats[0..3] follow the names passed here: dmg, crit, atkSpeed, eff.
        MenuRow[] rows = MenuRows(page, "Weapon", 6, "OnclickWeapon", "dmg", "crit", "atkSpeed", "eff");
        c.ShopCon = sc;
        c.playerWp = bodies;
        c.btnWeapon = rows.Select(r => r.row).ToArray();
        c.btnUpgrade = rows.Select(r => r.upgrade).ToArray();
        c.textMeshUpgrade = rows.Select(r => r.label).ToArray();
        c.clipUpgrade = rows.Select(r => r.bar).ToArray();
        c.TextMeshName = rows.Select(r => r.name).ToArray();
        c.textMeshDmg = rows.Select(r => r.stats[0]).ToArray();
        c.textMeshCrit = rows.Select(r => r.stats[1]).ToArray();
        c.textMeshAtkSpeed = rows.Select(r => r.stats[2]).ToArray();
        c.textMeshEff = rows.Select(r => r.stats[3]).ToArray();
        c.spriteIcon = rows.Select(r => r.icon).ToArray();
        c.spriteFrame = rows.Select(r => r.frame).ToArray();
        MenuMarkers(page, out c.Selected, out c.Equiped, out c.scrollClip);
        page.SetActive(false);
        return page;
    }

    static GameObject MenuGunPage(Transform parent, ShopController sc, GameObject[] bodies)
    {
        GameObject page = Node("ShopGun", parent);
        ShopGunController c = page.AddComponent<ShopGunController>();
        // The rows are built as on the weapon page, with "bullet" as the fourth stat. Row clicks
        // use the handler name OnclickWeapon here too. Only the frames are handed to the
        // controller as sprites.
        MenuRow[] rows = MenuRows(page, "Gun", 6, "OnclickWeapon", "dmg", "crit", "atkSpeed", "bullet");
        c.ShopCon = sc;
        c.playerGun = bodies;
        c.btnGun = rows.Select(r => r.row).ToArray();
        c.btnUpgrade = rows.Select(r => r.upgrade).ToArray();
        c.textMeshUpgrade = rows.Select(r => r.label).ToArray();
        c.clipUpgrade = rows.Select(r => r.bar).ToArray();
        c.TextMeshName = rows.Select(r => r.name).ToArray();
        c.textMeshDmg = rows.Select(r => r.stats[0]).ToArray();
        c.textMeshCrit = rows.Select(r => r.stats[1]).ToArray();
        c.textMeshAtkSpeed = rows.Select(r => r.stats[2]).ToArray();
        c.textMeshBullet = rows.Select(r => r.stats[3]).ToArray();
        c.spriteFrame = rows.Select(r => r.frame).ToArray();
        MenuMarkers(page, out c.Selected, out c.Equiped, out c.scrollClip);
        page.SetActive(false);
        return page;
    }

    static GameObject MenuSkinPage(Transform parent, ShopController sc, GameObject[] bodiesWp, GameObject[] bodiesGun)
    {
        GameObject page = Node("ShopSkin", parent);
        ShopSkinController c = page.AddComponent<ShopSkinController>();
        // The skin page has eight rows. At a 0.9 step the last one (i = 7) sits at y 2.2 - 6.3 =
        // -4.1.
        MenuRow[] rows = MenuRows(page, "Skin", 8, "OnclickSkin", "dmg", "hp", "dodge", "special");
        c.ShopCon = sc;
        c.playerWp = bodiesWp;
        c.playerGun = bodiesGun;
        c.btnSkin = rows.Select(r => r.row).ToArray();
        c.btnUpgrade = rows.Select(r => r.upgrade).ToArray();
        c.textMeshUpgrade = rows.Select(r => r.label).ToArray();
        c.clipUpgrade = rows.Select(r => r.bar).ToArray();
        c.TextMeshName = rows.Select(r => r.name).ToArray();
        c.textMeshDmg = rows.Select(r => r.stats[0]).ToArray();
        c.textMeshHp = rows.Select(r => r.stats[1]).ToArray();
        c.textMeshDodge = rows.Select(r => r.stats[2]).ToArray();
        c.textMeshSpecial = rows.Select(r => r.stats[3]).ToArray();
        MenuMarkers(page, out c.Selected, out c.Equiped, out c.scrollClip);
        page.SetActive(false);
        return page;
    }

    // Pets (bought with gems, pet 2 through the store) and the health potion (15 gems).
    static GameObject MenuPetPage(Transform parent, ShopController sc)
    {
        GameObject page = Node("ShopPet", parent);
        ShopPetAndHpController c = page.AddComponent<ShopPetAndHpController>();
        c.ShopCon = sc;
        // The prices are shown as text exactly as written. The third, "0.99$", goes with pet 2,
        // the one bought through the store.
        string[] prices = { "500", "800", "0.99$" };
        c.btnPet = new GameObject[3];
        c.btnBuyEquip = new GameObject[3];
        c.textMeshPrice = new GameObject[3];
        c.textMeshBuyEquip = new tk2dTextMesh[3];
        for (int i = 0; i < 3; i++)
        {
            // The pet rows sit at y 2.2, 1.0 and -0.2. The potion continues the same 1.2 step at
            // -1.4. Each buy button passes its pet index to OnclickBuyEquipPet.
            c.btnPet[i] = Sprite("Pet" + i, page.transform, "equip", 2f, 2.2f - i * 1.2f).gameObject;
            GameObject buy = Button("BuyPet" + i, c.btnPet[i].transform, page, "OnclickBuyEquipPet", 2.2f, 0, i).gameObject;
            c.btnBuyEquip[i] = buy;
            c.textMeshPrice[i] = Text("price", buy.transform, prices[i]).gameObject;
            c.textMeshBuyEquip[i] = Text("label", buy.transform);
        }
        GameObject potion = Sprite("Potion", page.transform, "equip", 2f, -1.4f).gameObject;
        c.textMeshHP = Text("textHp", potion.transform, "0", -0.8f, 0);
        Button("btnBuyHp", potion.transform, page, "OnclickBuyHp", 2.2f, 0);
        // The pet page has one Equiped marker and, unlike the other pages, no Selected or
        // scrollClip.
        c.Equiped = Sprite("Equiped", page.transform, "equiped").transform;
        page.SetActive(false);
        return page;
    }

    // A page's markers: the selected row, the equipped row and the upgrade progress marker.
    static void MenuMarkers(GameObject page, out Transform selected, out Transform equiped, out Transform scrollClip)
    {
        // The three markers are created at the page's origin. The out parameters write straight
        // into the calling controller's fields.
        selected = Sprite("Selected", page.transform, "selected").transform;
        equiped = Sprite("Equiped", page.transform, "equiped").transform;
        scrollClip = Sprite("scrollClip", page.transform, "scroll").transform;
    }

    // One row of a shop page: the row button, its upgrade button (label and progress bar), the name,
    // the stat texts, the icon and the frame.
    class MenuRow
    {
        /// <summary>
        /// row and upgrade are buttons; label and name are texts. stats holds one text per stat
        /// name given to MenuRows. bar is the upgrade progress; icon sits inside frame.
        /// </summary>
        public GameObject row, upgrade;
        public tk2dTextMesh label, name;
        public tk2dTextMesh[] stats;
        public tk2dClippedSprite bar;
        public tk2dSprite icon, frame;
    }

    static MenuRow[] MenuRows(GameObject page, string item, int count, string onClickRow, params string[] statNames)
    {
        // The row button and its upgrade button both carry the row index i. Rows step down from y
        // 2.2 by 0.9. Stat text k sits at x -0.8 + 0.6k, so the fourth stat (k = 3) lands at 1.0.
        // The number of stats is the number of names passed in. Unlike MenuBar, this sets no clip
        // rect on the bar.
        MenuRow[] rows = new MenuRow[count];
        for (int i = 0; i < count; i++)
        {
            MenuRow r = rows[i] = new MenuRow();
            r.row = Button(item + i, page.transform, page, onClickRow, 2f, 2.2f - i * 0.9f, i).gameObject;
            Transform row = r.row.transform;
            r.upgrade = Button("Upgrade" + item + i, row, page, "OnclickUpgrade", 2.2f, 0, i).gameObject;
            r.label = Text("label", r.upgrade.transform);
            r.bar = Node("bar", r.upgrade.transform, 0, -0.3f).AddComponent<tk2dClippedSprite>();
            r.bar.SetSprite("bar");
            r.name = Text("name", row, "", -0.8f, 0.25f);
            r.stats = statNames.Select((s, k) => Text(s, row, "", -0.8f + k * 0.6f, -0.2f)).ToArray();
            r.frame = Sprite("frame", row, "khung-1", -1.4f, 0);
            r.icon = Sprite("icon", r.frame.transform, "blank");
        }
        return rows;
    }

    // A hero in the shop: a Spine skeleton dressed by EquipmentClothes, playing attack1 when shown.
    static GameObject MenuPreviewBody(string name, Transform parent, SkeletonDataAsset data, int type, GameObject bullet)
    {
        // Every body loops idle, takes clothes of type 1, and gets one clothes entry per slot in
        // MenuClothesSlots, with only slot1 set. For types 0..5 the weapon gets its own atlas of
        // five regions, "Weapon/<type>/0" to "/4". For example, type 2 uses "Weapon/2/3" for tier
        // 3. Gun types 6..11 get no EquipmentWeapon. The body starts inactive.
        GameObject body = Node(name, parent);
        SkeletonAnimation anim = body.AddComponent<SkeletonAnimation>();
        anim.skeletonDataAsset = data;
        anim.loop = true;
        anim.AnimationName = "idle";
        EquipmentClothes clothes = body.AddComponent<EquipmentClothes>();
        clothes.type = 1;
        clothes.attachments = MenuClothesSlots.Select(s => new EquipmentClothes.SlotRegionPair { slot1 = s }).ToArray();
        if (type < 6)
        {
            // A weapon hero shows its weapon's art for the weapon's tier (level / 5).
            EquipmentWeapon weapon = body.AddComponent<EquipmentWeapon>();
            weapon.typeOfWeapon = type;
            string[] regions = Enumerable.Range(0, 5).Select(k => "Weapon/" + type + "/" + k).ToArray();
            weapon.atlasAsset = MenuAtlas(regions);
            weapon.attachments = new[] { new EquipmentWeapon.SlotRegionPair { slot1 = "weapon", region = regions } };
        }
        PlayerShopController shooter = body.AddComponent<PlayerShopController>();
        shooter.type = type;
        shooter.bullet1 = bullet;
        body.SetActive(false);
        return body;
    }
}
