/*
 * Drives an attacking pet that chases live enemies, keeps a horizontal gap of 2 to 3 units, and
 * fires a brief laser driven by Spine animation events. Start hooks the skeleton's Complete and
 * Event callbacks and computes damage once. Each frame Update refreshes the target through
 * FindTarget, then approaches, retreats or plays "attack" depending on distance. The animation's
 * "attack" event spawns the beam and deals damage in ActiveSkill. The animation's completion, in
 * AnimationComplete, resets the timer and attack flags.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using DG.Tweening;

namespace Spine
{
    public class PetAttackController : MonoBehaviour
    {

        float distance, distance1, currentTime;
        bool isattack, isComplete = true, isAttacking, isHave, isRun;

        private GameObject _target;

        public GameObject bullet;
        GameObject laze;
        public Transform pointAttack;
        SkeletonAnimation skeletonAnimationHead;

        int damage, typeMove;
        int damagePlayer, damageSkin, damagePlayerGun, damagePlayerWp, percentDmg;

        void Start()
        {
            skeletonAnimationHead = GetComponent<SkeletonAnimation>();
            skeletonAnimationHead.state.Complete += new Spine.AnimationState.TrackEntryDelegate(AnimationComplete);
            skeletonAnimationHead.state.Event += new Spine.AnimationState.TrackEntryEventDelegate(ActiveSkill);
            SetDamagePet();
        }

        /// <summary>
        /// Example: levelPlayer 3, no skin (so damageSkin is 0) and a gun value of 100 gives
        /// damagePlayer 200 and damagePlayerGun 300. With percentDmg 20, damage is 300 + 60 = 360
        /// using integer division. Only skins 5 and 6 set percentDmg; otherwise it stays 0. Levels
        /// are 1-based, hence the -1 indexes.
        /// </summary>
        void SetDamagePet()
        {
            if (GameManager.idSkin >= 0)
            {
                damageSkin = DataController.damageSkin[GameManager.idSkin][GameManager.levelSkin[GameManager.idSkin] - 1];
                switch (GameManager.idSkin)
                {
                    case 5:
                        percentDmg = DataController.specialSkin[5][GameManager.levelSkin[5] - 1];
                        break;
                    case 6:
                        percentDmg = DataController.specialSkin[6][GameManager.levelSkin[6] - 1];
                        break;
                }
            }

            damagePlayer = 50 + GameManager.levelPlayer * 50 + damageSkin;
            damagePlayerGun = damagePlayer + DataController.damageGun[GameManager.idGun][GameManager.levelGun[GameManager.idGun] - 1];
            damage = damagePlayerGun + damagePlayerGun * percentDmg / 100;

        }
        void Update()
        {
            // Unity's == treats a destroyed target as null, so a destroyed enemy is replaced here
            // too.
            if (_target == null)
            {
                FindTarget();
                isHave = false;
            }
            else if (_target.GetComponent<EnemyController>().isdeath)
            {
                FindTarget();
                isHave = false;
            }
            else
            {
                distance = Mathf.Abs(transform.position.x - _target.transform.position.x);
                isHave = true;
            }

            if (isHave)
            {
                // currentTime counts seconds since the last non-run animation finished or the
                // target was lost. A new attack therefore starts no sooner than one second after
                // the previous one completes.
                currentTime += Time.deltaTime;
                if (!GameManager.isStop)
                {
                    if (!isattack && isComplete && !isAttacking && !isRun)
                    {
                        if (transform.position.x < _target.transform.position.x)
                        {
                            transform.Translate(Vector2.right * 4 * Time.deltaTime);
                            skeletonAnimationHead.skeleton.flipX = false;
                            SetAnim("run", true);
                        }
                        else
                        {
                            transform.Translate(-Vector2.right * 4 * Time.deltaTime);
                            skeletonAnimationHead.skeleton.flipX = true;
                            SetAnim("run", true);
                        }
                    }

                    // Inside the 2 to 3 band the pet stops, faces the target and attacks once
                    // currentTime passes 1 second. Until then it plays run in place.
                    if (distance < 3 && distance > 2 && _target != null && isComplete && !isAttacking && !isRun)
                    {
                        isattack = true;
                        FlipMove();
                        if (currentTime > 1)
                        {
                            isAttacking = true;
                            SetAnim("attack", false);
                        }
                        else if (currentTime < 1)
                        {
                            SetAnim("run", true);
                        }

                    }
                    else if (distance < 2 && _target != null && isComplete && !isAttacking)
                    {
                        // Closer than 2 units, the pet backs off in the direction held in
                        // typeMove, turning left beyond x 18 and right below x -12. isRun blocks
                        // approaching and attacking until the gap exceeds 2 again.
                        isRun = true;
                        if (transform.position.x > 18)
                        {
                            typeMove = 0;
                        }
                        if (transform.position.x < -12)
                        {
                            typeMove = 1;
                        }
                        if (typeMove == 0)
                        {
                            transform.Translate(-Vector2.right * 4 * Time.deltaTime);
                            skeletonAnimationHead.skeleton.flipX = true;
                            SetAnim("run", true);
                        }
                        else
                        {
                            transform.Translate(Vector2.right * 4 * Time.deltaTime);
                            skeletonAnimationHead.skeleton.flipX = false;
                            SetAnim("run", true);
                        }
                    }
                    else if (distance > 2 && _target != null)
                    {
                        isRun = false;
                    }

                    // isattack is cleared only past 3.2 units. Between 3 and 3.2, a pet that
                    // entered the band therefore neither chases nor attacks.
                    if (distance > 3.2f && _target != null && !isAttacking)
                    {
                        isattack = false;
                        isAttacking = false;
                    }
                }
                else
                {
                    SetAnim("run", true);
                }
            }
            else
            {
                // With no live target, the attack state and timer are cleared so the next target
                // is approached fresh.
                SetAnim("run", true);
                isattack = false;
                isAttacking = false;
                currentTime = 0;
            }
        }

        void FindTarget()
        {
            // Every living enemy within 60 units overwrites _target, so the last match in AllEnemy
            // wins, not the nearest. With no match, _target is left unchanged. This loop also
            // overwrites the shared distance field.
            for (int i = 0; i < GameManager.AllEnemy.Count; i++)
            {
                distance = Mathf.Abs(transform.position.x - GameManager.AllEnemy[i].transform.position.x);

                if (distance < 60 && !GameManager.AllEnemy[i].GetComponent<EnemyController>().isdeath)
                {
                    _target = GameManager.AllEnemy[i];
                }

            }

        }

        void SetAnim(string nameAnim, bool loop)
        {
            // Restarting only on a name change keeps the looping "run" animation from being reset
            // every frame.
            if (skeletonAnimationHead.AnimationName != nameAnim)
            {
                skeletonAnimationHead.state.SetAnimation(0, nameAnim, loop);
            }
        }

        void FlipMove()
        {
            if (transform.position.x < _target.transform.position.x)
            {
                skeletonAnimationHead.skeleton.flipX = false;
            }
            else
            {
                skeletonAnimationHead.skeleton.flipX = true;
            }

        }
        void ActiveSkill(TrackEntry entry, Spine.Event e)
        {
            // The beam is a LineRenderer from pointAttack to the target raised by 0.3, both at z
            // -1, destroyed after 0.1 s.
            if (e.Data.name == "attack")
            {
                if (_target != null)
                {
                    AudioController.Instance.SoundLazePet();
                    laze = Instantiate(bullet, transform.position, Quaternion.identity);
                    laze.GetComponent<LineRenderer>().SetPosition(0, new Vector3(pointAttack.position.x, pointAttack.position.y, -1));
                    laze.GetComponent<LineRenderer>().SetPosition(1, new Vector3(_target.transform.position.x, _target.transform.position.y + 0.3f, -1));
                    Destroy(laze, 0.1f);
                    _target.GetComponent<EnemyController>().Hit_Player(damage, 20, false, false, false);
                }

            }
        }

        void AnimationComplete(TrackEntry entry)
        {
            // When any non-run animation finishes, the attack cycle reopens. typeMove is set to 0
            // or 1 at random, because the int Random.Range excludes 2, and becomes the next
            // retreat direction.
            if (entry.animation.name != "run")
            {
                currentTime = 0;
                isAttacking = false;
                isattack = false;
                isComplete = true;
                typeMove = Random.Range(0, 2);
            }
        }
    }
}
