/*
 * Drives a Spine-animated player in a side-view fight: equipment, skin and pet levels from
 * GameManager and DataController become health, damage, crit, effect and attack-speed values, and
 * the weapon and gun skeletons are spawned as children. Button handlers raise boolean action
 * flags, and Update picks the clip and velocity those flags call for each frame. Spine events
 * routed to ActiveSkill land hits or spawn bullets, and clip completion or platform contact calls
 * CheckFinish to clear the flags. Ammo, stun, slow, burn, pickup buffs and tutorial steps run on
 * Invoke timers and coroutines. Start must compute stats before it builds the skeletons and binds
 * their events.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.EventSystems;
using System;

namespace Spine
{
    /// <summary>
    /// rigi, the text meshes, CMR, _UIGamePlay, the effect prefabs, allSkill and bulletGunAll are
    /// inspector references that the methods below dereference directly, so each one must be
    /// assigned.
    /// </summary>
    public class PlayerController : MonoBehaviour
    {

        /// <summary>
        /// Facing direction, set only by OnMoveJoy. FlipPlayer, every spawn offset, DayPlayer,
        /// DayEnemy and the side tests in HitEnemyBefore and HitEnemyAfter all read it.
        /// </summary>
        private bool isright = true;
        private bool isAttacking; //là true khi ở giai đoạn sắp trượt
        private bool isAttack; //là true khi đã click btn Attack, xuất hiện eff animation và collet eff trong animation
        /// <summary>
        /// Update also starts a jump only while this is true, and it clears the flag when the jump
        /// clip begins, so the upward force is applied once.
        /// </summary>
        private bool isComplete = true; // Là false đến khi hết animation attack
        private bool isSkill1; // là true khi đã click skill 1 lần đâu tiên, reset khi hoàn thành toàn bộ anim skill 1
        private bool isSkill2; // là true khi đã click skill 2 lần đâu tiên, reset khi hoàn thành toàn bộ anim skill 2
        private bool isSkill3; // là true khi đã click skill 3 lần đâu tiên, reset khi hoàn thành toàn bộ anim skill 3
        private bool isNga; // là true khi đã nga
        private bool chuyen; // là true khi play anim chuyen
        private bool isDeath; // là true khi chết
        private bool isJump;// lac true khi jump
        private bool isJumping;// là true khi ở giai đoạn sắp rơi của nhảy
        private bool isGun;// là true khi đã swap sang gun
        private bool isMove; // là true, chững lại để di chuyển
        private bool isSwap; // là true, chững lại để swap
        private bool isFocus; // là true khi đang giữ btn ngắm bắn - chuột phải
        private bool isJumpAtk; // là true khi đã jump attack
        private bool havecrit; //là true khi random ra hàng crit
        Spine.Unity.SkeletonAnimation skeletonAnimationHead; // ani sử dụng
        /// <summary>
        /// -1 means standing, 0 running left and 1 running right. OnMoveJoy and OnStopPlayer set
        /// it, and Update turns it into velocity and the run or idle clip.
        /// </summary>
        int Run = -1; // chạy banj
        public Rigidbody2D rigi;// gán rb của player
        public tk2dClippedSprite clipHealth;// thanh máu của skeleton - clipped sprite
        public tk2dTextMesh textMeshlevelPlayer;// level player
        public tk2dTextMesh textMeshBullet;// bullet trên ramper gun
        public CameraFollow CMR;
        public UIGamePlayController _UIGamePlay;

        /// <summary>
        /// Raised by each "chuyen" animation event and cleared by CheckFinish. Update uses it to
        /// choose attack2, attack3 or attack4 when the attack button is pressed again after that
        /// event.
        /// </summary>
        private int numberAttack; // chia biến để random play anim skill 01
        /// <summary>
        /// Lets the pull in DayEnemy and the 500 push in DayPlayer happen only on the first
        /// "attack" event of a skill clip. CheckFinish sets it back to 0.
        /// </summary>
        private int countSkill; // đếm số lượng skill để unity action
        /// <summary>
        /// Ammo shared by every gun id. ShowBulletPistol, ShowBulletShotGun and ShowbulletLaze
        /// refuse to fire at 0, and TinhBullet adds one at a time up to maxBulletGun.
        /// </summary>
        private int countBullet; // số đạn hiện tại gun
        /// <summary>
        /// These are defaults only; Start replaces both ids with GameManager.idGun and
        /// GameManager.idWp before any table lookup.
        /// </summary>
        int idGun = 1; // id gun equip
        int idWp = 4;// id wp equip
        private int damagePlayer; // sát thương căn bản của player
        private int damageSkin; // sát thương thêm của skin
        private int damagePlayerGun; // sát thương Gun
        private int damagePlayerWp; // sát thương Wp
        /// <summary>
        /// A whole-number percent added to both weapon and gun damage. Integer division truncates
        /// the bonus, so 20 on 705 adds 141.
        /// </summary>
        private int percentDmg; // % sát thương từ lv đặc biệt skin
        /// <summary>
        /// A percent chance, tested as Random.Range(0, 100) &lt; dodge, so a value of 15 misses on
        /// rolls 0 to 14, which is 15 hits in 100.
        /// </summary>
        private int dodge; // % né trừ sát thương từ lv skin
        /// <summary>
        /// Uses the same kind of test as dodge, rolled once per enemy hit in CheckEffWhenAttack.
        /// </summary>
        private int maxEff; // % tỉ lệ gây hiệu ứng của wp
        private int numberCoin;
        /// <summary>
        /// Kept as a float so that countBullet / maxBulletGun in Checkbangdan divides as a fraction
        /// rather than as integers.
        /// </summary>
        private float maxBulletGun;// đạn tối đa gun
        /// <summary>
        /// Full health for the current level. It scales the health bar, is the refill target of
        /// BuffHealth and is the base of burn damage.
        /// </summary>
        private float HealthMaxPlayer; // máu tối đa của player
        private float healthSkin; // máu bonus từ sking lvl skin
        private float healthPet; // máu bonus từ pet lvl skin
        /// <summary>
        /// Remaining health. getHit_Enemy lowers it, BuffHealth and LevelUp refill it, and a value
        /// of 0 or below triggers death.
        /// </summary>
        private float currentHealth; // máu hiện tại
        private float percentHp; // % máu ,đặc biệt từ lv đặc biệt skin
        private float distance;// khoảng cách từ player đến enemy
        /// <summary>
        /// Seconds the gun-6 button has been held. TinhTime adds to it while isFocus is set, and
        /// 0.4 s separates a tap shot from the charge clip.
        /// </summary>
        private float crrTime; //time bắn gun 6 dữ rồi thả ra
        private float crrTimeRelease; // crrTime at the release, read by the charged shot
        /// <summary>
        /// A percent compared with a 0 to 99 roll in randomCrit; critGun works the same way for the
        /// gun.
        /// </summary>
        private float critWp; // % crit điểm crit theo thông tin wp player
        private float critGun = 0; // % crit điểm crit theo thông tin gun player
        private float percentCrit; // %crit bonus lv đặc biệt skin
        private float atkSpeedWp; // % điểm attack speed wp
        private float atkSpeedGun; // % điểm attack speed gun
        private float percentatkSpeed; // %attack speed bonus từ lv đặc biệt skin
        /// <summary>
        /// Seconds needed to regain one bullet, indexed by idGun, so idGun must stay within 0 to 5.
        /// For idGun 2 a bullet returns every 4 s.
        /// </summary>
        private float[] timeCdgun = new float[] { 1.5f, 1.2f, 4f, 7f, 1.5f, 1.8f };
        /// <summary>
        /// Read once in Start; TinhBullet reschedules itself with this delay.
        /// </summary>
        private float cdGun; //thời gian hồi 1 viên đạn
        private float baseSpeed;
        /// <summary>
        /// Stun and slow change this value, and baseSpeed restores it.
        /// </summary>
        private float speed = 4f; //tốc độ chạy

        /// <summary>
        /// Index 0 holds the weapon skeleton and index 1 the gun skeleton. ChangeSDA keeps exactly
        /// one of them active.
        /// </summary>
        private GameObject[] playerchild = new GameObject[2]; // child đầu tiên là wp, sau đó là gun
        /// <summary>
        /// Buttons for skills 1 to 3 at indexes 0 to 2. Each one needs an IconSkillController, and
        /// Start hides index 2 when the weapon id is 0.
        /// </summary>
        public GameObject[] allSkill; // list button skill 0=1;1=2

        [Header("Skill Gun Shoot")]
        //shoot eff skeleton
        public GameObject bullet1;
        public GameObject bullet2;
        public GameObject laze;

        [Header("Skill Decord")]
        public GameObject skill2Double; // skill 2 double
        public GameObject skill3Xoay; //skill để xoay ở nick 4
        public GameObject lightright;//đèn hướng
        public GameObject lightleft;//đèn hướng
        public GameObject lightThumb;//đèn hướng
        public GameObject systemBullet; // hiện bullet ramper
        /// <summary>
        /// Checkbangdan shows or hides indexes 0 to 15, so this array needs at least 16 icons.
        /// </summary>
        public GameObject[] bulletGunAll;
        /// <summary>
        /// Set in SetskeletonData only for weapon ids 1, 2 and 5. Every use below first checks idWp
        /// against those ids.
        /// </summary>
        private GameObject special; //eff chân Wp
        public GameObject tmC;// textmeshpro coin
        public GameObject tmG;//tm gem
        public Transform Shadow;
        public Transform btnAtk; // button attack và shooting
        public Transform btnGun; // button attack và shooting
        /// <summary>
        /// The charge effect spawned when the gun-6 charge clip starts. The charged shot and a
        /// knockdown destroy it.
        /// </summary>
        GameObject effRM; // eff khi ngắm súng6
        public GameObject effRockMan; // prefab eff khi ngắm súng6
        GameObject tu; // Tutorial
        public tk2dClippedSprite clipPowerGun6; // thanh time giữ btn gun 6
        /// <summary>
        /// True while the gun-6 charge clip loops. It blocks movement, skills, knockdowns, stun and
        /// slow until CheckFinish or the end of "up" clears it.
        /// </summary>
        bool isFocus1;
        public GameObject blood; // eff máu trước người
        public GameObject bloodForce; // eff máu bắn
        public GameObject bulletRMlv1; // bullet rockman 6 nhẹ
        public GameObject bulletRMlv2; // bullet rockman 6 nặng
        public GameObject bulletRMlv3; // bullet rockman 6 nặng*juwns
        public GameObject skill3Cloud; // skill 3 nick5
        /// <summary>
        /// Set when an attack or gun press switches mode, and cleared by CheckFinish. While it is
        /// set, getHit_Enemy cannot knock the player down.
        /// </summary>
        private bool isChangeSDA = false; // đổi bắn gun với danh 
        public tk2dTextMesh textmeshHP;
        /// <summary>
        /// While this is true, getHit_Enemy halves damage that was not dodged. The Def pickup sets
        /// it for 10 s.
        /// </summary>
        private bool isDef;
        public GameObject effAtk, effDef;

        // Hiệu ứng lên player
        private GameObject effFire;
        private bool isFire = false;
        /// <summary>
        /// Counts the burn ticks dealt so far; Firerun stops at 6.
        /// </summary>
        private int countFire;

        /// <summary>
        /// Stun flag, set by Sock for 2 s. It blocks movement, jumping, skills 1 and 2, and any new
        /// stun or slow.
        /// </summary>
        bool isSock;
        private GameObject effSock;

        /// <summary>
        /// Slow flag, set by Slow for 3 s. It blocks a second slow until EndSlow runs.
        /// </summary>
        bool isSlow;
        private GameObject effSlow;

        private void Start()
        {
            // The equipped ids are read first, because SetDataPlayer and SetskeletonData index
            // data tables and Resources paths with them.
            idWp = GameManager.idWp;
            idGun = GameManager.idGun;
            // Weapon id 0 gets no third skill button.
            if (idWp == 0)
            {
                allSkill[2].SetActive(false);
            }
            // Order matters here. SetDataPlayer computes percentatkSpeed, which SetskeletonData
            // needs for the time scales, and OnPlayer binds to the skeleton that SetskeletonData
            // leaves active.
            SetDataPlayer();
            SetskeletonData();
            OnPlayer();
            SettextLevel();
            SettextHP();
            // The clip starts full; the cast truncates the float maximum.
            countBullet = (int)maxBulletGun;
            cdGun = timeCdgun[idGun];
            // The first refill tick comes after 1 s. TinhBullet then keeps rescheduling itself
            // every cdGun seconds for as long as the object exists.
            Invoke("TinhBullet", 1f);
            // When GameManager.Tutorial is 0, the tutorial pointer is built on the attack button.
            if(GameManager.Tutorial == 0)
            {
                tutorial1();
            }
            
        }
        /// <summary>
        /// Loads the "Tutorial" prefab from Resources, parents it to the attack button at its
        /// centre and gives it this player as its target. OnclickAttack, OnclickGun and
        /// OnclickSkill1 later move or destroy it through tu.
        /// </summary>
        void tutorial1()
        {
            tu = (GameObject)Instantiate(Resources.Load("Tutorial"));
            tu.transform.parent = btnAtk.transform;
            tu.transform.localPosition = Vector3.zero;
            tu.GetComponent<TutorialController>()._target = gameObject;
        }
        /// <summary>
        /// One refill tick: it adds a bullet while below the maximum, redraws the icon bar and
        /// schedules the next tick. A gun with cdGun 1.5 and 10 bullets therefore refills from
        /// empty in 15 s.
        /// </summary>
        void TinhBullet()
        {
            if (countBullet < maxBulletGun)
            {
                countBullet++;
            }
            Checkbangdan();
            Invoke("TinhBullet", cdGun);
        }
        /// <summary>
        /// Turns the ammo fraction into 0 to 16 lit icons in sixteenths, and each step needs
        /// strictly more than its threshold. For 7 of 10 the ratio is 0.7, above 0.6875 but not
        /// above 0.75, so 11 icons light. Exactly half gives 7 icons, not 8.
        /// </summary>
        void Checkbangdan()
        {
            float ratio;
            int countIcon = 0;
            ratio = countBullet / maxBulletGun;
            // Only a full clip reaches 16 icons.
            if (ratio == 1)
            {
                countIcon = 16;
            }
            else if (ratio > 0.9375)
            {
                countIcon = 15;
            }
            else if (ratio > 0.875)
            {
                countIcon = 14;
            }
            else if (ratio > 0.8125)
            {
                countIcon = 13;
            }
            else if (ratio > 0.75)
            {
                countIcon = 12;
            }
            else if (ratio > 0.6875)
            {
                countIcon = 11;
            }
            else if (ratio > 0.625)
            {
                countIcon = 10;
            }
            else if (ratio > 0.5625)
            {
                countIcon = 9;
            }
            else if (ratio > 0.5f)
            {
                countIcon = 8;
            }
            else if (ratio > 0.4375)
            {
                countIcon = 7;
            }
            else if (ratio > 0.375)
            {
                countIcon = 6;
            }
            else if (ratio > 0.3125)
            {
                countIcon = 5;
            }
            else if (ratio > 0.25)
            {
                countIcon = 4;
            }
            else if (ratio > 0.1875)
            {
                countIcon = 3;
            }
            else if (ratio > 0.125)
            {
                countIcon = 2;
            }
            else if (ratio > 0.0625)
            {
                countIcon = 1;
            }
            else
            {
                // An empty clip lights nothing. So does a maxBulletGun of 0 with no bullets,
                // because 0 divided by 0 gives NaN and every comparison above is false for it.
                countIcon = 0;
            }
            // The first countIcon icons light and the rest turn off.
            for (int i = 0; i < 16; i++)
            {
                if (i < countIcon)
                {
                    bulletGunAll[i].SetActive(true);
                }
                else
                {
                    bulletGunAll[i].SetActive(false);
                }
            }
        }

        // Hiển thị text level player
        private void SettextLevel()
        {
            textMeshlevelPlayer.text = GameManager.levelPlayer.ToString();
            textMeshlevelPlayer.Commit();
        }
        // Hàm set dữ liệu từ data đến player theo lv wp và skin, id Wp gun
        private void SetDataPlayer()
        {
            // Every stat table is indexed first by an item id and then by level - 1, so levels
            // start at 1. A negative idSkin means no skin, which leaves dodge, damageSkin,
            // healthSkin and the special bonuses at 0.
            if (GameManager.idSkin >= 0)
            {
                dodge = DataController.dodgeSkin[GameManager.idSkin][GameManager.levelSkin[GameManager.idSkin] - 1];
                damageSkin = DataController.damageSkin[GameManager.idSkin][GameManager.levelSkin[GameManager.idSkin] - 1];
                healthSkin = DataController.hpSkin[GameManager.idSkin][GameManager.levelSkin[GameManager.idSkin] - 1];
                // Each skin adds one special stat: skin 0 adds attack speed, skins 1 and 4 add
                // crit, skins 2, 3 and 7 add health percent, and skins 5 and 6 add damage percent.
                // Other ids add none.
                switch (GameManager.idSkin)
                {
                    case 0:
                        percentatkSpeed = DataController.specialSkin[0][GameManager.levelSkin[0] - 1];
                        break;
                    case 1:
                        percentCrit = DataController.specialSkin[1][GameManager.levelSkin[1] - 1];
                        break;
                    case 2:
                        percentHp = DataController.specialSkin[2][GameManager.levelSkin[2] - 1];
                        break;
                    case 3:
                        percentHp = DataController.specialSkin[3][GameManager.levelSkin[3] - 1];
                        break;
                    case 4:
                        percentCrit = DataController.specialSkin[4][GameManager.levelSkin[4] - 1];
                        break;
                    case 5:
                        percentDmg = DataController.specialSkin[5][GameManager.levelSkin[5] - 1];
                        break;
                    case 6:
                        percentDmg = DataController.specialSkin[6][GameManager.levelSkin[6] - 1];
                        break;
                    case 7:
                        percentHp = DataController.specialSkin[7][GameManager.levelSkin[7] - 1];
                        break;
                }
            }
            // Pet 1 adds 30 to the health percent and pet 2 adds 20 to the damage percent, on top
            // of any skin bonus.
            if(GameManager.idPet == 1)
            {
                percentHp += 30;
            }
            else if(GameManager.idPet == 2)
            {
                percentDmg += 20;
            }
            // Worked example for level 10 with no skin health and a health percent of 30. 10^1.4
            // is about 25.12, times 500 gives 12559, plus 2000 gives 14559. The truncated 30
            // percent bonus of 4367 then brings it to about 18926.
            currentHealth = (2000f + (500f * Mathf.Pow(GameManager.levelPlayer, 1.4f)) + healthSkin);
            currentHealth += (int)(currentHealth * percentHp / 100);
            // Base damage grows by 50 per level, so level 10 with no skin bonus gives 550.
            damagePlayer = 50 + GameManager.levelPlayer * 50 + damageSkin;
            damagePlayerGun = damagePlayer + DataController.damageGun[idGun][GameManager.levelGun[idGun] - 1];
            // Integer arithmetic, so gun damage 700 with a percentDmg of 20 becomes 840.
            damagePlayerGun += damagePlayerGun * percentDmg / 100;
            // Gun 3 then triples the value that already includes the bonus.
            if (idGun == 3)
            {
                damagePlayerGun = damagePlayerGun * 3;
            }
            damagePlayerWp = damagePlayer + DataController.damageWp[idWp][GameManager.levelWeapon[idWp] - 1];
            damagePlayerWp += damagePlayerWp * percentDmg / 100;
            // Crit chances are percents, and the skin crit bonus is added to both the gun and the
            // weapon.
            critGun = DataController.critchanceGun[idGun][GameManager.levelGun[idGun] - 1];
            critGun = critGun + percentCrit;
            critWp = DataController.critchanceWp[idWp][GameManager.levelWeapon[idWp] - 1];
            critWp = critWp + percentCrit;
            maxBulletGun = DataController.numberBulletGun[idGun][GameManager.levelGun[idGun] - 1];
            maxEff = DataController.EffChanceWp[idWp][GameManager.levelWeapon[idWp] - 1];
            // Both health values start equal. getHit_Enemy drains only currentHealth.
            HealthMaxPlayer = currentHealth;
            // baseSpeed keeps the run speed so that stun and slow can restore it.
            baseSpeed = speed;
        }
        // Hàm set vũ khí và súng lên player theo idWp idGun
        private void SetskeletonData()
        {
            // Loads the "Wp/<idWp>" and "Gun/<idGun>" prefabs from Resources. Both are parented on
            // the player at zero offset and unit scale, so they overlap exactly.
            playerchild[0] = Instantiate(Resources.Load(("Wp/" + idWp))) as GameObject;
            playerchild[1] = Instantiate(Resources.Load(("Gun/" + idGun))) as GameObject;
            // set máu và attack speed player
            atkSpeedWp = (DataController.atkSpeedWp[idWp][GameManager.levelWeapon[idWp] - 1] + percentatkSpeed) / 100f;
            // Attack speed percent becomes a Spine time scale. 100 plus a skin bonus of 20 gives
            // 1.2, which plays clips 20% faster and so also brings their animation events sooner.
            atkSpeedGun = (DataController.atkSpeedGun[idGun][GameManager.levelGun[idGun] - 1] + percentatkSpeed) / 100f;
            playerchild[0].GetComponent<SkeletonAnimation>().timeScale = atkSpeedWp;
            playerchild[1].GetComponent<SkeletonAnimation>().timeScale = atkSpeedGun;

            for (int i = 0; i < playerchild.Length; i++) // đặt làm child và vị trí
            {
                playerchild[i].transform.parent = transform;
                playerchild[i].transform.localPosition = Vector3.zero;
                playerchild[i].transform.localScale = Vector3.one;
            }
            // The weapon starts shown, matching isGun being false, so OnPlayer binds to the weapon
            // skeleton first.
            playerchild[1].SetActive(false);// set false gun
            if (idWp == 2 || idWp == 1 || idWp == 5)
            {
                special = playerchild[0].GetComponent<SpecialPlayer>().special;
            }
        }
        // Trong khi đang chơi
        private void Update()
        {
            // Keeps the player between x -12 and 18 every frame, whatever force moved it.
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, -12f, 18f), transform.position.y, transform.position.z);
            // The shadow follows the player's x at a fixed ground height.
            Shadow.position = new Vector3(transform.position.x, -2.55f, 0f);
            // Once the player is dead, no branch below changes velocity or animation, so the fall
            // clip set at death stays.
            if (!isDeath) // điều kiện cho từng anim khi đang chạy game
            {
                // The ammo text is rebuilt every frame.
                textMeshBullet.text = countBullet + " / " + maxBulletGun.ToString();
                textMeshBullet.Commit();
                // Running needs a direction and no active skill, swap, knockdown, charge or stun.
                // During an attack it still turns the sprite but leaves velocity alone, so the
                // player keeps the horizontal speed the attack press set to zero.
                if (Run == 1 && !isSkill2 && !isSkill1 && !isSkill3 && !isSwap && !isNga && !isFocus1 && !isSock) // chạy ph
                {
                    if (idWp == 2 || idWp == 1) special.SetActive(false);
                    else if (idWp == 5)
                    {
                        if (!isJump)
                        {
                            special.SetActive(true);
                        }
                        else
                        {
                            special.SetActive(false);
                        }
                    }

                    skeletonAnimationHead.skeleton.flipX = false;
                    if (!isAttack)
                    {
                        // Only the horizontal part of velocity is replaced, so jump force and
                        // gravity keep acting. speed is halved while the player is slowed.
                        rigi.velocity = new Vector2(speed, rigi.velocity.y);
                        // In the air the jump clip keeps playing instead of run.
                        if (!isJump) SetAnim("run", true);
                    }
                }
                else if (Run == 0 && !isSkill2 && !isSkill1 && !isSkill3 && !isSwap && !isNga && !isFocus1 && !isSock) // chạy traij
                {
                    if (idWp == 2 || idWp == 1) special.SetActive(false);
                    else if (idWp == 5)
                    {
                        if (!isJump)
                        {
                            special.SetActive(true);
                        }
                        else
                        {
                            special.SetActive(false);
                        }
                    }
                    skeletonAnimationHead.skeleton.flipX = true;
                    if (!isAttack)
                    {
                        rigi.velocity = new Vector2(-speed, rigi.velocity.y);
                        if (!isJump) SetAnim("run", true);
                    }

                }
                else if (Run == -1 && !isAttack && !isJump && !isSkill2 && !isSkill1 && !isSkill3 && !isSwap && !isNga && !isFocus1 && !isSock)  // đứng im
                {
                    if (idWp == 2 || idWp == 1)
                    {
                        special.SetActive(false);
                    }
                    else if (idWp == 5)
                    {
                        special.SetActive(false);
                    }
                    // Idle also waits for attacks and jumps to end, so a landing or a finished
                    // swing drops back to idle on the next frame.
                    SetAnim("idle", true);
                    rigi.velocity = new Vector2(0, rigi.velocity.y);
                }
                // khi isAttack = true
                if (isAttack && !isSkill1 && !isSkill2 && !isSkill3 && !isAttacking && !isSwap && !isNga && !isFocus1 && !isSock)
                {
                    // This branch runs every frame while attacking, but SetAnim skips a clip that
                    // is already playing, so each clip starts once. Combo trace: a press plays
                    // attack1 and sets isComplete, then its "chuyen" event raises numberAttack to
                    // 1. A second press clears isComplete and attack2 starts. Without that press
                    // the clip ends and CheckFinish resets the chain.
                    if (!isGun)// khi đang cầm vũ kí - Wp
                    {
                        FlipPlayer();
                        if (idWp == 2 || idWp == 1) special.SetActive(true);
                        else if (idWp == 5)
                        {
                            special.SetActive(false);
                        }
                        if (numberAttack == 0 && !chuyen)
                        {
                            if (!isJump && !isJumping)
                            {
                                SetAnim("attack1", false);
                            }
                            else if (isJump && isJumping)
                            {
                                // A jump attack needs the window that CanAttackJump opens from
                                // 0.05 s to 0.35 s after the jump press. It holds the player still
                                // in the air until the clip's "attack" event or a platform contact
                                // restores gravity.
                                rigi.velocity = Vector2.zero;
                                rigi.gravityScale = 0;
                                SetAnim("jumpatt1", false);
                            }
                            isComplete = true;
                        }
                        else if (numberAttack == 1 && chuyen && !isComplete)
                        {
                            SetAnim("attack2", false);
                            isComplete = true;
                        }
                        else if (numberAttack == 2 && chuyen && !isComplete)
                        {
                            SetAnim("attack3", false);
                            isComplete = true;
                        }
                        else if (numberAttack == 3 && chuyen && !isComplete)
                        {
                            SetAnim("attack4", false);
                            isComplete = true;
                        }
                        else if (!isComplete)
                        {
                            // A press that does not fit the chain falls back to attack1, which
                            // SetAnim ignores while attack1 is still playing.
                            SetAnim("attack1", false);
                        }
                    }
                    else // khi đang cầm Gun

                    {
                        FlipPlayer();
                        if (numberAttack == 0 && !chuyen)
                        {
                            if (!isJump && !isJumping)
                            {
                                // crrTime only grows while isFocus is set, and only gun id 5 sets
                                // it, so every other gun always takes the attack1 shot.
                                if (crrTime < 0.4f)
                                {
                                    SetAnim("attack1", false); // đứng yên 
                                }
                                else
                                {
                                    // The charge clip starts once. isFocus1 guards the spawn of
                                    // the charge effect, which is placed in front of the player on
                                    // the facing side and parented so it follows.
                                    if (!isFocus1)
                                    {
                                        isFocus1 = true;
                                        SetAnim("attack2", true);
                                        if (isright) effRM = Instantiate(effRockMan, transform.position + new Vector3(0.475f, 0.67f, 0), Quaternion.identity);
                                        else effRM = Instantiate(effRockMan, transform.position + new Vector3(-0.475f, 0.67f, 0), Quaternion.identity);
                                        effRM.transform.parent = transform;
                                    }
                                }
                                // On the ground, shooting pins the player in place.
                                rigi.velocity = Vector2.zero;
                            }


                            isComplete = true;
                        }
                        else if (numberAttack == 1 && chuyen && !isComplete)
                        {
                            SetAnim("attack2", false); // đứng yên 
                            isComplete = true;
                        }
                        else if (numberAttack == 2 && chuyen && !isComplete)
                        {
                            SetAnim("attack3", false); // đứng yên 
                            isComplete = true;
                        }
                        else if (!isComplete)
                        {
                            SetAnim("attack1", false); // đứng yên 
                        }
                    }
                }

                // khi isJump = true => anim jump đã play
                if (isJump && !isSkill1 && !isSkill2 && !isSkill3 && !isAttack && isComplete && !isSwap && !isNga && !isFocus1)
                {
                    // This branch requires isComplete, and clearing it here makes the 350 upward
                    // force apply once per jump. CheckFinish, on landing or at the end of the
                    // clip, re-arms it.
                    SetAnim("jump", false);
                    isComplete = false;
                    rigi.AddForce(Vector2.up * 350);
                }
                // khi isSkill = true
                if (isSkill1 && !isSkill2 && !isSkill3 && !isAttack && !isJump && !isSwap)
                {
                    // Each skill clip plays only while its own flag is the only one set. The flag
                    // stays up until the clip completes and CheckFinish clears it.
                    if (idWp == 2 || idWp == 1) special.SetActive(true);
                    else if (idWp == 5)
                    {
                        special.SetActive(false);
                    }
                    SetAnim("skill1", false);
                }
                if (isSkill2 && !isSkill1 && !isSkill3 && !isAttack && !isJump && !isSwap)
                {
                    if (idWp == 2 || idWp == 1) special.SetActive(true);
                    else if (idWp == 5)
                    {
                        special.SetActive(false);
                    }
                    SetAnim("skill2", false);
                }
                if (isSkill3 && !isSkill2 && !isSkill1 && !isAttack && !isJump && !isSwap)
                {
                    if (idWp == 2 || idWp == 1) special.SetActive(true);
                    else if (idWp == 5)
                    {
                        special.SetActive(false);
                    }
                    SetAnim("skill3", false);
                }
            }
            // The charge timer runs outside the death check and pauses during a knockdown.
            if (isFocus && !isNga)
            {
                TinhTime();
            }
        }


        /// <summary>
        /// Advances the charge and fills the power bar by moving its clip rectangle from x -1
        /// (empty) to 0 (full) over 2 s. After 1 s of holding, x is -0.5, so the bar is half full;
        /// beyond 2 s it stays full.
        /// </summary>
        void TinhTime()
        {
            crrTime += Time.deltaTime;
            if (crrTime < 2f)
            {
                clipPowerGun6.ClipRect = new Rect(-1f + crrTime / 2f, 0f, 1f, 1f);

            }
            else
            {
                clipPowerGun6.ClipRect = new Rect(0f, 0f, 1f, 1f);
            }
        }

        /// <summary>
        /// Handles the gun-6 button release. A hold of at least 0.4 s stores the charge in
        /// crrTimeRelease and plays attack3, whose "attackS" event spends ammo according to that
        /// charge. Shorter holds, other guns and a dead player just stop charging.
        /// </summary>
        public void Gun6()
        {
            if (idGun == 5)
            {
                if (crrTime >= 0.4f && !isDeath)
                {
                    crrTimeRelease = crrTime;
                    SetAnim("attack3", false);
                }
            }
            isFocus = false;
            // The charge time survives 0.1 s after release and is then cleared (the charged shot
            // reads crrTimeRelease, so a slowed clip still fires it). Cancelling first means a
            // quick second release restarts the delay instead of stacking calls.
            CancelInvoke("EndTime");
            Invoke("EndTime", 0.1f);
        }
        /// <summary>
        /// Ends a charge by clearing the hold time and emptying the power bar.
        /// </summary>
        void EndTime()
        {
            crrTime = 0f;
            clipPowerGun6.ClipRect = new Rect(-1f, 0f, 1f, 1f);
        }
        /// <summary>
        /// Restarts track 0 only when a different clip is requested, which lets Update call this
        /// every frame without restarting clips. A clip that is already current cannot be replayed
        /// through this method.
        /// </summary>
        void SetAnim(string nameAnim, bool loop)
        {
            if (skeletonAnimationHead.AnimationName != nameAnim)
            {
                skeletonAnimationHead.state.SetAnimation(0, nameAnim, loop);
            }
        }
        // Check player với platform để rigi được nhảy 
        private void OnCollisionEnter2D(Collision2D other)
        {
            // Any new contact with a Platform-tagged collider restores gravity, which a jump
            // attack sets to zero, and clears the action flags, ending the jump.
            if (other.gameObject.tag == "Platform")
            {
                rigi.gravityScale = 2;
                CheckFinish();
            }
        }
        // nhặt vàng
        private void OnTriggerEnter2D(Collider2D other)
        {
            // The coin's own value is added to the stage and total counters and shown as floating
            // text. The pickup is destroyed so it is counted only once.
            if (other.gameObject.tag == "Coin")
            {
                AudioController.Instance.SoundCoin();
                int numberCoin = other.gameObject.GetComponent<CoinDrop>().numberCoin;
                GameObject textCoin = Instantiate(tmC, transform.position + new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(0.4f, 0.8f), 0), Quaternion.identity);
                textCoin.GetComponent<TextmeshBlood>().blood = numberCoin;
                GameManager.coinDrop += numberCoin;
                GameManager.totalCoin += numberCoin;

                Destroy(other.gameObject);
            }
            else if (other.gameObject.tag == "Gem")
            {
                // A gem always counts as 2.
                AudioController.Instance.SoundGem();
                Instantiate(tmG, transform.position + new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(0.4f, 0.8f), 0), Quaternion.identity);
                GameManager.gemDrop += 2;
                GameManager.totalGem += 2;

                Destroy(other.gameObject);
            }
            else if (other.gameObject.tag == "Def")
            {
                // Armor pickup. Cancelling the old timer first lets a second pickup restart the
                // full 10 s instead of ending when the first timer fires.
                AudioController.Instance.SoundItemDef();
                isDef = true;
                effDef.SetActive(true);
                CancelInvoke("tangthu");
                Invoke("tangthu", 10f);
                Destroy(other.gameObject);
            }
            else if (other.gameObject.tag == "Dmg")
            {
                // Damage pickup. It sets the shared GameManager.isDmg flag for 8 s, with the same
                // restart rule as armor.
                AudioController.Instance.SoundItemAttack();
                GameManager.isDmg = true;
                effAtk.SetActive(true);
                CancelInvoke("tangdamage");
                Invoke("tangdamage", 8f);
                Destroy(other.gameObject);
            }
        }
        // Hàm comple khi play xong anim
        private void AnimationComplete(TrackEntry entry)
        {

                // Finishing "up" ends a knockdown: the flags and the charge time are cleared, and
                // the 1.5 s fallback timer is cancelled.
                if (entry.animation.name == "up")
                {
                    isNga = false;
                    isFocus1 = false;
                    crrTime = 0;
                    CancelInvoke("EndNga");
                }
                else if (entry.animation.name == "fall")
                {
                    // Finishing "fall" makes the player stand up unless dead, so a dead player
                    // stays down.
                    if (!isDeath)
                    {
                        SetAnim("up", false);
                        crrTime = 0;
                    }

                }
            // Every clip other than the looping run and idle then calls CheckFinish. After "up",
            // isNga is already false, so that call clears all action flags. After "fall" it does
            // nothing.
            if (entry.animation.name != "run" && entry.animation.name != "idle")
            {
                CheckFinish();
            }

        }
        /// <summary>
        /// A fallback that ends a knockdown 1.5 s after it starts. The end of "up" cancels it if
        /// that comes first.
        /// </summary>
        void EndNga()
        {
            isNga = false;
        }
        // Hàm nhận sát thương enemy gây lên player
        public void getHit_Enemy(int damage)
        {
            // Adds a ±10% spread and truncates the result, so 100 becomes a value from 90 to 110.
            damage = (int)(damage * UnityEngine.Random.Range(0.9f, 1.1f));
            // While the player is knocked down, hits change nothing; only the death check below
            // runs.
            if (!isNga)
            {
                // A dodged hit shows a miss text and deals 0 damage. That leaves the health bar
                // where it was and skips the blood effects.
                if (UnityEngine.Random.Range(0, 100) < dodge)
                {
                    damage = 0;
                    Instantiate(Resources.Load("TextMeshMiss"), transform.position + new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(1.8f, 2.8f), 0), Quaternion.identity);
                }
                else
                {
                    // The armor buff halves damage with integer division, so 155 becomes 77.
                    if (isDef)
                    {
                        damage = damage / 2;
                    }
                }
                currentHealth = currentHealth - damage;
                // The bar's left edge moves by the damage as a fraction of HealthMaxPlayer, the full
                // value set at start or on level-up. For example, 1000 damage against
                // 20000 shifts it by 0.05, and an x of -1 means an empty bar.
                clipHealth.ClipRect = new Rect(clipHealth.ClipRect.x - (damage / HealthMaxPlayer), 0, 1, 1);

                if (!isDeath && damage != 0)
                {
                    GameObject textBlood = Instantiate(blood, transform.position + new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(1.8f, 2.8f), 0), Quaternion.identity);
                    textBlood.GetComponent<TextmeshBlood>().blood = damage;
                    Instantiate(bloodForce, transform.position + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(0.4f, 0.8f), 0), Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360)));
                }
                // A knockdown needs the player to be free of skills, mode switches, stun and
                // charge. Range(0, 100) > 97 passes only on 98 and 99, which is a 2% chance per
                // hit.
                if (!isSkill1 && !isSkill2 && !isSkill3 && !isChangeSDA && !isSock && !isFocus1)
                {
                    if (UnityEngine.Random.Range(0, 100) > 97 && !isNga)
                    {
                        // A knockdown hides the weapon foot effect, removes any charge effect and
                        // resets the charge time.
                        isNga = true;
                        Invoke("EndNga", 1.5f);
                        SetAnim("fall", false);

                        if (idWp == 1 || idWp == 2 || idWp == 5) special.SetActive(false);

                        if (effRM != null)
                        {
                            Destroy(effRM);
                        }
                        crrTime = 0;
                    }
                }
            }

            // isDeath makes this block run once, so Lose is called only once even if more hits
            // land.
            if (currentHealth <= 0f && !isDeath) // chết
            {
                isDeath = true;
                // Before the fall clip plays, this restores run speed and the skeletons' time
                // scales and removes any stun or slow effect.
                CheckEndDead();
                SetAnim("fall", false);
                if (idWp == 1 || idWp == 2 || idWp == 5)
                {
                    special.SetActive(false);
                }
                _UIGamePlay.Lose();
            }
        }
        // hàm nhận event anim
        void ActiveSkill(TrackEntry entry, Event e)
        {
            // Handles Spine events from the active skeleton. "chuyen" opens the next combo step,
            // and "attack", "attack1", "attack2" and "attack3" are hit frames. "attackS" fires a
            // skill's projectile or the charged shot, "down" pulls the player out of a jump, and
            // "footstep" pushes the player. Hit calls pass a range in horizontal units and damage
            // with integer factors, so 550 * 3 / 2 is 825.
            if (e.Data.name == "chuyen") // event chuyển tiếp
            {
                numberAttack++;
                chuyen = true;
            }
            else if (e.Data.name == "attack") // event đầu tiên khi animation attack hoạt động
            {
                if (!isGun)
                {
                    // Ends the jump-attack freeze: gravity returns, a downward push speeds the
                    // fall, and one hit lands in front.
                    if (entry.animation.name == "jumpatt1")
                    {
                        isJumping = false;
                        rigi.gravityScale = 2;
                        rigi.AddForce(-Vector2.up * 200);
                        HitEnemyBefore(1.6f, 0, damagePlayerWp, false);
                        return;
                    }
                    // Per-weapon table. The clip name chooses the range, the integer passed as
                    // way, the damage factor, and whether Hit_Player is told the hit is a skill.
                    switch (idWp)
                    {
                        case 0: // Nick none
                            if (entry.animation.name == "skill2")
                            {
                                AudioController.Instance.SoundNoneSkill1();
                                HitEnemyBefore(1.6f, 3, damagePlayerWp * 3 / 2, true);
                            }
                            else if (entry.animation.name == "skill1")
                            {
                                AudioController.Instance.SoundNoneSkill1();
                                HitEnemyBefore(2, 0, damagePlayerWp * 2 / 3, true);
                            }
                            else
                            {
                                AudioController.Instance.SoundNoneAtk();
                                HitEnemyBefore(1.5f, 0, damagePlayerWp, false);
                            }
                            break;
                        case 1: // Nick nun
                            AudioController.Instance.SoundNunAtk();
                            if (entry.animation.name == "skill2")
                            {
                                HitEnemyBefore(1.8f, 0, damagePlayerWp * 3 / 2, true);
                            }
                            else if (entry.animation.name == "skill3")
                            {
                                CMR.ShakeCamera();
                                HitEnemyBefore(1.8f, 0, damagePlayerWp * 4, true);
                            }
                            else if (entry.animation.name == "skill1")
                            {
                                // Skill1 of weapon 1 hits both sides, since HitEnemyAfter covers
                                // enemies behind the player.
                                HitEnemyBefore(2f, 0, damagePlayerWp, true);
                                HitEnemyAfter(2f, 0, damagePlayerWp, true);
                            }
                            else
                            {
                                HitEnemyBefore(1.6f, 0, damagePlayerWp, false);
                            }
                            break;
                        case 2: // Nick kiem
                            AudioController.Instance.SoundSwordAtk();
                            if (entry.animation.name == "skill1")
                            {
                                DayPlayer(70);
                                HitEnemyBefore(2.0f, 6, damagePlayerWp / 2, true);
                            }
                            else
                            {
                                HitEnemyBefore(2f, 0, damagePlayerWp, false);
                            }
                            break;
                        case 3: // Nick kiem rua
                            if (entry.animation.name == "skill1")
                            {
                                AudioController.Instance.SoundSwordAtk();
                                HitEnemyBefore(4f, 6, damagePlayerWp * 3 / 2, false);
                            }
                            else if (entry.animation.name == "skill3")
                            {
                                HitEnemyBefore(1.8f, 6, damagePlayerWp * 3 / 2, true);
                            }
                            else
                            {
                                AudioController.Instance.SoundSwordAtk();
                                HitEnemyBefore(1.8f, 0, damagePlayerWp, false);
                            }
                            break;
                        case 4: // Nick xoay
                            if (entry.animation.name == "attack4")
                            {
                                AudioController.Instance.SoundXoayRange();
                                HitEnemyBefore(4.5f, 0, damagePlayerWp * 3 / 2, false);
                            }
                            else if (entry.animation.name == "skill1")
                            {
                                AudioController.Instance.SoundXoayAtk();
                                // Only the first "attack" event of this skill pulls enemies in;
                                // later events in the same clip only hit.
                                if (countSkill == 0)
                                {
                                    DayEnemy();
                                    countSkill++;
                                }
                                HitEnemyBefore(3.1f, 3, damagePlayerWp, true);
                            }
                            else if (entry.animation.name == "skill2")
                            {
                                AudioController.Instance.SoundXoayAtk();
                                if (countSkill == 0)
                                {
                                    // The same once-per-clip rule applies to the 500 push of
                                    // skill2.
                                    DayPlayer(500);
                                    countSkill++;
                                }
                                HitEnemyBefore(2.2f, 3, damagePlayerWp, true);
                            }
                            else
                            {
                                AudioController.Instance.SoundXoayAtk();
                                HitEnemyBefore(1.6f, 0, damagePlayerWp, false);
                            }
                            break;
                        case 5:
                            AudioController.Instance.SoundCloudAtk();
                            if (entry.animation.name == "skill2")
                            {
                                DayPlayer(90);
                                HitEnemyBefore(2.4f, 1, damagePlayerWp, true);
                                HitEnemyAfter(2.4f, 1, damagePlayerWp, true);
                            }
                            else
                            {
                                HitEnemyBefore(2f, 3, damagePlayerWp, false);
                            }
                            break;
                    }
                }
                else
                {
                    // Gun ids 1 to 4 fire their own kind of shot. Any other id, 0 included, fires
                    // the pistol from a higher muzzle.
                    switch (idGun)
                    {
                        case 1: // súng bắn đơn
                            ShowBulletPistol(new Vector3(0.8f, 0.65f, 0), 0);
                            break;
                        case 2: // súng shotgun
                            ShowBulletShotGun();
                            break;
                        case 3: // súng bắn đơn và chậm
                            ShowBulletPistol(new Vector3(0.8f, 0.65f, 0), 0);
                            break;
                        case 4: // súng laser
                            ShowbulletLaze(new Vector3(0.5f, 0.55f, 0));
                            break;
                        case 5: // súng rockman 6
                            // A gun-6 tap shot fires one light bullet at hs 2, which is full gun
                            // damage, and costs one bullet.
                            if (countBullet > 0)
                            {
                                ShowBulletRM(0, 2);
                                countBullet--;
                            }
                            else
                            {
                                AudioController.Instance.SoundErrorGun();
                            }
                            // If the button is already up, the hold time is reset so the next
                            // press charges from 0.
                            if (!isFocus)
                            {
                                crrTime = 0;
                            }
                            break;
                        default:
                            ShowBulletPistol(new Vector3(0.8f, 0.8f, 0), 0);
                            break;
                    }
                }
            }
            else if (e.Data.name == "attack1") // event thứ 2 : khi animation attack hoạt động
            {
                if (!isGun)
                {
                    switch (idWp)
                    {
                        case 0: // Nick none
                            if (entry.animation.name == "skill2")
                            {
                                AudioController.Instance.SoundNoneSkill1();
                                HitEnemyBefore(1.6f, 1, damagePlayerWp, true);
                            }
                            else
                            {
                                AudioController.Instance.SoundNoneAtk();
                                HitEnemyBefore(1.5f, 1, damagePlayerWp, false);
                            }
                            break;
                        case 1: // Nick nun
                            AudioController.Instance.SoundNunAtk();
                            if (entry.animation.name == "skill2")
                            {
                                HitEnemyBefore(1.8f, 1, damagePlayerWp, true);
                            }
                            break;
                        case 2: // Nick kiem
                            AudioController.Instance.SoundSwordAtk();
                            HitEnemyBefore(2f, 1, damagePlayerWp, false);
                            break;
                        case 3: // Nick kiem
                            AudioController.Instance.SoundSwordAtk();
                            HitEnemyBefore(1.8f, 1, damagePlayerWp, false);
                            break;
                        case 4: // Nick xoay
                            AudioController.Instance.SoundXoayAtk();
                            HitEnemyBefore(1.6f, 1, damagePlayerWp, false);
                            break;
                        case 5: // Nick cloud
                            AudioController.Instance.SoundCloudAtk();
                            if (entry.animation.name == "skill1")
                            {
                                HitEnemyBefore(2f, 5, damagePlayerWp * 3 / 2, true);
                            }
                            else
                            {
                                HitEnemyBefore(2f, 1, damagePlayerWp, false);
                            }
                            break;
                    }
                }
                else
                {
                    // With a gun, this second event fires one more pistol-style bullet without
                    // sound. It spends ammo like any pistol shot.
                    ShowBulletPistol(new Vector3(0.8f, 0.9f, 0), 1);
                }
            }
            else if (e.Data.name == "attack2") // event thứ 3 : khi animation attack hoạt động
            {
                // This event is handled by weapon id only, without the isGun test that the events
                // above make.
                switch (idWp)
                {
                    case 0: // Nick none
                        if (entry.animation.name == "skill1")
                        {
                            AudioController.Instance.SoundNoneSkill1();
                            HitEnemyBefore(2, 2, damagePlayerWp, true);
                        }
                        else if (entry.animation.name == "skill2")
                        {
                            AudioController.Instance.SoundNoneSkill1();
                            HitEnemyBefore(1.5f, 2, damagePlayerWp, true);
                        }
                        else
                        {
                            AudioController.Instance.SoundNoneAtk();
                            HitEnemyBefore(1.5f, 2, damagePlayerWp, false);
                        }
                        break;
                    case 1: // Nick nun
                        AudioController.Instance.SoundNunAtk();
                        if (entry.animation.name == "skill3")
                        {
                            HitEnemyBefore(2f, 2, damagePlayerWp * 4, true);
                        }
                        else if (entry.animation.name == "skill1")
                        {
                            HitEnemyBefore(2f, 6, damagePlayerWp, true);
                            HitEnemyAfter(2f, 6, damagePlayerWp, true);
                        }
                        else if (entry.animation.name == "skill2")
                        {
                            HitEnemyBefore(2f, 2, damagePlayerWp * 2, true);
                        }
                        else
                        {
                            HitEnemyBefore(1.8f, 2, damagePlayerWp, false);
                        }
                        break;
                    case 2: // Nick kiem
                        if (entry.animation.name == "skill2")
                        {
                            AudioController.Instance.SoundSwordSkill2();
                            HitEnemyBefore(4.2f, 2, damagePlayerWp * 7 / 2, true);
                        }
                        else if (entry.animation.name == "skill3")
                        {
                            AudioController.Instance.SoundSwordSkill3();
                            HitEnemyBefore(6f, 2, damagePlayerWp * 11 / 2, true);
                        }
                        else if (entry.animation.name == "skill1")
                        {
                            AudioController.Instance.SoundSwordAtk();
                            HitEnemyBefore(2, 2, damagePlayerWp / 2, true);
                        }
                        break;
                    case 3: // Nick kiem
                        if (entry.animation.name == "skill3")
                        {
                            AudioController.Instance.SoundSwordAtk();
                            HitEnemyBefore(1.8f, 6, damagePlayerWp * 3 / 2, true);
                        }
                        else if (entry.animation.name == "skill1")
                        {
                            AudioController.Instance.SoundSwordSkill2();
                            HitEnemyBefore(3.5f, 4, damagePlayerWp * 3 / 2, true);
                        }
                        else
                        {
                            AudioController.Instance.SoundSwordAtk();
                            HitEnemyBefore(1.8f, 2, damagePlayerWp, false);
                        }
                        break;
                    case 4:
                        AudioController.Instance.SoundXoayAtk();
                        if (entry.animation.name == "skill1")
                        {
                            HitEnemyBefore(3.1f, 4, damagePlayerWp * 3 / 2, true);
                        }
                        else if (entry.animation.name == "skill2")
                        {
                            HitEnemyBefore(2.0f, 4, damagePlayerWp * 3 / 2, true);
                        }
                        else
                        {
                            HitEnemyBefore(1.6f, 6, damagePlayerWp, false);
                        }
                        break;
                    case 5:
                        if (entry.animation.name == "skill1")
                        {
                            AudioController.Instance.SoundCloudSkill3();
                            HitEnemyBefore(5f, 2, damagePlayerWp * 2, true);
                            CMR.ShakeCamera();
                        }
                        else if (entry.animation.name == "skill2")
                        {
                            AudioController.Instance.SoundCloudAtk();
                            HitEnemyBefore(2.5f, 2, damagePlayerWp * 3 / 2, true);
                        }
                        else
                        {
                            AudioController.Instance.SoundCloudAtk();
                            HitEnemyBefore(2, 2, damagePlayerWp, true);
                        }
                        break;
                }
            }
            else if (e.Data.name == "attack3") // event thứ 3 : khi animation attack hoạt động
            {
                if (idWp == 0) AudioController.Instance.SoundNoneAtk();
                // The third event hits enemies behind the player.
                HitEnemyAfter(1.5f, 4, damagePlayerWp, false);
            }
            else if (e.Data.name == "attackS") // event attackS : khi animation skill hoạt động
            {
                if (!isGun)
                {
                    switch (idWp)
                    {
                        case 3:
                            StartCoroutine(ShowSkill2Double());
                            CMR.ShakeCamera();
                            break;
                        case 4: // Nick xoay
                            AudioController.Instance.SoundXoayRange();
                            ShowSkill3Xoay();
                            break;
                        case 5:
                            AudioController.Instance.SoundCloudSkill3();
                            HitEnemyBefore(3f, 4, damagePlayerWp * 3, true);
                            StartCoroutine(ShowSkill3Cloud());
                            CMR.ShakeCamera();
                            break;
                    }
                }
                else
                {
                    switch (idGun)
                    {
                        case 5:
                            // Charged shot for a hold of 2 s or more. With 10 or more bullets it
                            // fires the heaviest bullet at hs 10, five times gun damage, and
                            // spends 10. With 2 to 9 bullets it fires the heavy bullet with hs
                            // equal to the count and spends them all. With 1 bullet it fires a
                            // light one.
                            if (crrTimeRelease >= 2f)
                            {
                                if (countBullet >= 10)
                                {
                                    ShowBulletRM(2, 10);
                                    countBullet -= 10;
                                }
                                else if (countBullet > 1)
                                {
                                    ShowBulletRM(1, countBullet);
                                    countBullet = 0;
                                }
                                else if (countBullet == 1)
                                {
                                    ShowBulletRM(0, 2);
                                    countBullet = 0;
                                }

                            }
                            else
                            {
                                // Under 2 s, the cost is the hold time times 5, truncated, so 1.3
                                // s costs 6 bullets and fires hs 6, three times gun damage. With
                                // fewer bullets than the cost, the remaining bullets are spent as
                                // in the 2 s case. With no bullets nothing fires.
                                int chargeBullets = (int)(crrTimeRelease * 5f);
                                if (countBullet >= chargeBullets)
                                {
                                    ShowBulletRM(1, chargeBullets);
                                    countBullet -= chargeBullets;
                                }
                                else if (countBullet == 1)
                                {
                                    ShowBulletRM(0, 2);
                                    countBullet = 0;
                                }
                                else if (countBullet > 1)
                                {
                                    ShowBulletRM(1, countBullet);
                                    countBullet = 0;
                                }
                            }


                            // The hold time and the charge effect are cleared whether or not a
                            // bullet was fired.
                            crrTime = 0;
                            if (effRM != null)
                            {
                                Destroy(effRM);
                            }
                            break;
                    }
                }
            }
            else if (e.Data.name == "down")
            {
                // Jump descent: the "down" event closes the jump-attack window and pushes the
                // player down with gravity restored.
                isJumping = false;
                rigi.gravityScale = 2;
                rigi.AddForce(-Vector2.up * 200f);
            }
            else if (e.Data.name == "footstep")
            {
                // Weapon 3 dashes forward with a force of 450. Weapon 4 gets a negative force, so
                // it steps back against its facing.
                if (idWp == 3)
                {
                    AudioController.Instance.SoundSwordSkill3();
                    DayPlayer(450);
                }
                else if (idWp == 4)
                {
                    DayPlayer(-150);
                }
            }
        }
        // bắn bullet súng Pistol, Shotgun 1 đạn, Lazer
        // sound: 0 là có tiếng, 1 là không kèm tiếng
        void ShowBulletPistol(Vector3 pos, int sound)
        {
            // Crit is rolled once per shot, before the ammo check.
            randomCrit();
            if (countBullet > 0)
            {
                if (sound == 0)
                {
                    // A sounded gun-0 shot also sets GameManager.TutorialNoSave to 5. OnclickGun
                    // waits for that value before moving the tutorial pointer to skill 1.
                    if (idGun == 0)
                    {
                        AudioController.Instance.SoundGun1();
                        GameManager.TutorialNoSave = 5;
                    }
                    else if (idGun == 1)
                    {
                        AudioController.Instance.SoundGun2();
                    }
                    else
                    {
                        AudioController.Instance.SoundGun4();
                    }
                }
                GameObject bullet;
                if (isright)
                {
                    // Gun 3 uses bullet2 and all other guns use bullet1. The muzzle offset is
                    // mirrored in x when facing left, and only right-facing shots get x scale -1.
                    if (idGun == 3)
                    {
                        bullet = Instantiate(bullet2, transform.position + new Vector3(pos.x, pos.y, pos.z), Quaternion.identity);
                    }
                    else
                    {
                        bullet = Instantiate(bullet1, transform.position + new Vector3(pos.x, pos.y, pos.z), Quaternion.identity);
                    }
                    bullet.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 550f);
                    bullet.transform.localScale = new Vector3(-1, 1, 1);
                }
                else
                {
                    if (idGun == 3)
                    {
                        bullet = Instantiate(bullet2, transform.position + new Vector3(-pos.x, pos.y, pos.z), Quaternion.identity);
                    }
                    else
                    {
                        bullet = Instantiate(bullet1, transform.position + new Vector3(-pos.x, pos.y, pos.z), Quaternion.identity);
                    }
                    bullet.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 550f);

                }
                // The bullet carries the crit result from randomCrit, full gun damage and the gun
                // id.
                bullet.GetComponent<BulletController>().isCrit = havecrit;
                bullet.GetComponent<BulletController>().damageBullet = damagePlayerGun;
                bullet.GetComponent<BulletController>().type = idGun;
                countBullet--;
            }
            else
            {
                AudioController.Instance.SoundErrorGun();
            }
        }

        /// <summary>
        /// Fires one gun-6 bullet. type picks the prefab and sound: 0 is light, 1 heavy, and
        /// anything else the heaviest. hs is a half-step factor on gun damage, so 2 gives full
        /// damage, 6 three times and 10 five times. This method does not touch countBullet; callers
        /// spend the ammo.
        /// </summary>
        void ShowBulletRM(int type, int hs)
        {
            randomCrit();
            GameObject bullet;
            if (type == 0)
            {
                AudioController.Instance.SoundGun6();
                bullet = Instantiate(bulletRMlv1);
            }
            else if (type == 1)
            {
                AudioController.Instance.SoundGun6();
                bullet = Instantiate(bulletRMlv2);
            }
            else
            {
                AudioController.Instance.SoundGun6Special();
                bullet = Instantiate(bulletRMlv3);
            }

            // Left-facing shots mirror the offset and get x scale -1.
            if (isright)
            {
                bullet.transform.position = transform.position + new Vector3(0.7f, 0.7f, 0);
                bullet.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 550f);
            }
            else
            {
                bullet.transform.position = transform.position + new Vector3(-0.7f, 0.7f, 0);
                bullet.transform.localScale = new Vector3(-1, 1, 1);
                bullet.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 550f);
            }
            bullet.GetComponent<BulletController>().isCrit = havecrit;
            bullet.GetComponent<BulletController>().damageBullet = damagePlayerGun * hs / 2;

        }

        // bắn bullet súng Shotgun
        void ShowBulletShotGun()
        {
            // One trigger pull spends one bullet but fires seven pellets in a fan with y slopes 0,
            // ±0.05, ±0.1 and ±0.15. Force falls from 650 to 450 as the slope grows. Each pellet
            // rolls its own crit and carries full gun damage.
            if (countBullet > 0)
            {
                AudioController.Instance.SoundGun3();
                if (isright)
                {
                    LoadBullet(new Vector3(0.8f, 0.8f, 0), new Vector2(1.0f, 0.0f), 650);
                    LoadBullet(new Vector3(0.8f, 0.8f, 0), new Vector2(1.0f, 0.05f), 580);
                    LoadBullet(new Vector3(0.8f, 0.8f, 0), new Vector2(1.0f, -0.05f), 580);
                    LoadBullet(new Vector3(0.8f, 0.8f, 0), new Vector2(1.0f, 0.1f), 500);
                    LoadBullet(new Vector3(0.8f, 0.8f, 0), new Vector2(1.0f, -0.1f), 500);
                    LoadBullet(new Vector3(0.8f, 0.8f, 0), new Vector2(1.0f, 0.15f), 450);
                    LoadBullet(new Vector3(0.8f, 0.8f, 0), new Vector2(1.0f, -0.15f), 450);
                }
                else
                {
                    LoadBullet(new Vector3(-0.8f, 0.8f, 0), new Vector2(-1.0f, 0.0f), 650);
                    LoadBullet(new Vector3(-0.8f, 0.8f, 0), new Vector2(-1.0f, 0.05f), 580);
                    LoadBullet(new Vector3(-0.8f, 0.8f, 0), new Vector2(-1.0f, -0.05f), 580);
                    LoadBullet(new Vector3(-0.8f, 0.8f, 0), new Vector2(-1.0f, 0.1f), 500);
                    LoadBullet(new Vector3(-0.8f, 0.8f, 0), new Vector2(-1.0f, -0.1f), 500);
                    LoadBullet(new Vector3(-0.8f, 0.8f, 0), new Vector2(-1.0f, 0.15f), 450);
                    LoadBullet(new Vector3(-0.8f, 0.8f, 0), new Vector2(-1.0f, -0.15f), 450);
                }
                countBullet--;
            }
            else
            {
                AudioController.Instance.SoundErrorGun();
            }

        }
        // tạo bullet
        void LoadBullet(Vector3 pos, Vector2 dir, float force)
        {
            randomCrit();
            // The bullet is rotated to face its direction: a slope of 0.1 gives about 5.7 degrees,
            // and a leftward (-1, 0) gives 180.
            float angleLocal = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            GameObject bullet = Instantiate(bullet1, transform.position + new Vector3(pos.x, pos.y, pos.z), Quaternion.Euler(new Vector3(0, 0, angleLocal)));
            // dir is not normalized, so angled pellets get slightly more than the given force; (1,
            // 0.15) at 450 is about 455.
            bullet.GetComponent<Rigidbody2D>().AddForce(dir * force);
            bullet.GetComponent<BulletController>().isCrit = havecrit;
            bullet.GetComponent<BulletController>().damageBullet = damagePlayerGun;
            bullet.GetComponent<BulletController>().type = idGun;
            // Every pellet gets x scale -1, whichever way it flies.
            bullet.transform.localScale = new Vector3(-1, 1, 1);
        }
        // tạo lazer
        void ShowbulletLaze(Vector3 pos)
        {
            // The laser beam is parented to the player so it moves with it. It receives the
            // facing, half the gun damage (840 becomes 420) and the gun crit chance rather than a
            // rolled crit.
            if (countBullet > 0)
            {
                AudioController.Instance.SoundGun5();
                GameObject beam;
                if (isright)
                {
                    beam = Instantiate(laze, transform.position + new Vector3(pos.x, pos.y, pos.z), Quaternion.identity);
                }
                else
                {
                    beam = Instantiate(laze, transform.position + new Vector3(-pos.x, pos.y, pos.z), Quaternion.identity);
                    beam.transform.localScale = new Vector3(-1, 1, 1);
                }
                beam.transform.parent = transform;
                beam.GetComponent<CompleteAnim>().isR = isright;
                beam.GetComponent<CompleteAnim>().damage = damagePlayerGun / 2;
                beam.GetComponent<CompleteAnim>().chanceCrit = critGun;
                countBullet--;
            }
            else
            {
                AudioController.Instance.SoundErrorGun();
            }
        }
        // hàm đẩy player theo hướng đang quay
        void DayPlayer(float forceDay)
        {
            // Pushes the player along the facing direction; a negative force pushes backward.
            if (!isright)
            {
                rigi.AddForce(-Vector2.right * forceDay);
            }
            else
            {
                rigi.AddForce(Vector2.right * forceDay);
            }
        }
        // hàm để trực tiếp player attack vào quái
        void HitEnemyBefore(float distanceCanAttack, int way, int damage, bool isSkill)
        {
            // Hits every live enemy in GameManager.AllEnemy whose horizontal distance is under the
            // range and that stands on the facing side; destroyed entries test false and are
            // skipped. One crit roll serves every target of the call. An enemy at the same x
            // counts as in front only when facing right. Status effects roll per enemy only
            // outside skills 1 to 3.
            randomCrit();
            for (int i = 0; i < GameManager.AllEnemy.Count; i++)
            {
                if (GameManager.AllEnemy[i])
                {
                    distance = Mathf.Abs(transform.position.x - GameManager.AllEnemy[i].transform.position.x);
                    if (distance < distanceCanAttack)
                    {
                        if (GameManager.AllEnemy[i].transform.position.x < transform.position.x && !isright)
                        {
                            GameManager.AllEnemy[i].GetComponent<EnemyController>().Hit_Player(damage, way, havecrit, isGun, isSkill);
                            if (!isSkill1 && !isSkill2 && !isSkill3)
                            {
                                CheckEffWhenAttack(GameManager.AllEnemy[i]);
                            }
                            // A hit on the left side skips the right-side test below.
                            continue;
                        }
                    }
                    if (distance < distanceCanAttack)
                    {
                        if (GameManager.AllEnemy[i].transform.position.x >= transform.position.x && isright)
                        {
                            GameManager.AllEnemy[i].GetComponent<EnemyController>().Hit_Player(damage, way, havecrit, isGun, isSkill);
                            if (!isSkill1 && !isSkill2 && !isSkill3)
                            {
                                CheckEffWhenAttack(GameManager.AllEnemy[i]);
                            }
                        }
                    }
                }
            }
        }
        // hàm để trực tiếp player attack vào quái
        void HitEnemyAfter(float distanceCanAttack, int way, int damage, bool isSkill)
        {
            // Mirror of HitEnemyBefore for enemies behind the player: the side tests are swapped,
            // the same-x case again counts only when facing right, and isGun is always passed as
            // false.
            randomCrit();
            for (int i = 0; i < GameManager.AllEnemy.Count; i++)
            {
                if (GameManager.AllEnemy[i])
                {
                    distance = Mathf.Abs(transform.position.x - GameManager.AllEnemy[i].transform.position.x);
                    if (distance < distanceCanAttack)
                    {
                        if (GameManager.AllEnemy[i].transform.position.x > transform.position.x && !isright)
                        {
                            GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(damage, way, havecrit, false, isSkill);
                            if (!isSkill1 && !isSkill2 && !isSkill3)
                            {
                                CheckEffWhenAttack(GameManager.AllEnemy[i]);
                            }
                            continue;
                        }
                    }
                    if (distance < distanceCanAttack)
                    {
                        if (GameManager.AllEnemy[i].transform.position.x <= transform.position.x && isright)
                        {
                            GameManager.AllEnemy[i].gameObject.GetComponent<EnemyController>().Hit_Player(damage, way, havecrit, false, isSkill);
                            if (!isSkill1 && !isSkill2 && !isSkill3)
                            {
                                CheckEffWhenAttack(GameManager.AllEnemy[i]);
                            }
                        }
                    }
                }
            }
        }
        //Hàm Day Enemy khi sử dụng skill
        void DayEnemy()
        {
            // Skill pull: every live enemy within 2.5 units on the facing side is tweened over 0.2
            // s to exactly 2.5 units in front of the player. An enemy 1 unit away is pushed out,
            // and one 2.4 units away is nudged slightly.
            for (int i = 0; i < GameManager.AllEnemy.Count; i++)
            {
                if (GameManager.AllEnemy[i])
                {
                    distance = Mathf.Abs(transform.position.x - GameManager.AllEnemy[i].transform.position.x);
                    if (distance < 2.5f)
                    {
                        if (GameManager.AllEnemy[i].transform.position.x < transform.position.x && !isright)
                        {
                            GameManager.AllEnemy[i].GetComponent<EnemyController>().transform.DOMoveX(transform.position.x - 2.5f, 0.2f).SetEase(Ease.InBack);
                            continue;
                        }
                    }
                    if (distance < 2.5f)
                    {
                        if (GameManager.AllEnemy[i].transform.position.x >= transform.position.x && isright)
                        {
                            GameManager.AllEnemy[i].GetComponent<EnemyController>().transform.DOMoveX(transform.position.x + 2.5f, 0.2f).SetEase(Ease.InBack);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Spawns three clouds 0.05 s apart at 2, 3.2 and 4.4 units ahead. Each cloud uses the
        /// player's position and facing at its own spawn time, double weapon damage and the weapon
        /// crit chance.
        /// </summary>
        IEnumerator ShowSkill3Cloud()
        {
            for (int i = 0; i < 3; i++)
            {
                yield return new WaitForSeconds(0.05f);
                AudioController.Instance.SoundCloudSkill3();
                randomCrit();
                GameObject sk;
                if (isright)
                {
                    sk = Instantiate(skill3Cloud, transform.position + new Vector3(2f + i * 1.2f, 0f), Quaternion.identity);

                }
                else
                {
                    sk = Instantiate(skill3Cloud, transform.position + new Vector3(-2f - i * 1.2f, 0f), Quaternion.identity);
                    sk.transform.localScale = new Vector3(-1, 1, 1);
                }
                sk.GetComponent<CompleteAnim>().chanceCrit = critWp;
                sk.GetComponent<CompleteAnim>().damage = damagePlayerWp * 2;
            }
        }


        // Hàm show bullet skill 2 double
        IEnumerator ShowSkill2Double()
        {

            // Spawns eight projectiles 0.05 s apart, from 0.5 to 4 units ahead in 0.5 steps. Each
            // one has its own crit roll and 1.5 times weapon damage, and a turn mid-burst sends
            // the rest the other way.
            for (int i = 0; i < 8; i++)
            {
                yield return new WaitForSeconds(0.05f);
                AudioController.Instance.SoundCloudSkill3();
                randomCrit();
                GameObject sk;
                if (isright)
                {
                    sk = Instantiate(skill2Double, transform.position + new Vector3(0.5f + 0.5f * i, 0f), Quaternion.identity);
                }
                else
                {
                    sk = Instantiate(skill2Double, transform.position + new Vector3(-0.5f - 0.5f * i, 0f), Quaternion.identity);
                    sk.transform.localScale = new Vector3(-1, 1, 1);
                }
                sk.GetComponent<BulletController>().isCrit = havecrit;
                sk.GetComponent<BulletController>().damageBullet = damagePlayerWp * 3 / 2;

            }
        }
        // Hàm show Skill 3 xoay
        private void ShowSkill3Xoay()
        {
            // indexXoay is the weapon level divided by 5 in integers, so level 12 gives 2 and
            // level 4 gives 0. The spin starts 0.4 ahead and 1 up, is pushed with a force of 800
            // and deals three times weapon damage.
            GameObject spin = Instantiate(skill3Xoay);
            spin.GetComponent<Skill3Xoay>().indexXoay = (GameManager.levelWeapon[idWp] / 5);
            randomCrit();
            if (isright)
            {
                spin.transform.position = transform.position + new Vector3(0.4f, 1f, 0);
                spin.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 800f);
            }
            else
            {
                spin.transform.position = transform.position + new Vector3(-0.4f, 1f, 0);
                spin.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * 800f);
            }
            spin.GetComponent<BulletController>().isCrit = havecrit;
            spin.GetComponent<BulletController>().damageBullet = damagePlayerWp * 3;
        }
        // Trái
        public void MoveLeft()
        {
            // Button shortcuts that pass unit vectors to OnMoveJoy.
            Debug.Log("a");
            OnMoveJoy(Vector2.left);
        }
        // Phải
        public void MoveRight()
        {
            Debug.Log("b");
            OnMoveJoy(Vector2.right);
        }

        // Hàm quyết định hướng chạy Left Right
        public void OnMoveJoy(Vector2 _vec)
        {
            // Run and facing change only when no skill, knockdown, charge or stun is active;
            // otherwise the press only lights the thumb. Any x of 0 or more counts as right. The
            // arrows light only for an exact 1 or -1, so a partial joystick value runs with both
            // arrows off.
            lightThumb.SetActive(true);
            if (_vec.x < 0 && !isSkill1 && !isSkill2 && !isSkill3 && !isNga && !isFocus1 && !isSock) //Nếu bấm vào thanh joy Trái
            {
                Run = 0;
                isright = false;
            }
            else if (_vec.x >= 0 && !isSkill1 && !isSkill2 && !isSkill3 && !isNga && !isFocus1 && !isSock) //bấm vào thanh joy phải
            {
                Run = 1;
                isright = true;
            }
            if (_vec.x == 1) //bấm vào thanh joy phải
            {
                lightleft.SetActive(false);
                lightright.SetActive(true);
            }
            else if (_vec.x == -1) //Nếu bấm vào thanh joy Trái
            {
                lightleft.SetActive(true);
                lightright.SetActive(false);
            }
            else
            {
                lightleft.SetActive(false);
                lightright.SetActive(false);
            }
        }
        //Hàm sự kiện khi khi buông thanh joy
        public void OnStopPlayer()
        {
            // Releasing the joystick stops the run. Update turns Run -1 into idle once no action
            // is active.
            Run = -1;
            lightThumb.SetActive(false);
            lightleft.SetActive(false);
            lightright.SetActive(false);
        }
        // Hàm khi click btn attack
        public void OnclickAttack()
        {

            // From gun mode, a press switches back to the weapon, and ChangeSDA starts the
            // weapon's attack1 at once. The press sets horizontal speed to zero. The tutorial
            // pointer moves to the gun button whether or not the press was accepted.
            if (!isSkill1 && !isSkill2 && !isSkill3 && !isNga && !isJumpAtk && !isDeath)
            {
                if (isGun)
                {
                    isChangeSDA = true;
                    isGun = false;
                    ChangeSDA();
                }
                isAttack = true;
                isComplete = false;
                rigi.velocity = new Vector2(0f, rigi.velocity.y);
            }
            if(GameManager.Tutorial == 0)
            {
                tu.transform.parent = btnGun.transform;
                tu.transform.localPosition = new Vector3(0,0,-2f);
            }
            

        }
        // Hàm khi click btn trường attack - sau này = shooting
        public void OnclickGun()
        {
            // The first press from weapon mode switches to the gun, which plays the swap clip. For
            // gun 6 a press also starts charging, which Gun6 ends on release.
            if (!isSkill1 && !isSkill2 && !isSkill3 && !isNga && !isDeath)
            {
                if (!isGun)
                {
                    isChangeSDA = true;
                    isGun = true;
                    ChangeSDA();
                }
                isAttack = true;
                if (idGun == 5)
                {
                    isFocus = true;
                }
                isComplete = false;
                rigi.velocity = new Vector2(0f, rigi.velocity.y);
            }
            // The pointer moves to skill 1 only after a sounded gun-0 shot has set TutorialNoSave
            // to 5.
            if(GameManager.Tutorial == 0 && GameManager.TutorialNoSave == 5)
            {
                tu.transform.parent = allSkill[0].transform;
                tu.transform.localPosition = new Vector3(0,0,-2f);
            }
           
        }
        //Hàm khi click btn Jump 
        public void OnclickJump()
        {
            // A jump is refused during attacks, skills, knockdown, stun or another jump. isJumping
            // restarts as false, and CanAttackJump opens the jump-attack window.
            if (!isAttack && !isSkill1 && !isSkill2 && !isSkill3 && !isNga && !isJump && !isSock)
            {
                AudioController.Instance.SoundJump();
                isJump = true;
                isJumping = false;
                StartCoroutine(CanAttackJump());
            }

        }
        //Hàm khi click btn skill1
        public void OnclickSkill1()
        {
            // Any accepted skill press first leaves gun mode and stops the player completely, and
            // only then calls the icon's UseSkill.
            if (!isAttack && !isSkill2 && !isSkill3 && !isNga && !isJump && !isSock)
            {
                AudioController.Instance.SoundButtonAll();
                if (isGun)
                {
                    isGun = false;
                    ChangeSDA();
                }
                rigi.velocity = Vector2.zero;
                isSkill1 = true;
                allSkill[0].GetComponent<IconSkillController>().UseSkill();
            }
            // When Tutorial is 1, the press that removes the tutorial pointer starts the waves,
            // even one refused above.
            if(GameManager.Tutorial == 1)
            {
                if(tu != null)
                {
                    Destroy(tu);
                    _UIGamePlay.StartInstanceStage1();
                }
            }
        }
        //Hàm khi click btn skill2
        public void OnclickSkill2()
        {
            if (!isAttack && !isSkill1 && !isSkill3 && !isNga && !isJump && !isSock)
            {
                AudioController.Instance.SoundButtonAll();
                if (isGun)
                {
                    isGun = false;
                    ChangeSDA();
                }
                rigi.velocity = Vector2.zero;
                isSkill2 = true;
                allSkill[1].GetComponent<IconSkillController>().UseSkill();
            }
        }
        //Hàm khi click btn skill3
        public void OnclickSkill3()
        {
            // Same flow as skills 1 and 2, for the third button, which Start hides for weapon id
            // 0.
            if (!isAttack && !isSkill2 && !isSkill1 && !isNga && !isJump)
            {
                AudioController.Instance.SoundButtonAll();
                if (isGun)
                {
                    isGun = false;
                    ChangeSDA();
                }
                rigi.velocity = Vector2.zero;
                isSkill3 = true;
                allSkill[2].GetComponent<IconSkillController>().UseSkill();
            }
        }
        // Hàm check xem play xong anim chưa để reset các biến
        void CheckFinish()
        {
            // Ends the current action and re-arms every input. It does nothing during a knockdown,
            // so the fall and up clips play through. isGun, isFocus and crrTime are kept, so the
            // current mode and a held charge survive.
            if (!isNga)
            {
                isAttack = false;
                isAttacking = false;
                numberAttack = 0;
                isComplete = true;
                isJumping = false;
                chuyen = false;
                isJump = false;
                isSkill1 = false;
                isSkill2 = false;
                isMove = false;
                isSkill3 = false;
                isSwap = false;
                countSkill = 0;
                isChangeSDA = false;
                isFocus1 = false;
                isJumpAtk = false;
            }
        }
        // Hàm di chuyển player
        void MovePlayer(float forceMove)
        {
            // Gives one push per action along the facing direction; isMove blocks repeats until
            // CheckFinish clears it.
            if (!isMove)
            {
                if (!isright)
                {
                    rigi.AddForce(-Vector2.right * forceMove);
                }
                else
                {
                    rigi.AddForce(Vector2.right * forceMove);
                }
                isMove = true;
            }
        }
        /// <summary>
        /// flipX true mirrors the skeleton so it faces left.
        /// </summary>
        void FlipPlayer()
        {
            if (isright)
            {
                skeletonAnimationHead.skeleton.flipX = false;
            }
            else
            {
                skeletonAnimationHead.skeleton.flipX = true;
            }
        }
        //Hàm Đổi SDA
        void ChangeSDA()
        {
            // Shows the skeleton for the mode in isGun and hides the other one. Order matters: the
            // handlers come off the old skeleton before OnPlayer looks the skeleton up again.
            // GetComponentInChildren skips inactive objects by default, so it finds the one just
            // shown.
            if (!isGun)
            {
                systemBullet.SetActive(false);
                playerchild[0].SetActive(true);
                playerchild[1].SetActive(false);
                isGun = false;

            }
            else
            {
                systemBullet.SetActive(true);
                playerchild[1].SetActive(true);
                playerchild[0].SetActive(false);
                isGun = true;
            }
            DisPlayer();
            OnPlayer();
            FlipPlayer();
            // The clip starts over even when the skeleton was hidden on a finished clip of the
            // same name (a change made during a stun), so its completion still comes.
            if (!isGun)
            {
                skeletonAnimationHead.state.SetAnimation(0, "attack1", false);
            }
            else
            {
                isSwap = true;
                // isSwap blocks movement and attacks until the swap clip completes and CheckFinish
                // clears it.
                skeletonAnimationHead.state.SetAnimation(0, "swap", false);
            }

        }
        // Hàm on player
        void OnPlayer()
        {
            // Binds Complete and Event to the first active SkeletonAnimation on the player or its
            // children. Calling this twice without DisPlayer would run each handler twice per
            // event.
            skeletonAnimationHead = GetComponentInChildren<SkeletonAnimation>();
            skeletonAnimationHead.state.Complete += AnimationComplete;
            skeletonAnimationHead.state.Event += ActiveSkill;
        }
        // Hàm off player
        void DisPlayer()
        {
            skeletonAnimationHead.state.Complete -= AnimationComplete;
            skeletonAnimationHead.state.Event -= ActiveSkill;
        }
        /// <summary>
        /// Rolls 0 to 99 against the crit chance of the current mode and stores the result in
        /// havecrit, which callers read right after. With critWp 25, rolls 0 to 24 crit.
        /// </summary>
        void randomCrit()
        {
            int critRoll = 0;
            critRoll = UnityEngine.Random.Range(0, 100);
            if (!isGun)
            {
                if (critRoll < critWp)
                {
                    havecrit = true;
                }
                else
                {
                    havecrit = false;
                }
            }
            else
            {
                if (critRoll < critGun)
                {
                    havecrit = true;
                }
                else
                {
                    havecrit = false;
                }
            }


        }
        /// <summary>
        /// Jump-attack window: isJumping is true from 0.05 s to 0.35 s after the jump press, unless
        /// a landing, the "down" event or a jump attack clears it earlier.
        /// </summary>
        IEnumerator CanAttackJump()
        {
            yield return new WaitForSeconds(0.05f);
            isJumping = true;
            yield return new WaitForSeconds(0.3f);
            isJumping = false;
        }
        // hàm check eff
        void CheckEffWhenAttack(GameObject ene)
        {
            // Applies to weapon hits only, with one roll against maxEff per enemy hit. Weapons 1
            // and 5 call Sock, 2 calls Slow, 3 calls Fire with weapon damage and 4 calls Ice;
            // weapon 0 applies nothing.
            if (!isGun)
            {
                if (UnityEngine.Random.Range(0, 100) < maxEff)
                {
                    switch (idWp)
                    {
                        case 1:
                            ene.GetComponent<EnemyController>().Sock();
                            break;
                        case 2:
                            ene.GetComponent<EnemyController>().Slow();
                            break;
                        case 3:
                            ene.GetComponent<EnemyController>().Fire(damagePlayerWp);
                            break;
                        case 4:
                            ene.GetComponent<EnemyController>().Ice();
                            break;
                        case 5:
                            ene.GetComponent<EnemyController>().Sock();
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// The level text and the health formula both read GameManager.levelPlayer, so it must
        /// already hold the new level. The level-up effect is destroyed after 0.8 s.
        /// </summary>
        public void LevelUp()
        {
            AudioController.Instance.SoundLevelUp();
            SettextLevel();
            GameObject effLevelUp = (GameObject)Instantiate(Resources.Load("Eff/EffLevelUp"), transform.position, Quaternion.identity);
            effLevelUp.transform.parent = transform;
            Destroy(effLevelUp, 0.8f);
            // The same formula as Start, at the new level. Both health values and the bar are set
            // to full.
            currentHealth = (2000f + (500f * Mathf.Pow(GameManager.levelPlayer, 1.4f)) + healthSkin);
            currentHealth += (int)(currentHealth * percentHp / 100);
            HealthMaxPlayer = currentHealth;
            clipHealth.ClipRect = new Rect(0, 0, 1, 1);
        }

        // hàm hiển thị hp
        private void SettextHP()
        {
            // Shows GameManager.totalHP, the number of health refills left.
            textmeshHP.text = GameManager.totalHP.ToString();
            textmeshHP.Commit();
        }
        // buff hồi máu
        void OnclickBuffHealth()
        {
            // Spends one refill from totalHP for a full heal. The button sound plays even when no
            // refills are left or the player is dead.
            AudioController.Instance.SoundButtonAll();
            if (GameManager.totalHP > 0 && !isDeath)
            {
                GameManager.totalHP--;
                GameObject effHp = (GameObject)Instantiate(Resources.Load("Eff/EffHp"), transform.position + new Vector3(0, 0.4f, 0), Quaternion.identity);
                Destroy(effHp, 0.5f);
                BuffHealth();
                SettextHP();
            }
        }
        public void BuffHealth()
        {
            // This refills currentHealth to the full value kept in HealthMaxPlayer.
            currentHealth = HealthMaxPlayer;
            clipHealth.ClipRect = new Rect(0, 0, 1, 1);
        }
        // Hàm hết buff damage
        void tangdamage()
        {
            // End of the 8 s damage buff.
            GameManager.isDmg = false;
            effAtk.SetActive(false);
        }
        // Hàm hết buff giáp
        void tangthu()
        {
            // End of the 10 s armor buff.
            effDef.SetActive(false);
            isDef = false;
        }
        // Hàm hiệu ứng cháy lên player
        public void Fire()
        {
            // A burn already running blocks a new one. The first tick comes at once and the rest
            // every 0.5 s, six in all over 2.5 s. Each tick deals 1% of full health through
            // getHit_Enemy, so spread, dodge, armor, knockdown and death all apply; full health of
            // 18926 gives 189 per tick before spread.
            if (!isDeath && !isFire)
            {
                isFire = true;
                countFire = 0;
                Firerun();
                effFire = Instantiate(Resources.Load("Eff/EffFire")) as GameObject;
                effFire.transform.parent = transform;
                effFire.transform.localPosition = Vector3.zero;
            }
        }
        /// <summary>
        /// Each call deals one tick; the sixth tick ends the burn and removes its effect.
        /// </summary>
        void Firerun()
        {
            countFire++;
            getHit_Enemy((int)(HealthMaxPlayer / 100f));
            if (countFire < 6)
            {
                Invoke("Firerun", 0.5f);
            }
            else
            {
                End();
                CancelInvoke("Firerun");
            }
        }
        // hàm hiệu ứng choáng lên player
        public void Sock()
        {
            // Stun is blocked during death, skills, an existing stun, charge and knockdown. It
            // first ends any slow, then for 2 s freezes the current skeleton with time scale 0 and
            // sets speed to 0.
            if (!isDeath && !isSkill1 && !isSkill2 && !isSkill3 && !isSock && !isFocus1 && !isNga)
            {
                EndSlow();
                CancelInvoke("EndSlow");
                isSock = true;
                effSock = Instantiate(Resources.Load("Eff/EffSock")) as GameObject;
                effSock.transform.parent = transform;
                effSock.transform.localPosition = new Vector3(0.06f, 0.8f, 0f);
                skeletonAnimationHead.timeScale = 0f;
                speed = 0f;
                Invoke("EndSock", 2f);
            }
        }
        /// <summary>
        /// Restores both child skeletons to their attack-speed time scale, not only the one that
        /// was frozen.
        /// </summary>
        void EndSock()
        {
            isSock = false;
            speed = baseSpeed;
            playerchild[0].GetComponent<SkeletonAnimation>().timeScale = atkSpeedWp;
            playerchild[1].GetComponent<SkeletonAnimation>().timeScale = atkSpeedGun;
            if (effSock != null)
            {
                Destroy(effSock);
            }
        }
        /// <summary>
        /// End of the burn, which allows a new burn to start.
        /// </summary>
        void End()
        {
            isFire = false;
            if (effFire != null)
            {
                Destroy(effFire);
            }
        }
        // hàm check eff slow- poison
        public void Slow()
        {
            // Slow: for 3 s the current skeleton plays at half its mode's attack speed and run
            // speed is halved, so 1.2 becomes 0.6 and 4 becomes 2.
            if (!isDeath && !isSkill1 && !isSkill2 && !isSkill3 && !isSock && !isFocus1 && !isNga && !isSlow)
            {

                isSlow = true;
                effSlow = Instantiate(Resources.Load("Eff/EffSlow")) as GameObject;
                effSlow.transform.parent = transform;
                effSlow.transform.localPosition = new Vector3(0.03f, 0.3f, 0f);
                skeletonAnimationHead.timeScale = (isGun ? atkSpeedGun : atkSpeedWp) / 2f;
                speed = baseSpeed / 2f;
                Invoke("EndSlow", 3f);
            }
        }
        /// <summary>
        /// Sock also calls this directly to clear a slow before stunning.
        /// </summary>
        void EndSlow()
        {
            isSlow = false;
            speed = baseSpeed;
            playerchild[0].GetComponent<SkeletonAnimation>().timeScale = atkSpeedWp;
            playerchild[1].GetComponent<SkeletonAnimation>().timeScale = atkSpeedGun;
            if (effSlow != null)
            {
                Destroy(effSlow);
            }
        }
        /// <summary>
        /// On death, restores speed and both time scales and removes the stun and slow effects.
        /// </summary>
        void CheckEndDead()
        {
            speed = baseSpeed;
            playerchild[0].GetComponent<SkeletonAnimation>().timeScale = atkSpeedWp;
            playerchild[1].GetComponent<SkeletonAnimation>().timeScale = atkSpeedGun;
            if (effSock != null)
            {
                Destroy(effSock);
            }
            if (effSlow != null)
            {
                Destroy(effSlow);
            }
        }
        /// <summary>
        /// The combo counter that InstanceCombo shows.
        /// </summary>
        public ComBoController combo;

        /// <summary>
        /// Shows the combo counter and adds one to it.
        /// </summary>
        public void InstanceCombo()
        {
            combo.gameObject.SetActive(true);
            combo.ComBoIncrease();
        }
    }
}
