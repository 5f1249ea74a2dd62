/*
 * Drives a Spine character preview in the shop. Enabling it plays attack1, and the completion
 * callback registered in Start returns it to idle. An attack event spawns copies of bullet1 in a
 * pattern chosen by type, and most copies are pushed right with Rigidbody2D forces.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

namespace Spine
{
	public class PlayerShopController : MonoBehaviour
	{
		SkeletonAnimation skeleton1;

		public int type;

		/// <summary>
		/// Counts completions for type 7 only; OnEnable resets it each time the object is enabled.
		/// </summary>
		int count;

		public GameObject bullet1;

		void Awake()
		{
			skeleton1 = GetComponent<SkeletonAnimation>();
		}

		void Start()
		{
			skeleton1.state.Complete += AnimationComplete;
			skeleton1.state.Event += ActiveSkill;
		}

		void OnEnable()
		{
			count = 0;
			Attack();
		}

		private void AnimationComplete(Spine.TrackEntry entry)
		{
			if (type != 7)
				skeleton1.AnimationName = "idle";
			else
			{
				// Type 7 sets attack1 again on its first three completions and switches to idle
				// from the fourth on. count keeps growing after that, which does no harm.
				if (count < 3)
				{
					skeleton1.AnimationName = "attack1";
				}
				else
					skeleton1.AnimationName = "idle";
				count++;
			}


		}

		void ActiveSkill(Spine.TrackEntry entry, Spine.Event e)
		{
			// Only the event whose string form is attack spawns bullets. Each type uses its own
			// spawn offset from the character position, and types outside 6 to 11 spawn nothing.
			if (e.ToString() == "attack")
			{
				if (type == 6)
				{
					ShowBulletPistol(new Vector3(1, 1.4f, 0));
				}
				else if (type == 7)
				{
					ShowBulletPistol(new Vector3(1.2f, 1.2f, 0));
				}
				else if (type == 8)
				{
					ShowBulletShotGun();
				}
				else if (type == 9)
				{
					ShowBulletPistol(new Vector3(1.5f, 1.05f, 0));
				}
				else if (type == 10)
				{
					ShowbulletLaze();
				}
				else if (type == 11)
				{
					ShowBulletRM(new Vector3(1.4f, 1.18f, 0));
				}
			}
		}

		public void Attack()
		{
			// Fetching the component here lets outside callers use Attack without relying on Awake
			// having set skeleton1.
			skeleton1 = GetComponent<SkeletonAnimation>();
			skeleton1.AnimationName = "attack1";
		}

		void SetAnim(string nameAnim, bool loop)
		{
			if (skeleton1.AnimationName != nameAnim)
			{
				skeleton1.state.SetAnimation(0, nameAnim, loop);
			}
		}

		void ShowBulletPistol(Vector3 pos)
		{
			GameObject bl = Instantiate(bullet1, transform.position + new Vector3(pos.x, pos.y, pos.z), Quaternion.identity);

			bl.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 550f);

	        bl.transform.localScale = new Vector3(-1, 1, 1);
		}

		void ShowBulletRM(Vector3 pos)
		{
			GameObject bl = Instantiate(bullet1, transform.position + new Vector3(pos.x, pos.y, pos.z), Quaternion.identity);

			bl.GetComponent<Rigidbody2D>().AddForce(Vector2.right * 550f);

		}

		void ShowbulletLaze()
		{
			Instantiate(bullet1, transform.position + new Vector3(1f, 0.95f, 0), Quaternion.identity);
		}

		void ShowBulletShotGun()
		{
			// Five shots fan out symmetrically: the straight one gets force 600, the pair at plus
			// or minus 0.05 get 550, and the outer pair get 500.
			LoadBullet(new Vector2(1, 0), 600f);
			LoadBullet(new Vector2(1, 0.05f), 550f);
			LoadBullet(new Vector2(1, -0.05f), 550f);
			LoadBullet(new Vector2(1, 0.1f), 500f);
			LoadBullet(new Vector2(1, -0.1f), 500f);
		}

		void LoadBullet(Vector2 dir, float force)
		{
			// The sprite is rotated to match the flight direction. For example, dir (1, 0.1) gives
			// about 5.7 degrees.
			float rot_z = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			GameObject bl = Instantiate(bullet1, transform.position + new Vector3(1.4f, 1.4f, 0), Quaternion.Euler(new Vector3(0f, 0f, rot_z)));
			bl.GetComponent<Rigidbody2D>().AddForce(dir * force);
			bl.transform.localScale = new Vector3(-1, 1, 1);
		}

	}
}
