// Gameplay layout, part 2: the hero's weapon and gun skeletons (Wp/0..5, Gun/0..5), the pets (Pet/0..2), the hero's
// projectiles and every effect prefab (Eff/..., Explode..., shield, Show, TextMeshMiss, floating numbers).
using Spine;
using Spine.Unity;
using UnityEngine;

public static partial class Layout
{
    const string Own = "Layout/";   // private Resources paths of prefabs that only other prefabs and the scene point at

    static void RegisterEffects()
    {
        for (int i = 0; i < 6; i++)
        {
            int id = i;
            Prefab("Wp/" + id, () => Hero("Wp" + id, WeaponData(id), id, false));
            Prefab("Gun/" + id, () => Hero("Gun" + id, GunData(id), id, true));
        }
        Prefab("Pet/0", () => BuffPet(0));
        Prefab("Pet/1", () => BuffPet(1));
        Prefab("Pet/2", AttackPet);

        // hero projectiles: BulletController types below 10 hurt enemies (0..2 stop at the first, 3..6 pierce as gun
        // hits, 7..9 pierce as melee hits)
        Prefab(Own + "Bullet1", () => Bullet("Bullet1", 0, false, false));
        Prefab(Own + "Bullet2", () => Bullet("Bullet2", 0, false, false));
        Prefab(Own + "BulletRM1", () => Trail(Bullet("BulletRM1", 0, false, false)));
        Prefab(Own + "BulletRM2", () => Trail(Bullet("BulletRM2", 4, false, false)));
        Prefab(Own + "BulletRM3", () => Trail(Bullet("BulletRM3", 6, false, false)));
        Prefab(Own + "Skill2Double", () => Bullet("Skill2Double", 7, true, false));
        Prefab(Own + "Skill3Xoay", Skill3XoayPrefab);
        Prefab(Own + "Laze", () => SkillAnim("Laze", 0, ("attack", 0.1f)));
        Prefab(Own + "Skill3Cloud", () => SkillAnim("Skill3Cloud", 5));
        Prefab(Own + "EffRockMan", () => Plain("EffRockMan"));
        Prefab(Own + "Laser", () => LaserLine("Laser"));

        // floating numbers and blood
        Prefab(Own + "Blood", () => Number("Blood", 0, false, 0));
        Prefab(Own + "BloodCrit", () => Number("BloodCrit", 0, true, 0));
        Prefab(Own + "TextCoin", () => Number("TextCoin", 1, false, 0));
        Prefab(Own + "TextGem", () => Number("TextGem", 1, false, 2));
        Prefab(Own + "BloodForce", () => OneShot("BloodForce"));
        Prefab("TextMeshMiss", () =>
        {
            GameObject go = OneShot("TextMeshMiss");
            Text("Text", go.transform, "MISS");
            return go;
        });

        foreach (string name in new[] { "EffFire", "EffIce", "EffSlow", "EffSock", "EffHp", "EffLevelUp" })
        {
            string n = name;
            Prefab("Eff/" + n, () => Plain(n));
        }
        Prefab("Show", () => Plain("Show"));
        Prefab("shield", () => OneShot("shield"));
        // Explode hurts the player once at spawn within its type's range (0: 0.9, 1: 1.3, other: 1.6)
        Prefab("ExplodeBoss1", () => Explosion("ExplodeBoss1", 1));
        Prefab("ExplodeBoss5", () => Explosion("ExplodeBoss5", 3));
        Prefab("ExplodeEnemy12", () => Explosion("ExplodeEnemy12", 0));
        Prefab("Explode2Enemy12", () => Explosion("Explode2Enemy12", 3));
        Prefab("ExplodeEnemy10", () => OneShot("ExplodeEnemy10"));
        Prefab("ExplodeEnemy15", () => OneShot("ExplodeEnemy15"));
    }

    static GameObject Load(string path)
    {
        return (GameObject)Resources.Load(path);
    }

    /// <summary>A plain object showing a sprite of its own name.</summary>
    static GameObject Plain(string name)
    {
        return Sprite(name, null, name).gameObject;
    }

    /// <summary>An effect that plays a tk2d clip once and is then removed by Completetk2dAnim.</summary>
    static GameObject OneShot(string name)
    {
        GameObject go = Plain(name);
        tk2dSpriteAnimator animator = go.AddComponent<tk2dSpriteAnimator>();
        tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip { name = name, frameCount = 5, fps = 10 };
        animator.Library = new tk2dSpriteAnimation { clips = new[] { clip } };
        animator.playAutomatically = true;
        go.AddComponent<Completetk2dAnim>().anim = animator;
        return go;
    }

    static GameObject Explosion(string name, int type)
    {
        GameObject go = OneShot(name);
        go.AddComponent<Explode>().type = type;
        return go;
    }

    /// <summary>A floating number (TextmeshBlood type 0 shows the value, type 1 "+ value").</summary>
    static GameObject Number(string name, int type, bool crit, int value)
    {
        GameObject go = Node(name);
        TextmeshBlood blood = go.AddComponent<TextmeshBlood>();
        blood.textmeshblood = go.AddComponent<tk2dTextMesh>();
        blood.type = type;
        blood.isCrit = crit;
        blood.blood = value;
        return go;
    }

    /// <summary>A moving trigger with a BulletController.</summary>
    static GameObject Bullet(string name, int type, bool skill, bool gravity, float size = 0.3f)
    {
        GameObject go = Plain(name);
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = gravity ? 1 : 0;
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = true;
        BulletController bullet = go.AddComponent<BulletController>();
        bullet.type = type;
        bullet.isSkill = skill;
        return go;
    }

    /// <summary>Gun 6's shots leave a trail drawn on the effects' sorting layer.</summary>
    static GameObject Trail(GameObject go)
    {
        go.AddComponent<TrailRenderer>();
        SetlayerTrail layer = go.AddComponent<SetlayerTrail>();
        layer.nameLayer = "Effect";
        layer.Orderlayer = 10;
        return go;
    }

    static GameObject Skill3XoayPrefab()
    {
        GameObject go = Bullet("Skill3Xoay", 8, true, false, 1f);
        Skill3Xoay xoay = go.AddComponent<Skill3Xoay>();
        xoay.Up1 = Sprite("Up1", go.transform).gameObject;
        xoay.Up2 = Sprite("Up2", go.transform).gameObject;
        xoay.Under = Sprite("Under", go.transform).gameObject;
        return go;
    }

    /// <summary>A spine effect with CompleteAnim: it hits on its "attack" event (or on trigger for type 5) and goes
    /// when its animation completes.</summary>
    static GameObject SkillAnim(string name, int type, params (string, float)[] events)
    {
        GameObject go = Node(name);
        SkeletonDataAsset data = new SkeletonDataAsset().AddAnimation("animation", 0.4f, events);
        CompleteAnim anim = go.AddComponent<CompleteAnim>();
        anim.type = type;
        anim.skeleton = Skeleton(go, data, "animation", false);
        if (type == 5)
        {
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(1.2f, 2f);
            box.offset = new Vector2(0, 1f);
            box.isTrigger = true;
            go.AddComponent<Rigidbody2D>().gravityScale = 0;
        }
        return go;
    }

    static SkeletonAnimation Skeleton(GameObject go, SkeletonDataAsset data, string animation = "idle", bool loop = true)
    {
        SkeletonAnimation skeleton = go.AddComponent<SkeletonAnimation>();
        skeleton.skeletonDataAsset = data;
        skeleton.AnimationName = animation;
        skeleton.loop = loop;
        return skeleton;
    }

    // ---- the hero ----

    static readonly string[] HeroClothesSlots = { "head", "neck", "neck2", "hand", "hand2", "trim", "leg", "leg2" };

    /// <summary>Moves shared by the weapon and gun skeletons; "down" ends the rise of a jump.</summary>
    static SkeletonDataAsset HeroData()
    {
        SkeletonDataAsset data = new SkeletonDataAsset()
            .AddAnimation("idle", 1f)
            .AddAnimation("run", 0.6f)
            .AddAnimation("jump", 0.8f, ("down", 0.35f))
            .AddAnimation("fall", 0.6f)
            .AddAnimation("up", 0.5f)
            .AddAnimation("swap", 0.3f)
            .AddSlot("weapon");
        foreach (string slot in HeroClothesSlots) data.AddSlot(slot);
        return data;
    }

    /// <summary>Weapon skeleton: the four-step combo (each step opens the next with "chuyen") and the three skills,
    /// with the events that PlayerController handles for that weapon.</summary>
    static SkeletonDataAsset WeaponData(int wp)
    {
        SkeletonDataAsset data = HeroData()
            .AddAnimation("jumpatt1", 0.4f, ("attack", 0.15f))
            .AddAnimation("attack1", 0.5f, ("attack", 0.2f), ("chuyen", 0.3f))
            .AddAnimation("attack2", 0.5f, (wp == 1 ? "attack" : "attack1", 0.2f), ("chuyen", 0.3f))
            .AddAnimation("attack3", 0.5f, (wp == 2 ? "attack" : "attack2", 0.2f), ("chuyen", 0.3f))
            .AddAnimation("attack4", 0.6f, ("attack", 0.25f), ("footstep", 0.3f), ("attack3", 0.4f));
        switch (wp)
        {
            case 0:
                data.AddAnimation("skill1", 1f, ("attack", 0.3f), ("attack2", 0.6f))
                    .AddAnimation("skill2", 1f, ("attack", 0.2f), ("attack1", 0.4f), ("attack2", 0.6f))
                    .AddAnimation("skill3", 1f, ("attack", 0.3f));
                break;
            case 1:
                data.AddAnimation("skill1", 1f, ("attack", 0.3f), ("attack2", 0.6f))
                    .AddAnimation("skill2", 1f, ("attack", 0.2f), ("attack1", 0.4f), ("attack2", 0.6f))
                    .AddAnimation("skill3", 1f, ("attack", 0.3f), ("attack2", 0.6f));
                break;
            case 2:
                data.AddAnimation("skill1", 1f, ("attack", 0.2f), ("attack2", 0.5f))
                    .AddAnimation("skill2", 1f, ("attack2", 0.5f))
                    .AddAnimation("skill3", 1.2f, ("attack2", 0.6f));
                break;
            case 3:
                data.AddAnimation("skill1", 1f, ("footstep", 0.1f), ("attack", 0.3f), ("attack2", 0.5f))
                    .AddAnimation("skill2", 1f, ("attackS", 0.4f))
                    .AddAnimation("skill3", 1f, ("attack", 0.3f), ("attack2", 0.6f));
                break;
            case 4:
                data.AddAnimation("skill1", 1f, ("attack", 0.3f), ("attack2", 0.6f))
                    .AddAnimation("skill2", 1f, ("attack", 0.3f), ("attack2", 0.6f))
                    .AddAnimation("skill3", 1f, ("attackS", 0.4f));
                break;
            default:
                data.AddAnimation("skill1", 1f, ("attack1", 0.3f), ("attack2", 0.6f))
                    .AddAnimation("skill2", 1f, ("attack", 0.3f), ("attack2", 0.6f))
                    .AddAnimation("skill3", 1f, ("attackS", 0.4f));
                break;
        }
        return data;
    }

    /// <summary>Gun skeleton: a shot ("attack", then the silent second shot "attack1" on later steps); gun 6 (id 5)
    /// holds a long charge clip (attack2) and releases it with attack3's "attackS".</summary>
    static SkeletonDataAsset GunData(int gun)
    {
        SkeletonDataAsset data = HeroData().AddAnimation("jumpatt1", 0.4f);
        if (gun == 5)
            return data.AddAnimation("attack1", 0.5f, ("attack", 0.1f))
                .AddAnimation("attack2", 3f)
                .AddAnimation("attack3", 0.5f, ("attackS", 0.1f));
        return data.AddAnimation("attack1", 0.4f, ("attack", 0.1f), ("chuyen", 0.2f))
            .AddAnimation("attack2", 0.4f, ("attack", 0.1f), ("chuyen", 0.2f))
            .AddAnimation("attack3", 0.4f, ("attack", 0.1f), ("attack1", 0.2f));
    }

    /// <summary>Wp/N or Gun/N: the hero's skeleton holding that weapon, dressed by EquipmentClothes; the weapon art
    /// follows the weapon level (EquipmentWeapon); weapons 1, 2 and 5 carry a special effect (SpecialPlayer).</summary>
    static GameObject Hero(string name, SkeletonDataAsset data, int id, bool gun)
    {
        GameObject go = Node(name);
        Skeleton(go, data);
        EquipmentClothes clothes = go.AddComponent<EquipmentClothes>();
        clothes.attachments = new EquipmentClothes.SlotRegionPair[HeroClothesSlots.Length];
        for (int i = 0; i < HeroClothesSlots.Length; i++)
            clothes.attachments[i] = new EquipmentClothes.SlotRegionPair { slot1 = HeroClothesSlots[i] };
        if (gun) return go;
        EquipmentWeapon weapon = go.AddComponent<EquipmentWeapon>();
        weapon.typeOfWeapon = id;
        string[] regions = new string[5];   // weapon levels run 1..20, level / 5 picks the art
        AtlasAsset atlas = new AtlasAsset();
        for (int i = 0; i < regions.Length; i++) atlas.AddRegion(regions[i] = "Weapon/" + id + "/" + i);
        weapon.atlasAsset = atlas;
        weapon.attachments = new[] { new EquipmentWeapon.SlotRegionPair { slot1 = "weapon", region = regions } };
        if (id == 1 || id == 2 || id == 5)
        {
            GameObject special = Sprite("Special", go.transform).gameObject;
            special.SetActive(false);
            go.AddComponent<SpecialPlayer>().special = special;
        }
        return go;
    }

    // ---- pets ----

    static GameObject BuffPet(int type)
    {
        GameObject go = Plain("Pet" + type);
        go.AddComponent<PetBuffController>().type = type;
        return go;
    }

    static GameObject AttackPet()
    {
        GameObject go = Node("Pet2");
        SkeletonDataAsset data = new SkeletonDataAsset()
            .AddAnimation("run", 0.6f)
            .AddAnimation("attack", 0.6f, ("attack", 0.3f));
        Skeleton(go, data, "run");
        PetAttackController pet = go.AddComponent<PetAttackController>();
        pet.pointAttack = Node("PointAttack", go.transform, 0.3f, 0.3f).transform;
        pet.bullet = Load(Own + "Laser");
        return go;
    }

    /// <summary>A laser line drawn between two points (the pet's and boss lasers).</summary>
    static GameObject LaserLine(string name)
    {
        GameObject go = Node(name);
        go.AddComponent<LineRenderer>().positionCount = 2;
        return go;
    }
}
