/*
 * Drives one enemy or boss built on a Spine skeleton. It rolls stats from stage tables, chases and
 * attacks the object tagged Player, takes hits, and plays out death and loot drops. Each frame
 * Update runs EnemyNorMal for typeOfEnemy below 21 and Boss for the rest; these set flags and
 * start animations. The skeleton callbacks close the loop: ActiveSkill fires the hit or projectile
 * at each animation event, and AnimationComplete clears the action flags and restarts the
 * currentTime cooldown. Damage enters through Hit_Player, and the status effects Fire, Sock, Ice
 * and Slow share the isFire lock and all finish in End through one delayed Invoke.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using Spine;
using Spine.Unity.Modules;
using Spine.Unity;

namespace Spine
{
    /// <summary>
    /// Stats and looks are settled in Start, which runs after the frame of Instantiate. A spawner
    /// that calls SetDataEndless or presets idWear, idColor, isInstance or isFall must do it right
    /// after Instantiate, as AfterShieldDie does. typeOfEnemy and AItype are behaviour switches
    /// read by many methods at once.
    /// </summary>
    public class EnemyController : MonoBehaviour
    {
        /// <summary>
        /// True while no one-shot reaction is pending. Hurt and knockback reactions set it false,
        /// and AnimationComplete or End set it back. Every chase and attack check requires it.
        /// </summary>
        private bool isComplete = true;

        /// <summary>
        /// Found by tag in OnEnable and again on every FindPlayer call. The attack helpers read it
        /// directly, while _target is what gates movement and facing.
        /// </summary>
        private GameObject player;

        /// <summary>
        /// Holds the UIGamePlayController whose Win is called when a boss dies below stage 66.
        /// </summary>
        private GameObject _UIGamePlay;

        /// <summary>
        /// Stays null until the player first comes within 40 units on x (FindPlayer). Once set it
        /// is not cleared, and distance is measured against it every frame.
        /// </summary>
        private GameObject _target;

        /// <summary>
        /// Skeleton whose state callbacks are hooked in Start; its timeScale is also the freeze and
        /// speed-up control for status effects and the boss 21 dash.
        /// </summary>
        public SkeletonAnimation skeletonAnimationHead;

        /// <summary>
        /// bullet is the projectile prefab for most attacks, and also the flame for type 24.
        /// bullet2 is the second shot for type 21 and the beam for type 29.
        /// </summary>
        public GameObject bullet, bullet2;

        GameObject lazeBoss;

        public GameObject bloodforce;

        public GameObject barHP;

        /// <summary>
        /// Tint table indexed by idColor. A replacement spawned by AfterShieldDie reuses the
        /// parent's idColor, so the index must stay below the array length.
        /// </summary>
        Color[] colorE = {new Color(55f/255f, 0f/255f, 80f/255f, 255/255f),
                          new Color(86f/255f, 26f/255f, 0f/255f, 255/255f),
                          new Color(0f/255f, 65f/255f, 63f/255f, 255/255f),
                          new Color(6f/255f, 4f/255f, 73f/255f, 255/255f),};
        
        /// <summary>
        /// Base health per typeOfEnemy, indices 0 to 29. SetDataEnemy multiplies it by hesoH at the
        /// stage index: type 2 on stage 5 gives 450 * 2 = 900.
        /// </summary>
        float[] healthAllEnemy = { 600f, 700f, 450, 500f, 1200f, 2500, 600, 550f, 850, 900, 1300, 1100, 1000, 600f, 700, 1050, 1000, 0, 0, 0, 0, 8000, 12000, 12000, 12000, 12000, 12000, 12000, 12000, 12000};
        /// <summary>
        /// Health multiplier per stage, indices 0 to 66. Entries 0 to 65 serve normal stages
        /// through SetDataEnemy; entry 66 (80) is the only one SetDataEndless reads.
        /// </summary>
        float[] hesoH = { 0.6f, 0.8f, 1f, 1.4f, 1.8f, 2f, 2.5f, 3f, 4f, 4.5f, 5f, 5.5f, 6f, 7f, 8f, 8.5f, 9f, 10f, 11f, 12f, 15f, 18, 20, 24, 27, 30, 33, 35, 38, 40, 45, 50, 55, 60, 65, 70, 80, 90, 100, 110, 110, 120, 130, 140, 150, 160, 170, 180, 200, 220, 220, 330, 400, 450, 500, 520, 550, 580, 600, 620, 20, 40, 75, 250, 550, 1000, 80};

        /// <summary>
        /// Horizontal gap to _target only. The vertical difference is checked separately by
        /// attackPlayer, DayPlayer and the stun rolls.
        /// </summary>
        private float distance;

        /// <summary>
        /// Player position captured when a rush or dash starts, so the tween heads for where the
        /// player stood then, not where it moves later.
        /// </summary>
        Vector3 posPlayer;

        /// <summary>
        /// Despite the name this is the current health. Showblood subtracts from it, and Hit_Player
        /// treats zero or below as death.
        /// </summary>
        public float HealthMaxEnemy;

        /// <summary>
        /// Chase speed. Sock and Ice set it to zero, Slow scales it, and End restores it from
        /// crrSpeed.
        /// </summary>
        public float speed;

        /// <summary>
        /// Rolled speed saved by SetDataEnemy or SetDataEndless. End and Slow rebuild speed from it
        /// after a status effect has changed speed.
        /// </summary>
        private float crrSpeed;

        /// <summary>
        /// Range at which the enemy stops to attack; it is also the reach used by attackPlayer,
        /// DayPlayer and the stun rolls. A random offset is added once at setup: -0.05 to 0.2 on
        /// normal stages, -0.1 to 0.2 in endless.
        /// </summary>
        public float distanceAttack;

        /// <summary>
        /// Release distance: attack state is dropped only once distance exceeds this, which keeps
        /// the enemy from flipping between attack and chase at the range edge. It receives the same
        /// random offset as distanceAttack, so the gap between the two is preserved.
        /// </summary>
        public float distanceAttackNone;

        /// <summary>
        /// currentHealthMax keeps the starting health for the health bar clip and the type 11
        /// threshold. currentTime counts seconds since the last completed attack and gates the next
        /// one.
        /// </summary>
        private float currentHealthMax, currentTime;

        /// <summary>
        /// Selects the EnemyNorMal behaviour: 0 closes in and attacks; 1 keeps a distance band and
        /// flees when too close; any other value leaps in at 2 to 3 units and strikes under 1.3.
        /// </summary>
        public int AItype;

        /// <summary>
        /// Below 21 runs EnemyNorMal, 21 and up runs Boss. It also indexes healthAllEnemy and
        /// damageAllEnemy and picks branches in most other methods.
        /// </summary>
        public int typeOfEnemy;

        /// <summary>
        /// Set by SetDataEnemy or SetDataEndless, then copied onto every spawned projectile and
        /// used by every melee hit.
        /// </summary>
        public int damageEnemy;

        /// <summary>
        /// Roll from 0 to 99 made for each wayMove 0 hit; below 50 the enemy staggers.
        /// </summary>
        private int randomHurt;

        /// <summary>
        /// Lets OnCollisionEnter2D start the get-up coroutine only on the first platform contact
        /// after a knockdown. Hit_Player resets it to 0 when it knocks the enemy down.
        /// </summary>
        private int countFall = 0;

        /// <summary>
        /// Flee direction for AItype 1: 0 runs left, 1 runs right. It is rolled in Start and forced
        /// by the arena edges at x 18 and -11.
        /// </summary>
        private int typeMove = 0;

        /// <summary>
        /// Picks the next boss attack and is rerolled in AnimationComplete. It starts at 0, so
        /// every boss opens with its first attack group.
        /// </summary>
        int randomAtk;

        /// <summary>
        /// Copy of GameManager.stage taken in Start. It indexes hesoH and hesoD and selects
        /// stage-dependent rules.
        /// </summary>
        int crrStage;

        /// <summary>
        /// Coin base for each coin object dropped, before the per-coin random range in
        /// InstanceCoinDrop.
        /// </summary>
        int coinDrop;

        /// <summary>
        /// Per-animation counter for attack events, reset by AnimationComplete. It limits the type
        /// 10 stun roll to the first event and counts type 22 attack3 hits.
        /// </summary>
        int countBullet = 0;

        /// <summary>
        /// Completed attacks of type 25; every sixth one switches randomAtk to 6.
        /// </summary>
        int countAtk;

        /// <summary>
        /// Index into colorE, rolled in Start unless isInstance is set.
        /// </summary>
        public int idColor;

        /// <summary>
        /// Clothing index passed to EnemyEquipmentClothes.Equipment. Its range depends on idMap in
        /// Start.
        /// </summary>
        public int idWear;

        /// <summary>
        /// Stage divided by 10 with integer division, so stages 30 to 39 give 3.
        /// </summary>
        int idMap;

        /// <summary>
        /// Base damage per typeOfEnemy. It is multiplied by hesoD at the stage index and truncated
        /// to int: type 2 on stage 5 gives (int)(60 * 1) = 60.
        /// </summary>
        float[] damageAllEnemy = { 50, 60, 60, 70, 80, 45, 20, 90, 100, 110, 150, 120, 80, 90, 70, 110, 50, 0, 0, 0, 0, 320f , 250, 250, 300, 300, 400, 400, 400, 400 };
        /// <summary>
        /// Damage multiplier per stage, with the same 0 to 66 indexing as hesoH; index 66 (18) is
        /// the endless entry.
        /// </summary>
        float[] hesoD = { 0.5f, 0.6f, 0.7f, 0.8f, 1f, 1f, 1.2f, 1.2f, 1.5f, 1.5f, 1.6f, 1.8f, 1.8f, 2f, 2f, 2.2f, 2.4f, 2.6f, 2.8f, 3f, 3.2f, 3.4f, 3.6f, 3.8f, 4f, 4.4f, 4.8f, 5.4f, 5.8f, 6f, 6.5f, 7.5f, 8.5f, 10, 12f, 14f, 16f, 18f, 20f, 24f, 22f, 25f, 28f, 30f, 32f, 35f, 38f, 40f, 42f, 45f, 44f, 46f, 46f, 47f, 48f, 48f, 50f, 53f, 55f, 60, 7f, 14f, 18, 38f, 75, 100f, 18f };

        /// <summary>
        /// Aim direction set by TinhAngle when a type 9 attack starts and used by SetWayBullet at
        /// the attack event.
        /// </summary>
        private Vector3 vecAngleFow;

        /// <summary>
        /// Set once the type 11 rush starts. Update then skips all AI, and End will not switch to
        /// idle.
        /// </summary>
        private bool isKillyourself = false;

        /// <summary>
        /// Set once by the death path in Hit_Player and cleared in OnEnable. It stops the AI in
        /// Update and makes the death path run only once.
        /// </summary>
        public bool isdeath;

        /// <summary>
        /// Attack, hurt, skill and movement flags that together block the chase in EnemyNorMal and
        /// Boss. AnimationComplete clears all of them except isFly on any non-looping animation
        /// end.
        /// </summary>
        private bool isattack, ishurt, isSkill, isAttacking, isAtking, isFly, isJump = false;

        /// <summary>
        /// True from a knockdown until the get-up finishes. Replacements spawned by AfterShieldDie
        /// start with it set, so they play up first.
        /// </summary>
        public bool isFall = false;

        /// <summary>
        /// While true, Hit_Player applies neither damage nor a hit reaction. It is set during the
        /// spawn window, the type 11 final attack and the boss 21 post-dash attack.
        /// </summary>
        public bool isShield = false;

        /// <summary>
        /// Set while an AItype 1 enemy flees; it blocks the chase block and the band attack.
        /// </summary>
        bool isRun = false;

        /// <summary>
        /// Facing recorded by FlipEnemy. Projectile, ray and lunge directions read this rather than
        /// the skeleton flip, which is reversed for types 16 and up.
        /// </summary>
        bool isRight = false;

        /// <summary>
        /// Boss dash or lunge in progress. Boss neither chases nor starts a new attack while it is
        /// set, and AnimationComplete clears it.
        /// </summary>
        bool isMove = false;
        /// <summary>
        /// Boss downed phase: type 29 after attack3, type 25 after attack2. It blocks chase and
        /// attack in Boss, and blocks Sock, Ice and Slow.
        /// </summary>
        bool isDown = false;

        /// <summary>
        /// Set on a replacement spawned by AfterShieldDie, so Start keeps the copied idColor and
        /// idWear and skips the spawn effect.
        /// </summary>
        public bool isInstance = false;

        /// <summary>
        /// Body for chase velocity and knockback forces. Death paths make it kinematic.
        /// </summary>
        public Rigidbody2D rigi;

        /// <summary>
        /// Muzzle or origin point for several attacks, the type 29 beam and the type 21 aimed shot.
        /// </summary>
        public Transform pointAttack;

        /// <summary>
        /// Muzzle points for the type 25 aimed shot, indexed by countBullet.
        /// </summary>
        public Transform[] pointAtkBoss5;

        /// <summary>
        /// Together with pointAttack, sets the direction of the type 21 attack2 shot, which runs
        /// from pointEnd through pointAttack.
        /// </summary>
        public Transform pointEnd;

        /// <summary>
        /// Health bar sprite. Its clip rectangle x grows by each hit's share of currentHealthMax.
        /// </summary>
        public tk2dClippedSprite ClipHealthEnemy;
        Tween _flyTween;
        /// <summary>
        /// Endless multipliers and coin count, kept so a type 5 replacement gets the same endless
        /// stats.
        /// </summary>
        float crrhpB, crrdmgB;
        int crrcoinB;
        /// <summary>
        /// Flee speed for AItype 1, separate from the chase speed.
        /// </summary>
        public float speedA;

        private float angle;

        /// <summary>
        /// While true, Update runs the flame ray check every frame. FirePlayer sets it and the
        /// 'end' animation event clears it.
        /// </summary>
        bool isRay;

        /// <summary>
        /// Flame object created by FirePlayer as a child. It is destroyed on the 'end' event or
        /// when the game is paused.
        /// </summary>
        GameObject firee;

        /// <summary>
        /// Shells fired during the current type 27 attack2. Each one lands 1.5 units further out,
        /// and AnimationComplete resets the count.
        /// </summary>
        int countbulletBoss7;

        /// <summary>
        /// Two-point DOPath waypoint buffer shared by the type 27 shells, the poison throw and the
        /// type 25 barrage: [0] is the high point, [1] the landing point.
        /// </summary>
        Vector3[] posAttack = new Vector3[2];

        /// <summary>
        /// Raised once from Hit_Player, after the death path has started.
        /// </summary>
        public event EventHandler EnemyKilled;

        GameObject poisonBullet;

        public GameObject blood, bloodCrit, coin, gem;

        /// <summary>
        /// Status effect visual for Fire, Sock, Ice or Slow, parented to the enemy and destroyed by
        /// End.
        /// </summary>
        GameObject eff;

        /// <summary>
        /// Shared status lock: Fire, Sock, Ice and Slow each set it, and none of them starts while
        /// it is set. End clears it, and so does Firerun after its last tick.
        /// </summary>
        bool isFire;

        /// <summary>
        /// Fire ticks applied so far, out of 6.
        /// </summary>
        int countFire;

        /// <summary>
        /// Damage per fire tick: a fifth of the triggering damage, using integer division.
        /// </summary>
        int dmgFire;

        /// <summary>
        /// Runs before Start on each enable, so player and _UIGamePlay are found and isdeath is
        /// cleared before any stats are rolled.
        /// </summary>
        private void OnEnable()
        {
            player = GameObject.FindGameObjectWithTag("Player");

            _UIGamePlay = GameObject.FindGameObjectWithTag("UIGamePlay");

            isdeath = false;
        }

        /// <summary>
        /// Hooks the skeleton callbacks, then decides looks and stats. Types below 15 get a random
        /// tint and clothing unless they are a spawned replacement; types 15 and up only show the
        /// spawn effect. Stages below 66 roll stats here, while stage 66 relies on the spawner
        /// having called SetDataEndless.
        /// </summary>
        private void Start()
        {
            // Complete drives the attack cooldown and flag reset, and Event fires hits at keyed
            // frames. Both must be in place before the first animation ends.
            skeletonAnimationHead.state.Complete += AnimationComplete;

            skeletonAnimationHead.state.Event += ActiveSkill;
            
            crrStage = GameManager.stage;

            idMap = crrStage / 10;

            if (typeOfEnemy < 15)
            {
                if (!isInstance)
                {
                    // Integer Range excludes the upper bound, so any index of colorE can be
                    // picked.
                    idColor = UnityEngine.Random.Range(0, colorE.Length);
                    // Each map band picks from three neighbouring wear indices: idMap 4 gives
                    // Range(5, 8), that is 5, 6 or 7. Stages 60 and up fall to the default case
                    // and pick any of 0 to 9.
                    switch (idMap)
                    {
                        case 0:
                            idWear = UnityEngine.Random.Range(0, 3);
                            break;
                        case 1:
                            idWear = UnityEngine.Random.Range(1, 4);
                            break;
                        case 2:
                            idWear = UnityEngine.Random.Range(2, 5);
                            break;
                        case 3:
                            idWear = UnityEngine.Random.Range(3, 6);
                            break;
                        case 4:
                            idWear = UnityEngine.Random.Range(5, 8);
                            break;
                        case 5:
                            idWear = UnityEngine.Random.Range(7, 10);
                            break;
                        default:
                            idWear = UnityEngine.Random.Range(0, 10);
                            break;
                    }

                    SetColor();

                    GetComponent<EnemyEquipmentClothes>().Equipment(idWear);

                    InstanceEffShow();

                }
                else
                {
                    // Replacement: reapplies the copied tint and clothing with no new roll and no
                    // spawn effect.
                    SetColor();

                    GetComponent<EnemyEquipmentClothes>().Equipment(idWear);
                }

                if (typeOfEnemy == 11)
                {
                    // Integer Range, so the rush starts after 10, 11 or 12 seconds, unless a hit
                    // that leaves health at or below 60% starts it sooner. Killyourself cancels
                    // this Invoke either way.
                    Invoke("Killyourself", UnityEngine.Random.Range(10, 13));
                }
            }
            else
            {
                InstanceEffShow();
            }

            if (crrStage < 66)
            {
                // crrStage indexes hesoH and hesoD here, so it must be 0 to 65 on this path.
                SetDataEnemy();

                // Stage 10 gives 15. With idPet 0, half is added using integer division: 15 + 7 =
                // 22.
                coinDrop = crrStage + 5;

                if (GameManager.idPet == 0)
                {
                    coinDrop = coinDrop + coinDrop / 2;
                }
            }

            // Random first flee direction for AItype 1: 0 or 1.
            typeMove = UnityEngine.Random.Range(0, 2);
        }

        /// <summary>
        /// Type 11 rush. isKillyourself locks out the normal AI, the enemy runs to the player's x
        /// at this moment with up to 0.8 units of random error, and EndRun takes over on arrival.
        /// The DOMoveX is speed-based, so 3 is units per second, not a duration.
        /// </summary>
        private void Killyourself()
        {
            isKillyourself = true;

            CancelInvoke("Killyourself");

            posPlayer = player.transform.position;

            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                SetAnim("run2", true);
            }
            else
            {
                SetAnim("run3", true);
            }

            transform.DOMoveX(posPlayer.x + UnityEngine.Random.Range(-0.8f, 0.8f), 3f).SetSpeedBased().SetEase(Ease.Linear).OnComplete(EndRun);
        }

        /// <summary>
        /// The attack2 played here raises the 'attack' event, whose type 11 branch spawns the blast
        /// and destroys this enemy. isShield makes Hit_Player ignore hits during that animation.
        /// </summary>
        void EndRun()
        {
            if (!isdeath)
            {
                isShield = true;

                SetAnim("attack2", false);
            }
        }

        /// <summary>
        /// Tints the named skeleton slots with colorE[idColor]. Type 12 tints eight of them and
        /// skips the six in the inner block; all other types tint all fourteen.
        /// </summary>
        private void SetColor()
        {
            Color c = colorE[idColor];

            skeletonAnimationHead.skeleton.FindSlot("than").SetColor(c);
            skeletonAnimationHead.skeleton.FindSlot("dau").SetColor(c);
            skeletonAnimationHead.skeleton.FindSlot("dau2").SetColor(c);
            skeletonAnimationHead.skeleton.FindSlot("dau4").SetColor(c);
            
            if (typeOfEnemy != 12)
            {
                skeletonAnimationHead.skeleton.FindSlot("dau3").SetColor(c);
                skeletonAnimationHead.skeleton.FindSlot("dau5").SetColor(c);

                skeletonAnimationHead.skeleton.FindSlot("chan").SetColor(c);
                skeletonAnimationHead.skeleton.FindSlot("chan2").SetColor(c);
                skeletonAnimationHead.skeleton.FindSlot("chan3").SetColor(c);
                skeletonAnimationHead.skeleton.FindSlot("chan4").SetColor(c);
            }
            
            skeletonAnimationHead.skeleton.FindSlot("tay").SetColor(c);
            skeletonAnimationHead.skeleton.FindSlot("tay2").SetColor(c);
            skeletonAnimationHead.skeleton.FindSlot("tay3").SetColor(c);
            skeletonAnimationHead.skeleton.FindSlot("tay4").SetColor(c);
        }

        /// <summary>
        /// Plays the spawn effect as a child for 0.5 seconds. Through afterInstance, it also makes
        /// the enemy ignore hits for the first 0.3 seconds.
        /// </summary>
        private void InstanceEffShow()
        {
            StartCoroutine(afterInstance());

            GameObject effShow = Instantiate(Resources.Load("Show")) as GameObject;
            effShow.transform.parent = transform;

            effShow.transform.localPosition = Vector3.zero;

            Destroy(effShow, 0.5f);
        }

        /// <summary>
        /// Spawn protection window: Hit_Player skips damage and reactions while isShield is set.
        /// </summary>
        private IEnumerator afterInstance()
        {
            isShield = true;

            yield return new WaitForSeconds(0.3f);

            isShield = false;
        }

        /// <summary>
        /// Rolls stats for stages 0 to 65 from the two tables. The random offsets are added to the
        /// current distance and speed values, so each call adds to them rather than replacing them.
        /// </summary>
        private void SetDataEnemy()
        {
            // Type 4 on stage 10 gives 1200 * 5 = 6000 health.
            HealthMaxEnemy = (healthAllEnemy[typeOfEnemy]) * hesoH[crrStage];

            damageEnemy = (int)(damageAllEnemy[typeOfEnemy] * hesoD[crrStage]);

            // One shared offset keeps the gap between the attack and release distances unchanged.
            float add = UnityEngine.Random.Range(-0.05f, 0.2f);

            distanceAttack += add;

            distanceAttackNone += add;

            speed += UnityEngine.Random.Range(0f, 0.4f);

            // Saved after the roll, so End and Slow restore or scale the rolled speed.
            crrSpeed = speed;

            // Starting health, kept for the health bar share and the type 11 60% threshold.
            currentHealthMax = HealthMaxEnemy;
        }

        /// <summary>
        /// Stats for endless stage 66: table base times the last multiplier-table entry times the
        /// caller's multipliers. Type 0 with hpB 2 gives 600 * 80 * 2 = 96000 health; with dmgB 1,
        /// damage is (int)(50 * 18) = 900. Spawners call it before Start, which skips SetDataEnemy
        /// on stage 66, so these values stay.
        /// </summary>
        public void SetDataEndless(float hpB, float dmgB, int numbercoin)
        {
            HealthMaxEnemy = 0;

            damageEnemy = 0;

            // Kept so AfterShieldDie can pass the same multipliers to the replacement.
            crrhpB = hpB;

            crrdmgB = dmgB;

            HealthMaxEnemy = (healthAllEnemy[typeOfEnemy]) * hesoH[66] * hpB;

            damageEnemy = (int)(damageAllEnemy[typeOfEnemy] * hesoD[66] * dmgB);

            // Wider negative range than SetDataEnemy: -0.1 to 0.2.
            float add = UnityEngine.Random.Range(-0.1f, 0.2f);

            distanceAttack += add;

            distanceAttackNone += add;

            speed += UnityEngine.Random.Range(0f, 0.4f);

            crrSpeed = speed;


            currentHealthMax = HealthMaxEnemy;
            
            // The endless coin base comes from the caller instead of stage + 5. crrcoinB keeps the
            // value before the pet bonus, because the replacement's own SetDataEndless adds the
            // bonus again.
            coinDrop = numbercoin;

            crrcoinB = numbercoin;

            if (GameManager.idPet == 0)
            {
                coinDrop = coinDrop + coinDrop / 2;
            }
        }

        /// <summary>
        /// Runs every frame, even after death: it keeps depth and distance current. AI runs only
        /// while the enemy is alive, not rushing and not paused.
        /// </summary>
        private void Update()
        {
            // Depth follows x so overlapping enemies draw in a stable order: x = 5 gives z =
            // -0.05.
            transform.position = new Vector3(transform.position.x, transform.position.y, -transform.position.x / 100f);

            if (_target == null)
            {
                // No target yet: keep looking until the player is within 40 units.
                FindPlayer();
            }
            else
            {
                distance = Mathf.Abs(transform.position.x - _target.transform.position.x);
            }

            if (!isdeath && !isKillyourself)
            {
                if (!GameManager.isStop)
                {
                    // The cooldown clock advances only while the game is not paused.
                    currentTime += Time.deltaTime;
                    
                    if (typeOfEnemy < 21)
                    {
                        EnemyNorMal();
                    }
                    else
                    {
                        Boss();
                        // The flame keeps hitting each frame for as long as the type 24 flame is
                        // out.
                        if (isRay)
                        {
                            RayFireBoss4();
                        }
                    }
                }
                else
                {
                    // Paused: idle and remove any burning flame, since the 'end' event that would
                    // remove it may not arrive.
                    SetAnim("idle", true);
                    if (firee != null)
                    {
                        Destroy(firee);
                    }
                }
            }
        }

        /// <summary>
        /// Flame hit check for type 24 while isRay is set: a 3.6-unit ray from 0.9 above the
        /// origin, in the facing direction, masked to the Player layer. It runs every frame, so the
        /// fixed damage (100, or 150 from stage 60) lands once per frame the player stays in the
        /// ray.
        /// </summary>
        void RayFireBoss4()
        {
            RaycastHit2D hit;

            if (isRight)
            {
                hit = Physics2D.Raycast(transform.position + new Vector3(0, 0.9f, 0), Vector2.right, 3.6f, 1 << LayerMask.NameToLayer("Player"));
            }
            else
            {
                hit = Physics2D.Raycast(transform.position + new Vector3(0, 0.9f, 0), -Vector2.right, 3.6f, 1 << LayerMask.NameToLayer("Player"));
            }

            // Editor-only visual aid; both directions are drawn at unit length whatever isRight
            // is.
            Debug.DrawRay(transform.position + new Vector3(0, 0.9f, 0), Vector2.right, Color.blue);
            Debug.DrawRay(transform.position + new Vector3(0, 0.9f, 0), -Vector2.right, Color.white);
            // Stage 60 and later use the higher flame damage instead of damageEnemy.
            if (hit.collider != null)
            {
                if (crrStage < 60)
                {
                    hit.collider.GetComponent<PlayerController>().getHit_Enemy(100);
                }
                else
                {
                    hit.collider.GetComponent<PlayerController>().getHit_Enemy(150);
                }
            }
        }

        /// <summary>
        /// Per-frame AI for types below 21. The top block chases, the AItype branch decides when to
        /// stop and attack, and the bottom block drops attack state once the target is far enough
        /// away. Attack animations only start here; the hit itself comes from ActiveSkill.
        /// </summary>
        void EnemyNorMal()
        {
            // Chase only when no attack, hurt, fall, knockback flight, flee or leap is active and
            // the last one-shot animation has finished.
            if (!isattack && !ishurt && isComplete && !isAttacking && !isFall && !isFly && !isRun && !isJump)
            {
                if (transform.position.x < _target.transform.position.x)
                {
                    rigi.velocity = new Vector2(speed, rigi.velocity.y);
                    // Skeletons of type 16 and up face the other way by default, so the flip is
                    // reversed for them, here and in FlipEnemy.
                    if (typeOfEnemy < 16)
                    {
                        skeletonAnimationHead.skeleton.flipX = false;
                    }
                    else
                    {
                        skeletonAnimationHead.skeleton.flipX = true;
                    }

                    SetAnim("run", true);
                }
                else
                {
                    rigi.velocity = new Vector2(-speed, rigi.velocity.y);
                    if (typeOfEnemy < 16)
                    {
                        skeletonAnimationHead.skeleton.flipX = true;
                    }
                    else
                    {
                        skeletonAnimationHead.skeleton.flipX = false;
                    }

                    SetAnim("run", true);
                }
            }

            if (AItype == 0)
            {
                // Stops and faces the target once inside distanceAttack. Facing is frozen while an
                // attack plays, so the swing does not turn mid-animation.
                if (distance < distanceAttack && _target != null && !ishurt && isComplete &&  !isFall && !isFly)
                {
                    isattack = true;

                    rigi.velocity = new Vector2(0, rigi.velocity.y);
                    if (!isAttacking)
                    {
                        FlipEnemy();
                    }

                    // Cooldown: AnimationComplete resets currentTime to 0 when an attack ends, so
                    // attacks come at least 1.5 seconds plus the animation length apart. At
                    // exactly 1.5 neither branch runs for that frame.
                    if (currentTime > 1.5f)
                    {
                        // Aim is taken once, on the first frame of the attack, so the shot fired
                        // at the 'attack' event goes where the player was at that moment.
                        if (typeOfEnemy == 9 && !isAttacking)
                        {
                            TinhAngle();
                        }
                        isAttacking = true;
                        SetAnim("attack1", false);
                    }
                    else if (currentTime < 1.5f)
                    {
                        SetAnim("idle", true);
                    }
                }
            }
            else if (AItype == 1)
            {
                // Attacks only in a band. The lower bound is rolled anew each frame between 3 and
                // 3.4, so the near edge varies slightly from frame to frame.
                if (distance < distanceAttack && distance > UnityEngine.Random.Range(3f, 3.4f) && _target != null && !ishurt && isComplete && !isFall && !isFly && !isRun)
                {
                    isattack = true;

                    rigi.velocity = new Vector2(0, rigi.velocity.y);
                    if (!isAttacking)
                    {
                        FlipEnemy();
                    }

                    if (currentTime > 1.5f)
                    {
                        isAttacking = true;
                        SetAnim("attack1", false);
                    }
                    else if (currentTime < 1.5f)
                    {
                        SetAnim("idle", true);
                    }
                }
                else if (distance < 3.5f && _target != null && !ishurt && isComplete && !isFall && !isFly && !isAttacking)
                {
                    // Too close: flee in typeMove's direction at speedA. isRun blocks the chase
                    // until distance exceeds 3.5 again.
                    isRun = true;

                    // Arena edges: past x 18 the enemy turns to flee left, and below -11 it turns
                    // to flee right, so it does not run off the stage.
                    if (transform.position.x > 18f)
                    {
                        typeMove = 0;
                    }

                    if (transform.position.x < -11f)
                    {
                        typeMove = 1;
                    }

                    if (typeMove == 0)
                    {
                        rigi.velocity = new Vector2(-speedA, rigi.velocity.y);
                        skeletonAnimationHead.skeleton.flipX = true;
                        SetAnim("run", true);
                    }
                    else
                    {
                        rigi.velocity = new Vector2(speedA, rigi.velocity.y);
                        skeletonAnimationHead.skeleton.flipX = false;
                        SetAnim("run", true);
                    }
                }
                else if (distance > 3.5f && _target != null)
                {
                    // Far enough again; the chase block at the top takes over on the next frame.
                    isRun = false;
                }
            }
            else
            {
                // Leap band of 2 to 3 units. Before the cooldown ends the enemy keeps walking
                // toward the target instead of idling, which can carry it into the close band
                // below.
                if (distance < 3f && distance >= 2f && _target != null && !ishurt && isComplete && !isJump && !isFall && !isFly)
                {
                    isattack = true;

                    rigi.velocity = new Vector2(0, rigi.velocity.y);
                    if (!isAttacking)
                    {
                        FlipEnemy();
                    }

                    if (currentTime > 1.5f)
                    {
                        isAttacking = true;
                        // Blocks another leap and the hurt reaction until the animation completes,
                        // End runs, or the target is more than 3.2 away.
                        isJump = true;
                        
                        SetAnim("attack2", false);
                    }
                    else if (currentTime < 1.5f)
                    {
                        if (transform.position.x < _target.transform.position.x)
                        {
                            rigi.velocity = new Vector2(speed, rigi.velocity.y);
                            skeletonAnimationHead.skeleton.flipX = false;

                            SetAnim("run", true);
                        }
                        else
                        {
                            rigi.velocity = new Vector2(-speed, rigi.velocity.y);
                            skeletonAnimationHead.skeleton.flipX = true;

                            SetAnim("run", true);
                        }
                    }
                }

                // Close strike under 1.3 units, with a shorter 1 second cooldown than the leap.
                if (distance < 1.3f && _target != null && !ishurt && isComplete && !isFall && !isFly)
                {
                    isattack = true;

                    rigi.velocity = new Vector2(0, rigi.velocity.y);
                    if (!isAttacking)
                    {
                        FlipEnemy();
                    }

                    if (currentTime > 1f)
                    {
                        isAttacking = true;
                        SetAnim("attack1", false);
                    }
                    else if (currentTime < 1f)
                    {
                        SetAnim("idle", true);
                    }
                }

                // Beyond the release distance only isattack drops; isAttacking and isJump are
                // cleared by the block below.
                if (distance > distanceAttackNone && _target != null)
                {
                    isattack = false;
                }
            }

            // Dropping attack state waits while an attack animation plays, so a target stepping
            // out of range does not cancel a swing already under way.
            if (AItype < 2)
            {
                if (distance > distanceAttackNone && _target != null && !isAttacking)
                {
                    isattack = false;
                    isAttacking = false;
                }
            }
            else
            {
                if (distance > 3.2f && _target != null && !isAttacking)
                {
                    isattack = false;
                    isAttacking = false;
                    isJump = false;
                }
            }
        }

        /// <summary>
        /// Boss AI: the same chase and attack frame as EnemyNorMal, but the attack is chosen from
        /// randomAtk. Below 4 is the first group, 4 to 7 the second, 8 and up attack3. Types 21,
        /// 24, 26 and 27 roll only 0 to 7 and type 25 gets only 0 or 6, so the final attack3 branch
        /// is reached only by the other boss types, a third of the time.
        /// </summary>
        void Boss()
        {
            // isMove and isDown also block the chase, so dashes, lunges and downed phases are not
            // overridden by velocity writes.
            if (!isattack && !ishurt && isComplete && !isAttacking && !isFall && !isFly && !isRun && !isMove && !isDown)
            {
                if (transform.position.x < _target.transform.position.x)
                {
                    rigi.velocity = new Vector2(speed, rigi.velocity.y);
                    // Bosses use the reversed flip, the same as types 16 and up in FlipEnemy.
                    skeletonAnimationHead.skeleton.flipX = true;

                    SetAnim("run", true);
                }
                else
                {
                    rigi.velocity = new Vector2(-speed, rigi.velocity.y);
                    skeletonAnimationHead.skeleton.flipX = false;

                    SetAnim("run", true);
                }
            }

            if (distance < distanceAttack && _target != null && !ishurt && isComplete && !isFall && !isFly && !isMove && !isDown)
            {
                isattack = true;

                rigi.velocity = new Vector2(0, rigi.velocity.y);
                if (!isAttacking)
                {
                    FlipEnemy();
                }

                if (currentTime > 1.5f)
                {
                    isAttacking = true;

                    if (randomAtk < 4)
                    {
                        // Type 21's first group is a ranged attack3 (ShowBullet2 in ActiveSkill).
                        if (typeOfEnemy == 21)
                        {
                            SetAnim("attack3", false);
                        }else if (typeOfEnemy == 27)
                        {
                            // isAtking holds the chosen attack for the rest of the window, so
                            // changing distance cannot switch it. AnimationComplete clears it, and
                            // so does End when it cuts the attack short with idle.
                            // Type 27 uses attack1 beyond 2 units and attack2 within; type 26
                            // below reverses that at 3.
                            if (distance < distanceAttack && distance > 2f && !isAtking)
                            {
                                SetAnim("attack1", false);
                                isAtking = true;
                            }
                            else if (distance <= 2f && !isAtking)
                            {
                                SetAnim("attack2", false);
                                isAtking = true;
                            }
                        }else if (typeOfEnemy == 26)
                        {
                            if (distance < distanceAttack && distance > 3 && !isAtking)
                            {
                                SetAnim("attack2", false);
                                isAtking = true;
                            }
                            else if (distance <= 3 && !isAtking)
                            {
                                SetAnim("attack1", false);
                                isAtking = true;
                            }
                        }
                        else
                        {
                            // Bosses without their own rule (22, 23, 24, 25, 28, 29) use attack1
                            // here.
                            SetAnim("attack1", false);
                        }
                    }
                    else if (randomAtk < 8)
                    {
                        if (typeOfEnemy == 21)
                        {
                            // The dash starts once; isMove keeps Boss from re-entering until
                            // AnimationComplete clears it after the attack2 that ends the dash.
                            if (!isMove)
                            {
                                isMove = true;
                                SetAnim("run", true);
                                posPlayer = _target.transform.position;

                                Boss1Move();
                            }
                        }
                        else if (typeOfEnemy == 26)
                        {
                            SetAnim("attack3", false);
                        }
                        else
                        {
                            SetAnim("attack2", false);
                        }


                    }
                    else
                    {
                        SetAnim("attack3", false);
                    }
                }
                else if (currentTime < 1.5f)
                {
                    SetAnim("idle", true);
                }
            }

            // Release is also held during a dash or downed phase, so those are not cut short by
            // distance.
            if (distance > distanceAttackNone && _target != null && !isAttacking && !isMove && !isDown)
            {
                isattack = false;
                isAttacking = false;
            }
        }
        


        /// <summary>
        /// Boss 21 dash at 5 units per second, with the animation at 4x speed. Normally it stops 5
        /// units from the player on its own side. If the player is to its left and it is past x 14,
        /// or to its right and below -8, it crosses to 5 units past the player instead. Boss at 10
        /// with the player at 6 gives 11; boss at 16 with the player at 6 gives 1.
        /// </summary>
        private void Boss1Move()
        {
            skeletonAnimationHead.timeScale = 4f;

            if (posPlayer.x < transform.position.x)
            {
                if (transform.position.x <= 14f)
                {
                    skeletonAnimationHead.skeleton.flipX = true;
                    transform.DOMoveX(posPlayer.x + 5f, 5f).SetSpeedBased().SetEase(Ease.Linear).OnComplete(EndBoss1Move);
                }
                else
                {
                    skeletonAnimationHead.skeleton.flipX = false;
                    transform.DOMoveX(posPlayer.x - 5f, 5f).SetSpeedBased().SetEase(Ease.Linear).OnComplete(EndBoss1Move);
                }
            }
            else
            {
                if (transform.position.x >= -8f)
                {
                    skeletonAnimationHead.skeleton.flipX = false;
                    transform.DOMoveX(posPlayer.x - 5f, 5f).SetSpeedBased().SetEase(Ease.Linear).OnComplete(EndBoss1Move);
                }
                else
                {
                    skeletonAnimationHead.skeleton.flipX = true;
                    transform.DOMoveX(posPlayer.x + 5f, 5f).SetSpeedBased().SetEase(Ease.Linear).OnComplete(EndBoss1Move);
                }
            }
        }

        /// <summary>
        /// Ends the dash with a shielded attack2. AnimationComplete drops the shield for type 21
        /// attack2 and clears isMove. timeScale returns to 1.5, the rate End also restores.
        /// </summary>
        void EndBoss1Move()
        {
            isShield = true;
            skeletonAnimationHead.timeScale = 1.5f;
            FlipEnemy();
            SetAnim("attack2", false);
        }

        /// <summary>
        /// Aims 0.4 below the target's origin. Atan2 gives the direction in degrees, and
        /// subtracting 90 lets a rotation of the up vector (0,1,1) about z point at the target,
        /// with z unchanged. A target straight to the right gives -90, which turns (0,1) into
        /// (1,0).
        /// </summary>
        void TinhAngle()
        {
            Vector3 targetOnScreen = _target.transform.position + new Vector3(0, -0.4f, 0);

            Vector3 vec2 = targetOnScreen - transform.position;
            angle = Mathf.Atan2(vec2.y, vec2.x) * Mathf.Rad2Deg - 90;
            
            vecAngleFow = Quaternion.AngleAxis(angle, Vector3.forward) * new Vector3(0, 1f, 1f);
        }

        /// <summary>
        /// Fires the type 9 shot along vecAngleFow from a muzzle 0.8 units ahead and 0.7 up. The
        /// sprite is turned to angle + 180, and the force is vecAngleFow times speedBullet, 400 for
        /// type 9.
        /// </summary>
        void SetWayBullet(float speedBullet)
        {
            GameObject newBlX = Instantiate(bullet);

            if (!isRight)
            {
                newBlX.transform.position = transform.position + new Vector3(-0.8f, 0.7f, 0f);
            }
            else
            {
                newBlX.transform.position = transform.position + new Vector3(0.8f, 0.7f, 0f);
            }

            newBlX.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle + 180));
            newBlX.GetComponent<Rigidbody2D>().AddForce(vecAngleFow * speedBullet);
            newBlX.GetComponent<BulletController>().damageBullet = damageEnemy;
        }

        /// <summary>
        /// Starts an animation on track 0 only when a different one is current, so per-frame calls
        /// like SetAnim("run", true) do not restart it. By the same rule, asking for the animation
        /// that is already current does nothing.
        /// </summary>
        private void SetAnim(string nameAnim, bool loop)
        {
            if (skeletonAnimationHead.AnimationName != nameAnim)
            {
                skeletonAnimationHead.state.SetAnimation(0, nameAnim, loop);
            }
        }

        /// <summary>
        /// Called every frame while _target is null. It looks the player up again and adopts it as
        /// target only when within 40 units on x.
        /// </summary>
        void FindPlayer()
        {
            player = GameObject.FindGameObjectWithTag("Player");

            distance = Mathf.Abs(transform.position.x - player.transform.position.x);

            if (distance < 40f)
            {
                _target = player;
            }
        }

        /// <summary>
        /// Callback for every completed animation. Looping idle and run are ignored. Any other
        /// completion ends the current action: attack ends restart the cooldown and reroll the next
        /// boss attack, and every case then clears the action flags so the chase can resume.
        /// </summary>
        void AnimationComplete(TrackEntry entry)
        {

            if (entry.animation.name != "idle" && entry.animation.name != "run")
            {
                if (entry.animation.name == "attack1" || entry.animation.name == "attack2" || entry.animation.name == "attack3")
                {

                    // Type 29 stays down for 3 seconds after attack3 (EndDown); isDown keeps Boss
                    // from acting meanwhile.
                    if (entry.animation.name == "attack3" && typeOfEnemy == 29)
                    {
                        isDown = true;
                        SetAnim("down", true);
                        StartCoroutine(EndDown());
                    }
                    // Restarts the cooldown that EnemyNorMal and Boss compare against 1.5 or 1
                    // seconds.
                    currentTime = 0;
                    if (typeOfEnemy == 21 || typeOfEnemy == 24 || typeOfEnemy == 26 || typeOfEnemy == 27)
                    {
                        // Values 0 to 7 only: an even split between the first and second groups.
                        randomAtk = UnityEngine.Random.Range(0, 8);

                        if (typeOfEnemy == 21 && entry.animation.name == "attack2")
                        {
                            // The dash's closing attack2 is over, so the shield set by
                            // EndBoss1Move drops.
                            isShield = false;
                        }

                    }
                    else if (typeOfEnemy == 25)
                    {
                        countAtk++;

                        // Every sixth completed attack picks 6, which is attack2 for type 25; the
                        // rest pick 0, attack1.
                        if (countAtk % 6 == 0)
                        {
                            randomAtk = 6;
                        }
                        else
                        {
                           randomAtk = 0;
                        }

                        // After attack2, type 25 lies down and moves to y -2 over 1 second. isDown
                        // opens it to damage in Hit_Player and stops Boss from acting until
                        // AfterMet raises it again 8 seconds later.
                        if (entry.animation.name == "attack2")
                        {
                            isDown = true;
                            SetAnim("die", false);
                            transform.DOMoveY(-2f, 1f).SetEase(Ease.Linear);
                            
                            StartCoroutine(AfterMet());
                        }
                        
                    }
                    else
                    {
                        // Values 0 to 11: each of the three boss branches gets a third.
                        randomAtk = UnityEngine.Random.Range(0, 12);
                    }
                }

                // Get-up finished: the enemy can act and take hits again.
                if (entry.animation.name == "up")
                {
                    isFall = false;
                    isShield = false;
                }

                // Type 5's fall ends with it replaced by a fresh enemy (AfterShieldDie), not a
                // fade-out.
                if (entry.animation.name == "fall" && typeOfEnemy == 5)
                {
                    AfterShieldDie();
                }
                // Runs for every non-loop completion, including hit, fall, up and die, so any
                // one-shot ending releases the enemy.
                isMove = false;
                isSkill = false;
                ishurt = false;
                countBullet = 0;
                isAttacking = false;
                isAtking = false;
                isJump = false;
                isattack = false;
                isComplete = true;
                countbulletBoss7 = 0;

                // Stops horizontal drift after the action; dead enemies keep their velocity
                // untouched.
                if (!isdeath)
                {
                    rigi.velocity = new Vector2(0, rigi.velocity.y);
                }
            }
        }

        /// <summary>
        /// Ends type 25's downed phase: restarts the cooldown from zero and lifts it back to y -1.
        /// </summary>
        IEnumerator AfterMet()
        {
            yield return new WaitForSeconds(8f);
            isDown = false;
            currentTime = 0f;
            SetAnim("idle", true);
            transform.DOMoveY(-1f, 1f).SetEase(Ease.Linear);
        }

        /// <summary>
        /// Releases type 29 from its post-attack3 down state.
        /// </summary>
        IEnumerator EndDown()
        {
            yield return new WaitForSeconds(3f);
            isDown = false;
        }

        /// <summary>
        /// Replaces a type 5 enemy after its fall with the prefab at Resources "Enemy/0". The new
        /// object has not run Start yet, so the fields set here take effect there. isInstance keeps
        /// the copied look, isFall blocks the AI until 'up' completes, and on stage 66 the endless
        /// stats are in place before Start skips SetDataEnemy. The registry swap keeps the same
        /// count in GameManager.AllEnemy.
        /// </summary>
        void AfterShieldDie()
        {
            GameObject newEnemy = Instantiate(Resources.Load("Enemy/0"), transform.position, Quaternion.identity) as GameObject;
            newEnemy.GetComponent<EnemyController>().isFall = true;
            newEnemy.GetComponent<EnemyController>().isInstance = true;
            newEnemy.GetComponent<EnemyController>().idWear = idWear;
            newEnemy.GetComponent<EnemyController>().idColor = idColor;
            if (crrStage == 66)
            {
                newEnemy.GetComponent<EnemyController>().SetDataEndless(crrhpB, crrdmgB, crrcoinB);
            }

            // Starting on 'up' makes the replacement stand up; its AnimationComplete then clears
            // isFall and isShield.
            newEnemy.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "up", false);

            // Faces the replacement toward the target using the normal-type flip rule.
            if (transform.position.x < _target.transform.position.x)
            {
                newEnemy.GetComponent<SkeletonAnimation>().skeleton.flipX = false;
            }
            else
            {
                newEnemy.GetComponent<SkeletonAnimation>().skeleton.flipX = true;
            }
            GameManager.AllEnemy.Add(newEnemy);
            GameManager.AllEnemy.Remove(gameObject);
            Destroy(gameObject);
        }

        /// <summary>
        /// Handles Spine animation events. 'attack' triggers the type's hit or projectile at the
        /// keyed frame; 'attack1' and 'footstep' push some types forward; 'end' stops the type 24
        /// flame. An animation can carry several events, and each one calls in, which is why
        /// countBullet exists.
        /// </summary>
        private void ActiveSkill(TrackEntry entry, Spine.Event e)
        {
            if (e.Data.name == "attack")
            {
                switch (typeOfEnemy)
                {
                    case 0:
                        attackPlayer();
                        break;
                    case 1:
                        attackPlayer();
                        break;
                    case 2:
                        ShowBullet(new Vector3(0.8f, 0.8f, 0f), 0);
                        break;
                    case 3:
                        ShowBulletEnemy3();
                        break;
                    case 4:
                        attackPlayer();
                        break;
                    case 5:
                        attackPlayer();
                        break;
                    case 6:
                        ShowBullet(new Vector3(0.8f, 0.7f, 0f), 0);
                        break;
                    case 7:
                      AudioController.Instance.SoundGun4();
                      ShowBullet(new Vector3(0.8f, 0.7f, 0f), 0);
                        break;
                    case 8:
                        attackPlayer();
                        break;
                    case 9:
                        SetWayBullet(400f);
                        break;
                    case 10:
                        attackPlayer();
                        // Damage lands on every event, but the 20% stun roll happens only on the
                        // first event of an animation, and only with the player in range and
                        // within 0.4 on y.
                        if (countBullet == 0)
                        {
                            if (distance < distanceAttack)
                            {
                                if (Mathf.Abs(transform.position.y - player.transform.position.y) <= 0.4f)
                                {
                                    int chan = UnityEngine.Random.Range(0, 100);
                                    if (chan < 20f)
                                    {
                                        player.GetComponent<PlayerController>().Sock();
                                    }
                                }
                            }

                            countBullet++;
                        }
                        break;
                    case 11:
                        
                        // attack1 lobs a bullet in an arc to the player's position at this event,
                        // peaking 3 units high over 0.5 seconds. Any other animation here is the
                        // attack2 from EndRun: it spawns a blast dealing four times damageEnemy
                        // and removes this enemy at once, without the death path, drops or
                        // EnemyKilled.
                        if (entry.animation.name == "attack1")
                        {
                            GameObject newBlX = Instantiate(bullet, pointAttack.position, Quaternion.identity);
                            newBlX.transform.DOJump(player.transform.position, 3f, 1, 0.5f).SetEase(Ease.Linear);
                            newBlX.GetComponent<BulletController>().damageBullet = damageEnemy;
                        }
                        else
                        {
                            GameObject exNew = Instantiate(Resources.Load("Explode2Enemy12"), pointAttack.position, Quaternion.identity) as GameObject;
                            exNew.GetComponent<Explode>().dmg = damageEnemy * 4;
                            GameManager.AllEnemy.Remove(gameObject);
                            Destroy(gameObject);
                        }
                        break;
                    case 12:
                        attackPlayer();
                        break;
                    case 13:
                        ShowBulletEnemy13();
                        break;
                    case 14:
                        SetWayPoison();
                        break;
                    case 15:
                        attackPlayer();
                        break;
                    case 16:
                        ShowBullet(pointAttack.position, 1);
                        break;
                    case 21:
                       
                        if (entry.animation.name == "attack3")
                        {
                            // Ranged attack3 of type 21 fires bullet2 from 0.6 ahead and 1 up.
                            ShowBullet2(new Vector3(0.6f, 1f, 0f));
                        }
                        else if (entry.animation.name == "attack2")
                        {                            
                                
                            
                            // The direction runs from pointEnd through pointAttack, so moving
                            // either point in the rig re-aims the shot. The same -90 offset and
                            // (0,1,1) rotation as TinhAngle turn it into a force direction.
                            Vector3 vec2 = pointAttack.position - pointEnd.position;
                            float angle2 = Mathf.Atan2(vec2.y, vec2.x) * Mathf.Rad2Deg - 90;
                            Vector3 mov = Quaternion.AngleAxis(angle2, Vector3.forward) * new Vector3(0, 1f, 1f);
                            GameObject newBlX = Instantiate(bullet, pointAttack.position, Quaternion.Euler(new Vector3(0f, 0f, angle2 - 90)));
                            newBlX.GetComponent<Rigidbody2D>().AddForce(mov * 500f);
                            newBlX.GetComponent<BulletController>().damageBullet = damageEnemy;
                            
                        }
                        break;
                    case 22:
                        
                        if (entry.animation.name == "attack3")
                        {
                            // Every event checks range with 0.5 extra reach. The fourth event of
                            // the animation also pushes the player away through DayPlayer.
                            if (distance < distanceAttack + 0.5f)
                            {
                                player.GetComponent<PlayerController>().getHit_Enemy(damageEnemy);
                            }
                            countBullet++;

                            if (countBullet == 4)
                            {
                                DayPlayer();
                            }
                        }
                        else
                        {
                            attackPlayer();
                        }
                        break;
                    case 23:
                        
                        // Type 23 hits on every animation; attack1 also pushes the player back.
                        attackPlayer();
                        if (entry.animation.name == "attack1")
                        {
                            DayPlayer();
                        }
                        break;
                    case 24:
                       
                        if (entry.animation.name == "attack1")
                        {
                            attackPlayer();

                            DayPlayer();
                        }
                        else
                        {
                            // isSkill keeps End from switching to idle and blocks Sock, Ice and
                            // Slow while the flame burns; the 'end' event clears it.
                            isSkill = true;
                            FirePlayer();
                        }
                        break;
                    case 25:
                        
                        if (entry.animation.name == "attack1")
                        {
                            // countBullet is zeroed just before the check, so each event fires one
                            // aimed shot from pointAtkBoss5[0].
                            countBullet = 0;

                            if (countBullet == 0)
                            {
                                ShowBulletBoss5();
                                countBullet++;
                            }
                        }
                        else
                        {
                            // Any other type 25 animation (attack2) launches the seven-pair
                            // barrage as a coroutine, so it keeps firing after this event returns.
                            StartCoroutine(ShowBullet2Boss5());
                        }
                        break;
                    case 26:
                        
                        if (entry.animation.name == "attack1" || entry.animation.name == "attack2")
                        {
                            attackPlayer();
                            
                            // Type 26: every attack hits, and attack1 and attack3 also roll a 40%
                            // stun within 0.5 extra reach and 0.6 on y; attack2 has no stun.
                            if (entry.animation.name == "attack1" && distance < distanceAttack + 0.5f)
                            {
                                if (Mathf.Abs(transform.position.y - player.transform.position.y) <= 0.6f)
                                {
                                    int chan = UnityEngine.Random.Range(0, 100);
                                    if (chan < 40)
                                    {
                                        player.GetComponent<PlayerController>().Sock();
                                    }
                                }
                            }
                        }
                        else
                        {
                            attackPlayer();

                            if (distance < distanceAttack + 0.5f)
                            {
                                if (Mathf.Abs(transform.position.y - player.transform.position.y) <= 0.6f)
                                {
                                    int chan = UnityEngine.Random.Range(0, 100);
                                    if (chan < 40)
                                    {
                                        player.GetComponent<PlayerController>().Sock();
                                    }
                                }
                            }
                        }
                        break;
                    case 27:
                        if (entry.animation.name == "attack3")
                        {
                            attackPlayer();
                        }
                        else if (entry.animation.name == "attack2")
                        {
                            // Type 27 attack2 fires one shell per event, each landing further out;
                            // attack1 has no branch here.
                            SetWayBulletBoss7();
                        }
                        break;
                    case 28:
                        attackPlayer();
                        break;
                    case 29:
                        if (entry.animation.name == "attack1")
                        {
                            ShowBullet(new Vector3(0.55f, 1.05f, 0f), 0);
                        }else if (entry.animation.name == "attack2")
                        {
                            // Type 29 attack2 draws a beam from pointAttack to 0.3 above the
                            // player at z -1 and removes it after 0.1 seconds.
                            lazeBoss = Instantiate(bullet2, transform.position, Quaternion.identity);
                            lazeBoss.GetComponent<LineRenderer>().SetPosition(0, new Vector3(pointAttack.position.x, pointAttack.position.y, -1f));
                            lazeBoss.GetComponent<LineRenderer>().SetPosition(1, new Vector3(player.transform.position.x, player.transform.position.y + 0.3f, -1f));
                            Destroy(lazeBoss, .1f);
                        }
                        break;
                }
            }
            else if (e.Data.name == "attack1")
            {
                if (typeOfEnemy == 29)
                {
                    // Type 29 lunges forward when its 'attack1' event fires.
                    MoveEnemy(550);
                }
            }
            else if (e.Data.name == "footstep")
            {
                if (typeOfEnemy == 8)
                {
                    // Types 8 and 28 are pushed forward on each footstep event, 350 per step.
                    MoveEnemy(350f);
                }
                else if(typeOfEnemy == 28)
                {
                    MoveEnemy(350f);
                }
            }
            else if (e.Data.name == "end")
            {
                // Closes the type 24 flame: clears isSkill, removes the flame object and stops the
                // ray checks.
                isSkill = false;

                if (firee != null)
                {
                    Destroy(firee);
                }

                isRay = false;
            }
        }

        /// <summary>
        /// Spawns the type 24 flame as a child so it follows the boss, 1.5 units ahead and 0.9 up,
        /// turned ±90 about y toward the facing side. It then starts the per-frame ray damage.
        /// </summary>
        void FirePlayer()
        {
            firee = Instantiate(bullet);
            firee.transform.parent = transform;

            if (isRight)
            {
                firee.transform.localPosition = new Vector3(1.5f, 0.9f, 0f);

                firee.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            }
            else
            {
                firee.transform.localPosition = new Vector3(-1.5f, 0.9f, 0f);

                firee.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
            }

            isRay = true;
        }

        /// <summary>
        /// Pushes the body in the facing direction taken from isRight. isMove is set here, which
        /// blocks Boss until the animation completes.
        /// </summary>
        void MoveEnemy(float forceMove)
        {
            isMove = true;

            if (isRight)
            {
                rigi.AddForce(Vector2.right * forceMove);
            }
            else
            {
                rigi.AddForce(-Vector2.right * forceMove);
            }
        }

        /// <summary>
        /// Each shell arcs through a high point 3 units ahead at y 6 and lands 1 + 1.5n units
        /// ahead, where n is the number of shells fired so far in this animation: 1, 2.5, 4 and so
        /// on. The DOPath speed of 8 is units per second.
        /// </summary>
        void SetWayBulletBoss7()
        {
            GameObject newBlX = Instantiate(bullet, pointAttack.position, Quaternion.identity);

            

            if (isRight)
            {
                posAttack[1] = transform.position + new Vector3((1f + countbulletBoss7 * 1.5f), 0f, 0f);
                posAttack[0] = new Vector3(transform.position.x + 3f, 6f, 0f);
            }
            else
            {
                posAttack[1] = transform.position + new Vector3(-(1f + countbulletBoss7 * 1.5f), 0f, 0f);
                posAttack[0] = new Vector3(transform.position.x - 3f, 6f, 0f);
            }

            newBlX.transform.DOPath(posAttack, 8f, PathType.CatmullRom, PathMode.Ignore, 10).SetLookAt(0.01f).SetSpeedBased().SetEase(Ease.Linear);
            newBlX.GetComponent<BulletController>().damageBullet = damageEnemy;

            countbulletBoss7++;
        }

        /// <summary>
        /// typeB 0 treats posA as an offset from the enemy, mirrored on x by facing. typeB 1 treats
        /// it as a world position and does not mirror it (type 16 passes pointAttack.position).
        /// Right-facing shots get scale x -1 to mirror the sprite, and both directions get a push
        /// of 550.
        /// </summary>
        void ShowBullet(Vector3 posA, int typeB)
        {
            GameObject newBl;
            if (isRight)
            {
                if (typeB == 0)
                {
                    newBl = Instantiate(bullet, transform.position + new Vector3(posA.x, posA.y, posA.z), Quaternion.identity);
                }
                else
                {
                    newBl = Instantiate(bullet, new Vector3(posA.x, posA.y, posA.z), Quaternion.identity);
                }
                
                newBl.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 550f);

                newBl.transform.localScale = new Vector3(-1, 1, 1);

                newBl.GetComponent<BulletController>().damageBullet = damageEnemy;
            }
            else
            {
                if (typeB == 0)
                {
                    newBl = Instantiate(bullet, transform.position + new Vector3(-posA.x, posA.y, posA.z), Quaternion.identity);
                }
                else
                {
                    newBl = Instantiate(bullet, new Vector3(posA.x, posA.y, posA.z), Quaternion.identity);
                }

                newBl.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 550f);
                newBl.GetComponent<BulletController>().damageBullet = damageEnemy;
            }
        }

        /// <summary>
        /// Same as ShowBullet with typeB 0, but using bullet2.
        /// </summary>
        void ShowBullet2(Vector3 posA)
        {
            if (isRight)
            {
                GameObject newBlX2 = Instantiate(bullet2, transform.position + new Vector3(posA.x, posA.y, posA.z), Quaternion.identity);

                newBlX2.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 550f);

                newBlX2.transform.localScale = new Vector3(-1, 1, 1);

                newBlX2.GetComponent<BulletController>().damageBullet = damageEnemy;
            }
            else
            {

                GameObject newBlX2 = Instantiate(bullet2, transform.position + new Vector3(-posA.x, posA.y, posA.z), Quaternion.identity);

                newBlX2.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 550f);
                newBlX2.GetComponent<BulletController>().damageBullet = damageEnemy;
            }
        }

        /// <summary>
        /// Three-shot spread: one straight at force 550 and two tilted at y ±0.15 at 500.
        /// LoadBullet turns each sprite to its direction, about 8.5 degrees for (1, 0.15).
        /// </summary>
        void ShowBulletEnemy3()
        {
            if (isRight)
            {
                LoadBullet(new Vector3(0.8f, 0.8f, 0f), new Vector2(1f, 0f), 550f);
                LoadBullet(new Vector3(0.8f, 0.8f, 0f), new Vector2(1f, 0.15f), 500f);
                LoadBullet(new Vector3(0.8f, 0.8f, 0f), new Vector2(1f, -0.15f), 500f);
            }
            else
            {
                LoadBullet(new Vector3(-0.8f, 0.8f, 0f), new Vector2(-1f, 0f), 550f);
                LoadBullet(new Vector3(-0.8f, 0.8f, 0f), new Vector2(-1f, 0.15f), 500f);
                LoadBullet(new Vector3(-0.8f, 0.8f, 0f), new Vector2(-1f, -0.15f), 500f);
            }
        }

        /// <summary>
        /// Aims at 0.4 above the player from pointAttack, using the same angle-to-vector rotation
        /// as TinhAngle. The sprite is turned to angle + 90 and mirrored on x.
        /// </summary>
        void ShowBulletEnemy13()
        {
            Vector3 targetOnScreen = player.transform.position + new Vector3(0, 0.4f, 0);

            Vector3 vec2 = targetOnScreen - pointAttack.transform.position;
            float angleBullet = Mathf.Atan2(vec2.y, vec2.x) * Mathf.Rad2Deg - 90;

            Vector3 mov = Quaternion.AngleAxis(angleBullet, Vector3.forward) * new Vector3(0, 1f, 1f);

            GameObject newBlX = Instantiate(bullet, pointAttack.position, Quaternion.Euler(new Vector3(0, 0, angleBullet + 90)));

            newBlX.transform.localScale = new Vector3(-1, 1, 1);
            newBlX.GetComponent<Rigidbody2D>().AddForce(mov * 400f);
            
            newBlX.GetComponent<BulletController>().damageBullet = damageEnemy;
        }

        /// <summary>
        /// dir is not normalised, so the tilted shots get a push slightly larger than force alone:
        /// (1, 0.15) has length about 1.011.
        /// </summary>
        void LoadBullet(Vector3 pos, Vector2 dir, float force)
        {
            float angleDir = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

            GameObject newBlX = Instantiate(bullet, transform.position + new Vector3(pos.x,pos.y,pos.z), Quaternion.Euler(new Vector3(0f, 0f, angleDir)));
            
            newBlX.GetComponent<Rigidbody2D>().AddForce(dir * force);
            
            newBlX.GetComponent<BulletController>().damageBullet = damageEnemy;
        }

         /// <summary>
         /// Aims at the player's origin from pointAtkBoss5[countBullet], using the same
         /// angle-to-vector rotation as TinhAngle; countBullet must stay within the array.
         /// </summary>
         void ShowBulletBoss5()
        {
            Vector3 targetOnScreen = player.transform.position;

            Vector3 vec2 = targetOnScreen - pointAtkBoss5[countBullet].position;
            float angleBullet = Mathf.Atan2(vec2.y, vec2.x) * Mathf.Rad2Deg - 90;

            Vector3 mov = Quaternion.AngleAxis(angleBullet, Vector3.forward) * new Vector3(0, 1f, 1f);


            GameObject newBlX = Instantiate(bullet, pointAtkBoss5[countBullet].position, Quaternion.identity);
            newBlX.GetComponent<BulletController>().damageBullet = damageEnemy;
            newBlX.GetComponent<Rigidbody2D>().AddForce(mov * 400);
        }

        /// <summary>
        /// Lobs a poison shot. The landing point is 0 to 0.2 past the player on x and 0.1 to 0.3
        /// up; the high point sits midway on x, half the straight-line distance above the thrower.
        /// A thrower at (0,0) landing at (4,0.2) gives a distance of about 4.0 and a peak at (2,
        /// 2.0). It explodes on arrival through ExplodeSlow.
        /// </summary>
        void SetWayPoison()
        {
            poisonBullet = Instantiate(bullet, pointAttack.position, Quaternion.identity);

            float offsetX = UnityEngine.Random.Range(0f, 0.2f);

            float newHeight = UnityEngine.Random.Range(0.1f, 0.3f);

            posAttack[1] = player.transform.position + new Vector3(offsetX, newHeight, 0f);

            // Local distance hides the field of the same name within this method.
            float distance = Vector3.Distance(posAttack[1], transform.position);

            posAttack[0] = new Vector3((posAttack[1].x + transform.position.x) / 2f, transform.position.y + distance * 0.5f, 0);
            
            poisonBullet.transform.DOPath(posAttack, 6f, PathType.CatmullRom, PathMode.Ignore, 12).SetLookAt(0.1f).SetSpeedBased().SetEase(Ease.Linear).OnComplete(ExplodeSlow);
        }

        /// <summary>
        /// Spawns the blast where the poison shot arrived, then removes the shot.
        /// </summary>
        void ExplodeSlow()
        {
            Instantiate(Resources.Load("ExplodeEnemy15"), poisonBullet.transform.position, Quaternion.identity);
            Destroy(poisonBullet);
        }

        /// <summary>
        /// Fires seven pairs, one pair every 0.1 seconds, each pair mirrored left and right. Both
        /// shots rise through a point at the boss's x and y 6 and land 1.5 below the boss at 0.5 +
        /// 0.9i units out, from 0.5 to 5.9. Positions are re-read each round, so a moving boss
        /// shifts the later shots.
        /// </summary>
        IEnumerator ShowBullet2Boss5()
        {
            for(int i = 0; i < 7; i++)
            {
                yield return new WaitForSeconds(0.1f);

                GameObject newBlX = Instantiate(bullet, pointAttack.position, Quaternion.identity);

                posAttack[1] = transform.position + new Vector3( (0.5f +i * 0.9f), -1.5f, 0f);

                posAttack[0] = new Vector3(transform.position.x, 6f, 0);

                
                newBlX.transform.DOPath(posAttack, 9f, PathType.CatmullRom, PathMode.Ignore, 10).SetLookAt(0.01f).SetSpeedBased().SetEase(Ease.Linear);
                newBlX.GetComponent<BulletController>().damageBullet = damageEnemy;

                GameObject newBlX2 = Instantiate(bullet, pointAttack.position, Quaternion.identity);

                posAttack[1] = transform.position + new Vector3(-(0.5f + i * 0.9f), -1.5f, 0f);

                posAttack[0] = new Vector3(transform.position.x, 6f, 0);


                newBlX2.transform.DOPath(posAttack, 9f, PathType.CatmullRom, PathMode.Ignore, 10).SetLookAt(0.01f).SetSpeedBased().SetEase(Ease.Linear);
                newBlX2.GetComponent<BulletController>().damageBullet = damageEnemy;
            }
        }

        

        /// <summary>
        /// Melee hit test at the event frame: within distanceAttack on x and 0.4 on y. Type 16 gets
        /// 0.5 extra reach and 0.6 on y.
        /// </summary>
        void attackPlayer()
        {
            if (typeOfEnemy != 16)
            {
                if (distance < distanceAttack)
                {
                    if (Mathf.Abs(transform.position.y - player.transform.position.y) <= 0.4f)
                    {
                        player.GetComponent<PlayerController>().getHit_Enemy(damageEnemy);
                    }
                }
            }
            else
            {
                if (distance < distanceAttack + 0.5f)
                {
                    if (Mathf.Abs(transform.position.y - player.transform.position.y) <= 0.6f)
                    {
                        player.GetComponent<PlayerController>().getHit_Enemy(damageEnemy);
                    }
                }
            }
        }

         /// <summary>
         /// Landing on a Platform ends a knockback flight. The first landing after a knockdown
         /// starts the timed get-up, and countFall stops later contacts from starting it again.
         /// </summary>
         void OnCollisionEnter2D(Collision2D target)
        {
            if (target.gameObject.tag == "Platform")
            {
                if (isFall && countFall == 0)
                {
                    countFall++;
                    isFly = false;
                    StartCoroutine(AfterNga());
                }
                else
                {
                    isFly = false;
                }
            }
        }

        /// <summary>
        /// Applies a damaging hit. The damage is rolled to 80-100% and then raised by 1.5 for a
        /// crit and again for GameManager.isDmg, all in integer steps. Then health and the bar
        /// drop, a damage number and splash are spawned, and type 11 is checked for its rush.
        /// </summary>
        void Showblood(int dmg, bool isCrit, int way)
        {
            dmg = (int)(dmg * UnityEngine.Random.Range(0.8f, 1f));

            if (isCrit)
            {
                // Integer arithmetic: 90 becomes 135, and with isDmg also set it becomes 202.
                dmg = dmg * 3 / 2;
            }
            if (GameManager.isDmg)
            {
                dmg = dmg * 3 / 2;
            }
            HealthMaxEnemy -= dmg;
            // dmg is an int but currentHealthMax is a float, so the share is fractional: 135 out
            // of 900 moves the clip by 0.15.
            ClipHealthEnemy.ClipRect = new Rect(ClipHealthEnemy.ClipRect.x + dmg / currentHealthMax, 0f, 1f, 1f);

            // Damage still counts on a dead enemy; only the numbers, combo and splash are skipped.
            if (!isdeath)
            {
                if (!isCrit)
                {
                    GameObject blX = Instantiate(blood, transform.position + new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(1.8f,2.8f), 0f), Quaternion.identity);
                    blX.GetComponent<TextmeshBlood>().blood = dmg;
                }
                else
                {
                    GameObject blX = Instantiate(bloodCrit, transform.position + new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(1.8f, 2.8f), 0f), Quaternion.identity);
                    blX.GetComponent<TextmeshBlood>().blood = dmg;
                }

                // wayMove 20 hits do not feed the player's combo.
                if (way != 20)
                {
                    player.GetComponent<PlayerController>().InstanceCombo();
                }
                
                GameObject bloodF = Instantiate(bloodforce, transform.position + new Vector3(UnityEngine.Random.Range(-0.1f,0.1f), UnityEngine.Random.Range(0.5f, 1f), 0f), bloodforce.transform.rotation);
                // The splash is mirrored when the enemy is left of the player.
                if (transform.position.x < player.transform.position.x)
                {
                    bloodF.transform.localScale = new Vector3(-0.3f, 0.3f, 0.3f);
                }

                Destroy(bloodF, 0.5f);

                // kill your self
                if (typeOfEnemy == 11)
                {
                    // 60% of starting health: an enemy starting at 600 rushes once it drops to 360
                    // or less.
                    if (HealthMaxEnemy <= (currentHealthMax * 60 / 100) && !isKillyourself)
                    {
                        Killyourself();
                    }
                }
            }
        }

        /// <summary>
        /// Entry point for all damage to this enemy. It first decides whether the hit damages at
        /// all (shield, gun immunity on stages 60 to 65, per-type rules), then runs the death path
        /// once health reaches zero, then plays a reaction chosen by wayMove. wayMove 20 bypasses
        /// the per-type immunities of types 12, 13, 15 and 25, and Firerun uses 10. The isSkill
        /// parameter hides the field of that name.
        /// </summary>
        public void Hit_Player(int damage, int wayMove, bool isCrit, bool isGun, bool isSkill)
        {
            //setHP
            if (!isShield)
            {
                // On stages 60 to 65, gun hits never damage any type and only show a shield.
                if (crrStage >= 60 && crrStage < 66)
                {
                    if (isGun)
                    {
                        if (!isdeath)
                        {
                            InstanceShield(new Vector3(0.6f, 0.7f, 0f));
                        }
                    }else if(typeOfEnemy == 25)
                    {
                        if(wayMove == 20)
                        {
                            Showblood(damage, isCrit, 20);
                        }else if (isDown)
                        {
                            Showblood(damage, isCrit, wayMove);
                        }
                    }
                    else
                    {
                        Showblood(damage, isCrit, wayMove);
                    }
                }
                else if (typeOfEnemy == 5)
                {
                    if (isGun)
                    {
                        if (!isdeath)
                        {
                            
                            InstanceShield(new Vector3(0.6f, 0.5f, 0f));
                            AudioController.Instance.SoundShield();
                        }
                    }else
                    {
                        Showblood(damage, isCrit, wayMove);
                    }
                    
                }else if(typeOfEnemy == 12 || typeOfEnemy == 15)
                {
                    if (wayMove == 20)
                    {
                        Showblood(damage, isCrit, wayMove);
                    }
                    else if (!isGun)
                    {
                        Showblood(damage, isCrit, wayMove);
                    }
                }else if(typeOfEnemy == 13)
                {
                    if (wayMove == 20)
                    {
                        Showblood(damage, isCrit, wayMove);
                    }
                    else if (isGun)
                    {
                        Showblood(damage, isCrit, wayMove);
                    }
                }
                else if (typeOfEnemy == 25)
                {
                    if (wayMove == 20)
                    {
                        Showblood(damage, isCrit, wayMove);
                    }
                    else if (isDown)
                    {
                        Showblood(damage, isCrit, wayMove);
                    }
                }
                else
                {
                    Showblood(damage, isCrit, wayMove);
                }
            }

            // die
            if (HealthMaxEnemy <= 0f && !isdeath)
            {
                // isdeath makes this run once, even when more hits land after health has dropped
                // below zero.
                isdeath = true;

                // Cancels any pending End and rush so neither restarts animations after death.
                CancelInvoke("End");

                CancelInvoke("Killyourself");

                // Clears flags and any status effect visual. isdeath is already true, so End does
                // not switch to idle.
                End();
                
                barHP.SetActive(false);

                // Separate mission counters for melee and gun kills.
                if (!isGun)
                {
                    GameManager.progressMission[0]++;
                    GameManager.progressMissionDaily[0]++;
                }
                else
                {
                    GameManager.progressMission[1]++;
                    GameManager.progressMissionDaily[1]++;
                }

                checkDropItem(); // rớt item

                // With no target yet, no death animation plays and the enemy just fades after 0.1
                // seconds.
                if (_target != null)
                {
                    rigi.velocity = Vector2.zero;

                    if (typeOfEnemy < 21)
                    {
                        if (typeOfEnemy == 5)
                        {
                            skeletonAnimationHead.timeScale = 1f;
                            SetAnim("fall", false);
                        }
                        else if (typeOfEnemy == 16)
                        {
                            DeathNormal();
                        }
                        else
                        {
                            SetAnim("idle", true);

                            // This is the parameter: a skill kill explodes the ragdoll, and any
                            // other kill launches it.
                            if (!isSkill)
                            {
                                DeathRagdoll(isGun);
                            }
                            else
                            {
                                DeathExplode();
                            }
                            Invoke("changeColor", 1.2f);
                        }
                    }
                    else
                    {
                        
                        // Bosses also count toward the boss mission and always drop a gem and six
                        // coins, on top of checkDropItem's roll.
                        GameManager.progressMission[3]++;
                        GameManager.progressMissionDaily[3]++;

                        if (typeOfEnemy == 23)
                        {
                            SetAnim("idle", true);
                            DeathRagdoll(isGun);
                            Invoke("changeColor", 1.2f);
                        }
                        else
                        {
                            DeathNormal();
                        }

                        InstanceGemDrop();
                        InstanceCoinDrop();

                        if (crrStage < 66)
                        {
                            // Killing a boss on a normal stage ends the stage; endless stage 66
                            // continues.
                            _UIGamePlay.GetComponent<UIGamePlayController>().Win();
                        }
                    }
                }
                else
                {
                    Invoke("changeColor", 0.1f);
                }

                // Subscribers hear of the kill after drops and the death animation have started.
                if (EnemyKilled != null)
                {
                    EnemyKilled(this, EventArgs.Empty);
                }
            }
            
            // Reactions apply only to live types below 16 other than 12, and never while shielded,
            // rushing or mid-leap.
            if (!isdeath && !isShield && !isKillyourself && !isJump && typeOfEnemy < 16 && typeOfEnemy != 12)
            {
                if (wayMove == 1)
                {
                    if (_target != null)
                    {
                        if (typeOfEnemy != 5 && typeOfEnemy != 10 && typeOfEnemy != 13)
                        {
                            // wayMove 1 lifts the enemy to a y of -0.3 to -0.05; types 5, 10 and
                            // 13 are never lifted.
                            Fly(-0.3f, -0.05f);
                        }
                    }
                }
                else if (wayMove == 0)
                {
                    if (_target != null)
                    {
                        // wayMove 0 staggers half the time, and only when not already attacking or
                        // hurt; type 15 never staggers.
                        randomHurt = UnityEngine.Random.Range(0, 100);

                        //==========Hurt
                        if (!isAttacking && !ishurt && randomHurt < 50 && typeOfEnemy != 15)
                        {
                            SetAnim("hit", false);
                            ishurt = true;

                            // Knockback of 110 along x, away from the target.
                            ForceEnemy(1f, 0f, 110f, 110f);

                            isComplete = false;
                        }
                    }
                }
                else if (wayMove == 2 || wayMove == 4)
                {
                    if (typeOfEnemy != 13)
                    {
                        if (_target != null)
                        {
                            // Type 5 skips the fall state but still gets the push below.
                            if (typeOfEnemy != 5)
                            {
                                SetAnim("fall", false);
                                ishurt = true;
                                isFall = true;
                                countFall = 0;
                                isComplete = false;
                            }
                            // A knockdown while already airborne uses the lighter push of wayMove
                            // 4.
                            if (wayMove == 2 && !isFly)
                            {
                                ForceEnemy(1f, 0.7f, 180f, 240f);
                            }
                            else if (wayMove == 4 || isFly)
                            {
                                ForceEnemy(1f, 0.6f, 100f, 160f);
                            }
                        }
                    }
                }
                else if (wayMove == 3)
                {
                    if (_target != null)
                    {
                        // wayMove 3 staggers without any push.
                        SetAnim("hit", false);
                        ishurt = true;
                        isComplete = false;
                    }
                }
                else if (wayMove == 5)
                {
                    if (_target != null)
                    {
                        if (typeOfEnemy != 5 && typeOfEnemy != 10 && typeOfEnemy != 13)
                        {
                            // wayMove 5 lifts higher than wayMove 1, to a y of 0.2 to 0.4.
                            Fly(0.2f, 0.4f);
                        }
                    }
                }
                else if (wayMove == 6)
                {
                    if (_target != null)
                    {
                        if (typeOfEnemy != 13)
                        {
                            SetAnim("hit", false);
                            ishurt = true;

                            // wayMove 6 staggers with a stronger, slightly rising push of 100 to
                            // 120.
                            ForceEnemy(1.2f, 0.4f, 100f, 120f);

                            isComplete = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Six coin objects, each worth Range(coinDrop, 2*coinDrop+1); for ints that is coinDrop to
        /// 2*coinDrop inclusive, so coinDrop 22 gives 22 to 44 each. Each is tossed up with a small
        /// random sideways component.
        /// </summary>
        void InstanceCoinDrop()
        {
            Vector3 positionDrop = transform.position;


            for(int i = 0; i < 6; i++)
            {
                GameObject coinDr = Instantiate(coin, positionDrop, Quaternion.identity);

                coinDr.GetComponent<CoinDrop>().numberCoin = UnityEngine.Random.Range(coinDrop, coinDrop * 2 + 1);

                coinDr.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(1.2f, 1.6f)) * 250f);
            }
        }

        void InstanceGemDrop()
        {
            GameObject newGem = Instantiate(gem, transform.position, Quaternion.identity);
            newGem.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(1.2f, 1.6f)) * 240f);
        }

        void InstanceDefDrop()
        {
            GameObject newItem = Instantiate(Resources.Load("itemDef"), transform.position, Quaternion.identity) as GameObject;
            newItem.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(1.2f, 1.6f)) * 220f);
        }

        void InstanceDmgDrop()
        {
            GameObject newItem = Instantiate(Resources.Load("itemDmg"), transform.position, Quaternion.identity) as GameObject;
            newItem.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(1.2f, 1.6f)) * 220f);
        }

        /// <summary>
        /// Shows the shield effect on the side facing the player, mirrored when the player is to
        /// the left. pos.y sets the height.
        /// </summary>
        private void InstanceShield(Vector3 pos)
        {
            GameObject shield = Instantiate(Resources.Load("shield")) as GameObject;

            if (player.transform.position.x < transform.position.x)
            {
                shield.transform.position = transform.position + new Vector3(-pos.x, pos.y, 0);
                shield.transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                shield.transform.position = transform.position + new Vector3(pos.x, pos.y, 0);
            }
        }

        /// <summary>
        /// One roll from 0 to 199: 195 to 199 (2.5%) drops a gem, 189 to 194 (3%) a damage item,
        /// 183 to 188 (3%) a defence item, 153 to 182 (15%) six coins, and the remaining 76.5%
        /// drops nothing.
        /// </summary>
        void checkDropItem()
        {
            int itemDrop = UnityEngine.Random.Range(0, 200);
            

            if(itemDrop > 194)
            {
                InstanceGemDrop();
            }else if(itemDrop > 188)
            {
                InstanceDmgDrop();
            }else if(itemDrop > 182)
            {
                InstanceDefDrop();
            }
            else if(itemDrop > 152)
            {
                InstanceCoinDrop();
            }
        }

        /// <summary>
        /// Turns off the collider and the body's physics and hands the skeleton to the ragdoll with
        /// gravity 6. Melee kills launch it up and away from the target, with equal odds of the
        /// 16000-18000 or 18000-24000 force band; gun kills just drop it.
        /// </summary>
        void DeathRagdoll(bool isGun)
        {
            GetComponent<Collider2D>().enabled = false;
            rigi.isKinematic = true;
            GetComponent<SkeletonRagdoll2D>().Apply();
            GetComponent<SkeletonRagdoll2D>().gravityScale = 6f;
            int forceBand = UnityEngine.Random.Range(0, 2);
            if (!isGun)
            {
                if (transform.position.x < _target.transform.position.x)
                {
                    if (forceBand == 0)
                    {
                        GetComponent<SkeletonRagdoll2D>().RootRigidbody.AddForce(new Vector2(-1.2f, 2f) * UnityEngine.Random.Range(16000, 18000));
                    }
                    else
                    {
                        GetComponent<SkeletonRagdoll2D>().RootRigidbody.AddForce(new Vector2(-1.2f, 2f) * UnityEngine.Random.Range(18000, 24000));
                    }
                }
                else
                {
                    if (forceBand == 0)
                    {
                        GetComponent<SkeletonRagdoll2D>().RootRigidbody.AddForce(new Vector2(1.2f, 2f) * UnityEngine.Random.Range(16000, 18000));
                    }
                    else
                    {
                        GetComponent<SkeletonRagdoll2D>().RootRigidbody.AddForce(new Vector2(1.2f, 2f) * UnityEngine.Random.Range(18000, 24000));
                    }
                }
            }
        }

        /// <summary>
        /// Turns off a collider on this object, or on a child if there is none here, and lets
        /// ExplosionRagdoll2D burst the skeleton. isLeft is true when the enemy is left of the
        /// target.
        /// </summary>
        void DeathExplode()
        {
            if (GetComponent<Collider2D>() != null)
            {
                GetComponent<Collider2D>().enabled = false;
            }
            else if (GetComponentInChildren<Collider2D>() != null)
            {
                GetComponentInChildren<Collider2D>().enabled = false;
            }

            if (transform.position.x < _target.transform.position.x)
            {
                GetComponent<ExplosionRagdoll2D>().isLeft = true;
            }
            else
            {
                GetComponent<ExplosionRagdoll2D>().isLeft = false;
            }
            rigi.isKinematic = true;
            GetComponent<ExplosionRagdoll2D>().Apply();
        }

        /// <summary>
        /// Turns off a collider the same way as DeathExplode, plays die, and starts the fade after
        /// 0.8 seconds.
        /// </summary>
        void DeathNormal()
        {
            if (GetComponent<Collider2D>() != null)
            {
                GetComponent<Collider2D>().enabled = false;
            }
            else if (GetComponentInChildren<Collider2D>() != null)
            {
                GetComponentInChildren<Collider2D>().enabled = false;
            }
            rigi.isKinematic = true;
            SetAnim("die", false);
            Invoke("changeColor", 0.8f);
        }

        /// <summary>
        /// Knockback flight. It only starts when not already flying, and it blocks the chase until
        /// an animation completion or End releases the hurt state.
        /// </summary>
        void Fly(float min, float max)
        {
            if (!isFly)
            {
                ishurt = true;
                isFly = true;
                SetAnim("hit2", false);
                // Speed-based, so it moves to a random y between min and max at 5 units per
                // second. Landing on a Platform clears isFly.
                transform.DOMoveY(UnityEngine.Random.Range(min, max), 5f).SetSpeedBased(true).SetEase(Ease.Linear);
                
                isComplete = false;
            }
        }

        /// <summary>
        /// Pushes away from the target: an enemy left of the target gets negative x. The magnitude
        /// is the vector times a random factor between min and max.
        /// </summary>
        void ForceEnemy(float vec2x, float vec2y, float min, float max)
        {
            if (transform.position.x < _target.transform.position.x)
            {
                rigi.AddForce(new Vector2(-vec2x, vec2y) * UnityEngine.Random.Range(min, max));
            }
            else
            {
                rigi.AddForce(new Vector2(vec2x, vec2y) * UnityEngine.Random.Range(min, max));
            }
        }
        
        /// <summary>
        /// Fades the skeleton by 0.05 alpha every 0.05 seconds; from full alpha that takes 21
        /// steps, about one second. The next step is scheduled first and then cancelled once alpha
        /// goes below zero, and the enemy then leaves GameManager.AllEnemy and is destroyed.
        /// </summary>
        void changeColor()
        {
            skeletonAnimationHead.skeleton.a -= 0.05f;
            Invoke("changeColor", 0.05f);
            if (skeletonAnimationHead.skeleton.a < 0d)
            {
                CancelInvoke("changeColor");

                GameManager.AllEnemy.Remove(gameObject);
                Destroy(gameObject);
            }
        }
        
        /// <summary>
        /// Records facing in isRight and flips the skeleton to match. Normal types (below 16) are
        /// unflipped when facing right; types 16 and up are the reverse.
        /// </summary>
        private void FlipEnemy()
        {
            if (transform.position.x < _target.transform.position.x)
            {
                isRight = true;
                if (typeOfEnemy < 16)
                {
                    skeletonAnimationHead.skeleton.flipX = false; //tắt slip(phải)
                }
                else
                {
                    skeletonAnimationHead.skeleton.flipX = true; //mở slip (bên phải)
                }
            }
            else
            {
                isRight = false;
                if (typeOfEnemy < 16)
                {
                    skeletonAnimationHead.skeleton.flipX = true; // mở slip (trái)
                }
                else
                {
                    skeletonAnimationHead.skeleton.flipX = false; //tắt slip(trái)
                }
            }
        }

        /// <summary>
        /// Pushes the player 1 unit away from the enemy over 0.5 seconds, but only within
        /// distanceAttack and 0.5 on y.
        /// </summary>
        void DayPlayer()
        {
            if (distance < distanceAttack)
            {
                if (Mathf.Abs(transform.position.y - player.transform.position.y) <= 0.5f)
                {
                    if (transform.position.x < player.transform.position.x)
                    {
                        player.transform.DOMoveX(player.transform.position.x + 1, 0.5f).SetEase(Ease.Linear);
                    }
                    else
                    {
                        player.transform.DOMoveX(player.transform.position.x - 1, 0.5f).SetEase(Ease.Linear);
                    }
                }
            }
        }

        /// <summary>
        /// Timed get-up after a knockdown landing: 0.6 to 1.1 seconds on the ground, then 'up', and
        /// isFall clears 0.5 seconds later even if the animation has not completed.
        /// </summary>
        private IEnumerator AfterNga()
        {
            
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.6f, 1.1f));

            SetAnim("up", false);

            yield return new WaitForSeconds(0.5f);

            isFall = false;
        }

        /// <summary>
        /// Burn: an immediate tick plus five more 0.5 seconds apart, each of dmg / 5 through
        /// Hit_Player with wayMove 10, which matches no reaction. dmg 100 gives six ticks of 20,
        /// 120 in all. EndHurt(3) removes the flame effect after the last tick.
        /// </summary>
        public void Fire(int dmg)
        {
            if (!isdeath && !isFire)
            {
                isFire = true;
                countFire = 0;

                dmgFire = dmg / 5;
                Firerun();
                eff = Instantiate(Resources.Load("Eff/EffFire")) as GameObject;
                eff.transform.parent = transform;
                eff.transform.localPosition = Vector3.zero;
                EndHurt(3f);
            }
        }

        void Firerun()
        {
            countFire++;
            // Goes through the full Hit_Player filter, so shields and per-type immunities also
            // apply to burn ticks.
            Hit_Player(dmgFire, 10, false, false, false);
            if (countFire < 6)
            {
                Invoke("Firerun", 0.5f);
            }
            else
            {
                isFire = false;
                CancelInvoke("Firerun");
            }
        }

        /// <summary>
        /// Stun: freezes the skeleton with timeScale 0 and stops the chase with speed 0 for 2
        /// seconds, until End restores both. ishurt blocks attacks meanwhile.
        /// </summary>
        public void Sock()
        {
            if (!isdeath && !isKillyourself && !isFire && !isDown && !isSkill)
            {
                ishurt = true;
                isFire = true;
                eff = Instantiate(Resources.Load("Eff/EffSock")) as GameObject;
                eff.transform.parent = transform;
                eff.transform.localPosition = new Vector3(0.06f, 0.8f, 0f);
                
                skeletonAnimationHead.timeScale = 0f;
                
                speed = 0;
                EndHurt(2f);
            }
        }

        /// <summary>
        /// Freeze for 3 seconds, like Sock. An effect object that still exists is reused instead of
        /// adding a second one.
        /// </summary>
        public void Ice()
        {
            if (!isdeath && !isKillyourself && !isFire && !isDown && !isSkill)
            {
                ishurt = true;
                isFire = true;
                if (eff == null)
                {
                    eff = Instantiate(Resources.Load("Eff/EffIce")) as GameObject;
                    eff.transform.parent = transform;
                    eff.transform.localPosition = new Vector3(0.06f, 0.35f, 0f);
                }
                skeletonAnimationHead.timeScale = 0f;
                speed = 0f;
                
                EndHurt(3f);
            }
        }

        /// <summary>
        /// Slow for 3 seconds: speed drops to two thirds of crrSpeed (1.5 becomes 1.0), and
        /// animation plays at rate 1 until End.
        /// </summary>
        public void Slow()
        {
            if (!isdeath && !isFire && !isDown && !isSkill)
            {
                isFire = true;
                eff = Instantiate(Resources.Load("Eff/EffSlow")) as GameObject;
                eff.transform.parent = transform;
                eff.transform.localPosition = new Vector3(0.06f, 0.3f, 0f);
                skeletonAnimationHead.timeScale = 1;
                speed = crrSpeed * 2 / 3;
                
                EndHurt(3f);
            }
        }

        /// <summary>
        /// Keeps a single End timer: a newer status effect restarts it, so only the latest duration
        /// counts.
        /// </summary>
        void EndHurt(float time)
        {
            CancelInvoke("End");

            Invoke("End", time);
        }

        /// <summary>
        /// Common exit for status effects and the death path. It clears the hurt, attack and leap
        /// flags and the isFire lock, removes the effect visual, and restores playback rate 1.5 and
        /// crrSpeed.
        /// </summary>
        void End()
        {
            ishurt = false;
            isComplete = true;
            isAttacking = false;
            isFire = false;
            isJump = false;
            if (eff != null)
            {
                Destroy(eff);
            }
            skeletonAnimationHead.timeScale = 1.5f;

            speed = crrSpeed;

            // Skipped while a skill, a move (boss 21's dash and the attack2 that ends it) or a
            // type 11 rush is running so its animation is not cut short.
            if (!isSkill && !isdeath && !isMove && !isKillyourself)
            {
                isAtking = false;
                SetAnim("idle", true);
            }
        }
    }
}
