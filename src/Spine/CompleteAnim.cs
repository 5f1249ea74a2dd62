/*
 * Ties the damage and lifetime of a Spine skill effect to its animation. Start subscribes to the
 * skeleton's Complete and Event callbacks. An "attack" event hits enemies within 6 units
 * horizontally on the facing side, and a completion destroys the object. Type 5 also damages each
 * Enemy-tagged collider it touches as a trigger.
 */
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;


namespace Spine
{
    public class CompleteAnim : MonoBehaviour
    {
        public int type;
        public SkeletonAnimation skeleton;
        private bool isCrit;
        public bool isR;
        public int damage;
        public float chanceCrit;
        private float distance;

        // Use this for initialization
        private void Start()
        {
            skeleton.state.Complete += CompleteAnimation;
            skeleton.state.Event += ActiveSkill;
        }

        void CompleteAnimation(Spine.TrackEntry entry)
        {
            // Runs on the first completion of any track entry, so a looping animation ends after
            // one loop.
            Destroy(gameObject);
        }

        void ActiveSkill(TrackEntry entry, Spine.Event e)
        {
            if (e.data.name == "attack")
            {
                HitEnemy(6f);
            }
        }

        void HitEnemy(float distanceCanAttack)
        {
            // One crit roll is shared by every enemy this attack hits.
            randomCrit();
            for (int i = 0; i < GameManager.AllEnemy.Count; i++)
            {
                // Unity's bool check skips destroyed enemies that are still in the list.
                if (GameManager.AllEnemy[i])
                {
                    distance = Mathf.Abs(transform.position.x - GameManager.AllEnemy[i].transform.position.x);
                    if (distance < distanceCanAttack)
                    {
                        // With isR false, only enemies strictly to the left are hit; with isR
                        // true, only those at or to the right of this x, so facing decides the
                        // side.
                        if (GameManager.AllEnemy[i].transform.position.x < transform.position.x && !isR)
                        {
                            GameManager.AllEnemy[i].GetComponent<EnemyController>()
                                .Hit_Player(damage, 0, isCrit, true, false);
                            continue;
                        }
                    }

                    if (distance < distanceCanAttack)
                    {
                        if (GameManager.AllEnemy[i].transform.position.x >= transform.position.x && isR)
                        {
                            GameManager.AllEnemy[i].GetComponent<EnemyController>()
                                .Hit_Player(damage, 0, isCrit, true, false);
                        }
                    }
                }
            }
        }

        void randomCrit()
        {
            // The int Range yields 0–99, so a chanceCrit of 25 covers 25 of 100 values, a 25%
            // chance. 0 never crits, and 100 or more always crits.
            if (Random.Range(0, 100) < chanceCrit)
            {
                isCrit = true;
            }
            else
            {
                isCrit = false;
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (type == 5)
            {
                if (other.gameObject.CompareTag("Enemy"))
                {
                    randomCrit();
                    other.gameObject.GetComponentInParent<EnemyController>()
                        .Hit_Player(damage, 2, isCrit, false, true);
                }
            }
        }
    }
}
