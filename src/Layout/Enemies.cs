// Gameplay layout, part 3: the enemies and bosses (Enemy/0..16, Enemy/21..26), their projectiles, their drops (coins,
// gems, itemDmg, itemDef) and the enemy costume atlases (AtlasClothesEnemy/0..9).
using Spine;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;

public static partial class Layout
{
    /// <summary>Per enemy type: AI (0 melee, 1 keeps its distance and shoots, 2 leaps in), speed, the distances to
    /// start and to give up an attack, its projectiles, and whether it flies (no gravity).</summary>
    static (int ai, float speed, float reach, float giveUp, string bullet, string bullet2, bool fly) EnemyKind(int type)
    {
        switch (type)
        {
            case 2: case 3: case 6: case 7: case 16: return (1, 1.2f, 6f, 6.5f, "EnemyBullet", null, false);
            case 8: return (2, 1.5f, 1.4f, 1.7f, null, null, false);
            case 9: return (0, 1.2f, 5f, 5.5f, "EnemyFire", null, false);   // aims in the AItype 0 branch
            case 11: return (1, 1.2f, 5f, 5.5f, "EnemyBomb", null, false);
            case 13: return (1, 1.5f, 6f, 6.5f, "EnemyBullet", null, true);
            case 14: return (1, 1.2f, 5f, 5.5f, "EnemyPoison", null, false);
            case 21: return (0, 1.5f, 5f, 5.5f, "BossBomb", "BossBullet", false);
            case 24: return (0, 1.5f, 2f, 2.5f, "Flame", null, false);
            case 25: return (0, 1.5f, 7f, 7.5f, "Boss5Bomb", null, true);
            case 26: return (0, 1.5f, 4f, 4.5f, null, null, false);
            default:
                if (type > 21) return (0, 1.5f, 1.6f, 2f, null, null, false);
                return (0, 1.5f, 1.2f, 1.5f, null, null, false);
        }
    }

    static readonly string[] EnemyColorSlots =
        { "than", "dau", "dau2", "dau3", "dau4", "dau5", "chan", "chan2", "chan3", "chan4", "tay", "tay2", "tay3", "tay4" };
    static readonly string[] EnemyClothesSlots = { "hat", "neck", "glove", "glove2", "belt", "shoe", "shoe2" };

    /// <summary>The costume regions of each AtlasClothesEnemy atlas (folder, region names).</summary>
    static readonly string[][] EnemyClothes =
    {
        new[] { "1Oldman", "oldman_head", "oldman_trim" },
        new[] { "2Thod", "Thod_head", "Thod_hand", "trim" },
        new[] { "3Tau", "Tau_head", "Tau_hand" },
        new[] { "4Jet", "Jet_head", "Jet_neck", "Jet_hand" },
        new[] { "5CK", "CK_head", "CK_hand", "CK_leg" },
        new[] { "6Dinh", "Dinh_head", "Dinh_hand", "Dinh_leg" },
        new[] { "7CKs", "CKs_head", "CKs_hand", "CKs_leg" },
        new[] { "8Hok", "head", "Hok_hand", "Hok_leg" },
        new[] { "9Yak", "Yak_head", "Yak_neck", "Yak_hand", "Yak_leg" },
        new[] { "10Bunny", "Bunny_head", "Bunny_neck", "Bunny_hand", "Bunny_leg" },
    };

    static void RegisterEnemies()
    {
        for (int i = 0; i <= 26; i++)
        {
            if (i > 16 && i < 21) continue;
            int type = i;
            Prefab("Enemy/" + type, () => Enemy(type));
        }
        for (int i = 0; i < EnemyClothes.Length; i++)
        {
            string[] row = EnemyClothes[i];
            Resources.Register("AtlasClothesEnemy/" + i, () =>
            {
                AtlasAsset atlas = new AtlasAsset();
                for (int r = 1; r < row.Length; r++) atlas.AddRegion("ClothesEnemy/" + row[0] + "/" + row[r]);
                return atlas;
            });
        }

        // enemy projectiles: BulletController types 10 and up hurt the player (12 burns, 13/16/17 explode, 18 slows)
        Prefab(Own + "EnemyBullet", () => Bullet("EnemyBullet", 10, false, false));
        Prefab(Own + "EnemyFire", () => Bullet("EnemyFire", 12, false, false));
        Prefab(Own + "BossBomb", () => Bullet("BossBomb", 13, false, true));
        Prefab(Own + "BossBullet", () => Bullet("BossBullet", 15, false, false));
        Prefab(Own + "Boss5Bomb", () => Bullet("Boss5Bomb", 16, false, false));
        Prefab(Own + "EnemyBomb", () => Bullet("EnemyBomb", 17, false, false));
        Prefab(Own + "EnemyPoison", () => Bullet("EnemyPoison", 18, false, false));
        Prefab(Own + "Flame", () => Plain("Flame"));

        Prefab(Own + "Coin", () => Drop("Coin", "Coin", 0));
        Prefab(Own + "Gem", () => Drop("Gem", "Gem", 1));
        Prefab("itemDmg", () => Item("itemDmg", "Dmg"));
        Prefab("itemDef", () => Item("itemDef", "Def"));
    }

    /// <summary>Enemy skeleton: moves, reactions and attacks, with "attack" where each attack lands (type 8 lunges on
    /// "footstep", boss 22's attack3 hits four times, boss 24's flame burns from "attack" to "end").</summary>
    static SkeletonDataAsset EnemyData(int type)
    {
        SkeletonDataAsset data = new SkeletonDataAsset()
            .AddAnimation("idle", 1f).AddAnimation("run", 0.6f).AddAnimation("run2", 0.6f).AddAnimation("run3", 0.6f)
            .AddAnimation("hit", 0.4f).AddAnimation("hit2", 0.5f).AddAnimation("fall", 0.8f).AddAnimation("up", 0.6f)
            .AddAnimation("die", 1f).AddAnimation("down", 1f)
            .AddAnimation("attack1", 0.8f, ("attack", 0.4f));
        if (type == 8) data.AddAnimation("attack2", 0.9f, ("footstep", 0.15f), ("attack", 0.5f));
        else if (type == 24) data.AddAnimation("attack2", 1.5f, ("attack", 0.3f), ("end", 1.3f));
        else data.AddAnimation("attack2", 0.8f, ("attack", 0.4f));
        if (type == 22) data.AddAnimation("attack3", 1.2f, ("attack", 0.2f), ("attack", 0.4f), ("attack", 0.6f), ("attack", 0.8f));
        else if (type == 24) data.AddAnimation("attack3", 1.5f, ("attack", 0.3f), ("end", 1.3f));
        else data.AddAnimation("attack3", 1f, ("attack", 0.5f));
        foreach (string slot in EnemyColorSlots) data.AddSlot(slot);
        foreach (string slot in EnemyClothesSlots) data.AddSlot(slot);
        return data;
    }

    static GameObject Enemy(int type)
    {
        var kind = EnemyKind(type);
        bool boss = type >= 21;
        float height = boss ? 2.2f : 1.6f;
        GameObject go = Node("Enemy" + type);
        go.tag = "Enemy";
        go.layer = LayerMask.NameToLayer("Enemy");
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = kind.fly ? 0 : 1;
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(boss ? 1f : 0.6f, height);
        box.offset = new Vector2(0, height / 2 - 0.5f);

        EnemyController enemy = go.AddComponent<EnemyController>();
        enemy.skeletonAnimationHead = Skeleton(go, EnemyData(type));
        enemy.rigi = body;
        enemy.typeOfEnemy = type;
        enemy.AItype = kind.ai;
        enemy.speed = kind.speed;
        enemy.speedA = 2f;
        enemy.distanceAttack = kind.reach;
        enemy.distanceAttackNone = kind.giveUp;
        if (kind.bullet != null) enemy.bullet = Load(Own + kind.bullet);
        if (kind.bullet2 != null) enemy.bullet2 = Load(Own + kind.bullet2);
        enemy.blood = Load(Own + "Blood");
        enemy.bloodCrit = Load(Own + "BloodCrit");
        enemy.bloodforce = Load(Own + "BloodForce");
        enemy.coin = Load(Own + "Coin");
        enemy.gem = Load(Own + "Gem");

        enemy.barHP = Sprite("BarHP", go.transform, "barhp", 0, height - 0.2f).gameObject;
        enemy.ClipHealthEnemy = Clipped("ClipHP", enemy.barHP.transform, new Rect(0, 0, 1, 1));
        enemy.pointAttack = Node("PointAttack", go.transform, 0.8f, 1f).transform;
        if (type == 21) enemy.pointEnd = Node("PointEnd", go.transform, 0.3f, 0.5f).transform;
        if (type == 25)
            enemy.pointAtkBoss5 = new[] { Node("PointAtk0", go.transform, -0.5f, 0.5f).transform, Node("PointAtk1", go.transform, 0.5f, 0.5f).transform };

        if (type < 15)
        {
            EnemyEquipmentClothes clothes = go.AddComponent<EnemyEquipmentClothes>();
            clothes.attachments = new EnemyEquipmentClothes.SlotRegionPair[EnemyClothesSlots.Length];
            for (int i = 0; i < EnemyClothesSlots.Length; i++)
                clothes.attachments[i] = new EnemyEquipmentClothes.SlotRegionPair { slot1 = EnemyClothesSlots[i] };
        }
        // a normal enemy killed by a plain hit falls as a ragdoll, by a skill it bursts (types 5 and 16 just die)
        if ((type < 16 && type != 5) || type == 23) go.AddComponent<SkeletonRagdoll2D>();
        if (type < 16 && type != 5) go.AddComponent<ExplosionRagdoll2D>();
        return go;
    }

    static tk2dClippedSprite Clipped(string name, Transform parent, Rect clip, float x = 0, float y = 0)
    {
        tk2dClippedSprite sprite = Node(name, parent, x, y).AddComponent<tk2dClippedSprite>();
        sprite.SetSprite(name);
        sprite.ClipRect = clip;
        return sprite;
    }

    /// <summary>A coin (type 0: bounces, then flies to the player) or a gem (type 1: bounces, then floats glowing).</summary>
    static GameObject Drop(string name, string tag, int type)
    {
        GameObject go = Plain(name);
        go.tag = tag;
        go.layer = LayerMask.NameToLayer("Item");
        go.AddComponent<Rigidbody2D>().gravityScale = 2;   // three bounces end well within the 4.5 s before it homes
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        CoinDrop drop = go.AddComponent<CoinDrop>();
        drop.type = type;
        drop.Eff = Sprite("Eff", go.transform).gameObject;   // a gem's glow, turning once it rests
        drop.Eff.AddComponent<EndlessRotate>();
        drop.Eff.SetActive(false);
        if (type == 0) go.AddComponent<Rotate>();   // a coin spins
        return go;
    }

    /// <summary>A buff item: it falls to the ground, blinks after 7 s and goes after 10 s.</summary>
    static GameObject Item(string name, string tag)
    {
        GameObject go = Plain(name);
        go.tag = tag;
        go.layer = LayerMask.NameToLayer("Item");
        go.AddComponent<Rigidbody2D>().gravityScale = 1;
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        go.AddComponent<DestroyItemController>();
        return go;
    }
}
