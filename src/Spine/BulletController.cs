/*
 * Drives a projectile whose integer type sets its lifetime, its spin and what it does on
 * collision. Start schedules destruction after a delay for that type and starts an endless spin
 * for type 11. Types below 10 damage objects tagged Enemy or EnemyShield through
 * EnemyController.Hit_Player. Types 10 and above hurt, slow or burn a Player-tagged object and may
 * spawn explosion prefabs from Resources, some of them also on hitting a Platform.
 */
using UnityEngine;
using DG.Tweening;
using HedgehogTeam.EasyTouch;

namespace Spine
{
	public class BulletController : MonoBehaviour {
		public int type ;
		public int damageBullet;
		public bool isCrit;
		public bool isSkill;
		/// <summary>
		/// Stops single-hit bullets from dealing damage twice when they overlap two colliders
		/// before their Destroy takes effect.
		/// </summary>
		bool isTrigger;
		void Start () 
		{
			if(type == 15)
			{
				Destroy(this.gameObject,2f);
			}
			else
			{
				if(type == 5)
				{
					Destroy(this.gameObject,0.3f);
				}
				else
				{
					if(type ==1)
					{
						Destroy(this.gameObject,0.45f);
					}
					else
					{
						if(type ==16)
						{
							Destroy(this.gameObject,2.5f);
						}
						else
						{
							if(type ==18)
							{
								Destroy(this.gameObject,1.5f);
							}
							else
							{
								// This is the default lifetime, so types 11, 12 and 13 all expire
								// after 0.7 seconds.
								Destroy(this.gameObject,0.7f);
							}
							
						}
						
					}
				}
			}
			
			if(type == 11)
			{
				Xoay();
			}


		}
		void OnTriggerEnter2D(Collider2D target)
		{
			if(type <10)
			{
				if(target.gameObject.CompareTag("Enemy"))
				{
					// Types 0 to 2 hit once and are removed. Types 3 to 9 pass through and damage
					// each enemy they touch, with the fourth argument true for 3 to 6 and false
					// for 7 to 9.
					if(type < 3)
					{
						if(!isTrigger)
						{
							isTrigger = true;
							target.gameObject.GetComponentInParent<EnemyController>().Hit_Player(damageBullet, 0,isCrit,true,isSkill);
							Destroy(this.gameObject);

						}
						
					}
					else
					{
						if(type < 7)
						{
							target.gameObject.GetComponentInParent<EnemyController>().Hit_Player(damageBullet, 0,isCrit,true,isSkill);
						}
						else
						{
							target.gameObject.GetComponentInParent<EnemyController>().Hit_Player(damageBullet, 0,isCrit,false,isSkill);
						}
						
					}
					
				}
				else
				{
					if(target.gameObject.CompareTag("EnemyShield"))
					{
						// This check uses <= 3, so a type 3 bullet stops at shields even though it
						// passes through plain enemies. Destroy sits outside the isTrigger guard
						// here.
						if(type <= 3)
						{
							if(!isTrigger)
							{
								isTrigger = true;
								target.gameObject.GetComponentInParent<EnemyController>().Hit_Player(damageBullet, 0,isCrit,true,isSkill);
							}
							Destroy(this.gameObject);
						}
						else
						{
							if(type < 7)
							{
								target.gameObject.GetComponentInParent<EnemyController>().Hit_Player(damageBullet, 0,isCrit,true,isSkill);
							}
							else
							{
								target.gameObject.GetComponentInParent<EnemyController>().Hit_Player(damageBullet, 0,isCrit,false,isSkill);
							}
							
						}
					}
				}
				
			}
			else
			{
				
				// Types 13, 16 and 17 explode, and 18 spawns a slow effect and slows the player.
				// All other types deal direct damage, and type 12 also burns. Every enemy bullet
				// that touches the player is destroyed.
				if(target.gameObject.CompareTag("Player"))
				{
					if(type ==13)
					{
						ExplodeBoom();
						
					}
					else
					{
						if(type == 16)
						{
							ExplodeBoom2();
						}
						else if(type == 17)
						{
							ExplodeBoom3();
						}
						else if(type ==18)
						{
							ExplodeSlow();
							target.gameObject.GetComponent<PlayerController>().Slow();
						}
						else
						{
							
							target.gameObject.GetComponent<PlayerController>().getHit_Enemy(damageBullet);
							if(type ==12)
							{
								ExplodeFire();
								target.gameObject.GetComponent<PlayerController>().Fire();
							}
						}
						

					}
					

					Destroy(this.gameObject);
					

				}
				else
				{
					if(target.gameObject.CompareTag("Platform"))
					{
						if(type == 11)
						{
							// A type 11 bullet stops and snaps to ground height -2.15, then keeps
							// spinning until its 0.7-second timer ends. Types with no branch here,
							// such as 10, 14, 15 and 18, fly through platforms.
							GetComponent<Rigidbody2D>().velocity = Vector2.zero;
							transform.position = new Vector3(transform.position.x, -2.15f, 0);
						}
						else
						{
							if(type == 12)
							{
								ExplodeFire();
								Destroy(this.gameObject);
							}
							else
							{
								if(type ==13)
								{
									ExplodeBoom();
									Destroy(this.gameObject);
								}
								else
								{
									if(type == 16)
									{
										ExplodeBoom2();
										Destroy(this.gameObject);
									}
									else
									{
										if(type == 17)
										{
											ExplodeBoom3();
											Destroy(this.gameObject);
										}
									}
									
								}
							}
						}
						
						
					}
				}

			}
			

		}
		void Xoay()
		{
			// Turns -360 degrees on z every 0.25 seconds and loops forever, which gives four
			// clockwise turns per second.
			transform.DORotate(new Vector3(0,0,-360),0.25f,RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1,LoopType.Restart);
		}

		void ExplodeBoom()
		{
			// Boom explosions spawn on the ground line at y -2.15 whatever the bullet's height,
			// and they carry damageBullet into Explode.dmg.
			GameObject Boom = Instantiate(Resources.Load("ExplodeBoss1") ,new Vector3(transform.position.x, -2.15f, 0), Quaternion.identity) as GameObject;
			Boom.GetComponent<Explode>().dmg = damageBullet;
		}
		void ExplodeBoom2()
		{
			GameObject Boom = Instantiate(Resources.Load("ExplodeBoss5") ,new Vector3(transform.position.x, -2.15f, 0), Quaternion.identity) as GameObject;
		Boom.GetComponent<Explode>().dmg = damageBullet;
		}
		void ExplodeBoom3()
		{
			GameObject Boom = Instantiate(Resources.Load("ExplodeEnemy12") ,transform.position, Quaternion.identity) as GameObject;
		Boom.GetComponent<Explode>().dmg = damageBullet;
		}
		void ExplodeSlow()
		{
			Instantiate(Resources.Load("ExplodeEnemy15") ,transform.position, Quaternion.identity);
		}
		/// <summary>
		/// The slow and fire effects get no damage value. Type 12 damage comes from getHit_Enemy.
		/// </summary>
		void ExplodeFire()
		{
			Instantiate(Resources.Load("ExplodeEnemy10") ,transform.position, Quaternion.identity);
		}
	}
}
