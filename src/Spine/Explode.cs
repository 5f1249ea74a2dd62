/*
 * Deals dmg to the player once, at spawn, if the player's horizontal distance is strictly below a
 * radius set by type. The radius is 0.9 for types 0 and 2, 1.3 for type 1, and 1.6 for any other
 * type.
 */
using UnityEngine;

namespace Spine
{
    public class Explode : MonoBehaviour
    {
        private GameObject Player;
        private float distance;
        public int dmg;

        public int type;

        private void Start()
        {
            Player = GameObject.FindGameObjectWithTag("Player");
            if (type == 0)
            {
                KillPlayer(0.9f);
            }
            else if (type == 1)
            {
                KillPlayer(1.3f);
            }
            else if (type == 2)
            {
                KillPlayer(0.9f);
            }
            else
            {
                KillPlayer(1.6f);
            }
        }

        void KillPlayer(float distan)
        {
            // Height is ignored. At an x gap of 1.0, type 1 hits but type 0 does not.
            distance = Mathf.Abs(transform.position.x - Player.transform.position.x);
            if (distance < distan)
            {
                Player.GetComponent<PlayerController>().getHit_Enemy(dmg);
            }
        }
    }
}
