/*
 * Shows a popup that buys or upgrades one item, chosen by type (0 weapon, 1 gun, 2 skin) and idWp,
 * and charges the player from GameManager's shared gem and coin totals. Start tweens the board
 * open and fills it through SetUpgradeWeapon, SetUpgradeGun or SetUpgradeSkin. OnclickUpgrade
 * checks the price for the current level and deducts it. It then calls SetWeapon, SetGun or
 * SetSkin, which raise the level, ask the shop page on Upgrade to refresh, and either redraw the
 * popup or destroy it at the level cap. Closing tweens the board shut, and Delete then removes it,
 * handing the tutorial on where its step matches.
 */
using DG.Tweening;
using Spine;
using System;
using UnityEngine;

namespace Spine
{
	public class DialogUpgradeController : MonoBehaviour
	{
		public Transform board;
		public GameObject Next;
		/// <summary>
		/// Tutorial marker created by tutorial1. It is reparented to the close button after an
		/// upgrade click and destroyed on close. It stays null when no tutorial step is running.
		/// </summary>
		private GameObject tu;
		public tk2dSprite btnUpgrade;
		public tk2dSprite SpriteItemNow;
		public tk2dSprite SpriteItemAfter;
		public tk2dSprite FrameItemNow;
		public tk2dSprite FrameItemAfter;
		public tk2dSprite spriteCoinAndGem;
		public tk2dSprite[] spriteInfoNow;
		public tk2dSprite[] spriteInfoAfter;
		public tk2dTextMesh textMeshUpgrade;
		public tk2dTextMesh textMeshPrice;
		public tk2dTextMesh textMeshLevelNow;
		public tk2dTextMesh textMeshLevelAfter;
		public tk2dTextMesh[] textMeshInfoNow;
		public tk2dTextMesh[] textMeshInfoAfter;
		public BoxCollider btnclose;
		/// <summary>
		/// Row into the price and name tables for the current type. The same index reads the
		/// GameManager level arrays and the DataController stat tables.
		/// </summary>
		public int idWp;
		/// <summary>
		/// OnclickUpgrade treats 0 as weapon, 1 as gun and any other value as skin. Start fills the
		/// popup only for 0, 1 and 2.
		/// </summary>
		public int type;
		/// <summary>
		/// Shop page that owns this popup. Its ShopWeaponController, ShopGunController or
		/// ShopSkinController is fetched to match type.
		/// </summary>
		public GameObject Upgrade;
		/// <summary>
		/// Indexed [idWp][level], where level is the stored level before the step. Level 0 and
		/// every level where level + 1 is a multiple of 5 (indices 4, 9, 14, 19) are charged in
		/// gems; all others are charged in coins. For example, row 0 costs 25 gems at level 4 and
		/// 5700 coins at level 5.
		/// </summary>
		private int[][] priceWp = new int[][]
		{
			new int[]
			{
				0,
				1200,
				2000,
				3600,
				25,
				5700,
				7500,
				10000,
				13000,
				40,
				16500,
				20200,
				24400,
				28800,
				55,
				37200,
				48600,
				62300,
				80000,
				75
			},
			new int[]
			{
				140,
				2500,
				3700,
				4800,
				43,
				6000,
				8200,
				10500,
				13700,
				65,
				16500,
				23300,
				27800,
				31800,
				81,
				38700,
				51000,
				64800,
				75600,
				115
			},
			new int[]
			{
				350,
				3800,
				5700,
				8600,
				80,
				13000,
				15500,
				17000,
				21000,
				105,
				27500,
				35500,
				46400,
				52600,
				150,
				75000,
				98600,
				115500,
				135000,
				235
			},
			new int[]
			{
				750,
				5300,
				8200,
				12500,
				145,
				16500,
				19400,
				24800,
				32000,
				187,
				37800,
				45700,
				52900,
				58500,
				265,
				88700,
				120200,
				162100,
				185000,
				365
			},
			new int[]
			{
				1350,
				8400,
				13900,
				17500,
				215,
				22600,
				27400,
				35500,
				42400,
				295,
				60000,
				79800,
				85000,
				96200,
				376,
				126500,
				169300,
				190300,
				235000,
				530
			},
			new int[]
			{
				2000,
				12400,
				19800,
				27200,
				320,
				36400,
				48400,
				63500,
				74000,
				420,
				86600,
				109800,
				124400,
				150700,
				550,
				181600,
				218400,
				271600,
				375000,
				750
			}
		};
		/// <summary>
		/// Same layout and gem/coin split as priceWp, read with GameManager.levelGun. For example,
		/// row 1 costs 100 gems to buy at level 0.
		/// </summary>
		private int[][] priceGun = new int[][]
		{
			new int[]
			{
				0,
				1100,
				1300,
				2300,
				20,
				3200,
				5000,
				6500,
				8500,
				35,
				12000,
				13400,
				18500,
				20000,
				54,
				24300,
				28600,
				33900,
				41900,
				70
			},
			new int[]
			{
				100,
				1500,
				2800,
				4000,
				32,
				5800,
				7500,
				9600,
				13500,
				45,
				15500,
				18500,
				22800,
				28500,
				78,
				32700,
				43000,
				60800,
				74600,
				135
			},
			new int[]
			{
				250,
				2800,
				4700,
				6800,
				62,
				8400,
				11300,
				13500,
				18500,
				97,
				23500,
				30500,
				42400,
				56600,
				125,
				61000,
				83000,
				95500,
				116000,
				165
			},
			new int[]
			{
				520,
				5000,
				7400,
				10500,
				105,
				13500,
				15400,
				20900,
				28000,
				175,
				35800,
				43700,
				49900,
				53500,
				235,
				81700,
				100200,
				132100,
				165000,
				320
			},
			new int[]
			{
				1170,
				7500,
				11000,
				15500,
				145,
				19600,
				24400,
				32000,
				39400,
				190,
				48000,
				56800,
				68000,
				79200,
				285,
				98500,
				135300,
				170300,
				210000,
				480
			},
			new int[]
			{
				1600,
				10400,
				17000,
				24200,
				206,
				32500,
				41500,
				50400,
				61200,
				315,
				73900,
				87000,
				101900,
				118100,
				435,
				159200,
				204400,
				248600,
				320000,
				600
			}
		};
		/// <summary>
		/// Indexed [idWp][levelSkin], with ten levels per skin. Only index 0, the purchase, is paid
		/// in gems; every later step is paid in coins. Its eight rows match the eight entries of
		/// nameSpriteSkin.
		/// </summary>
		private int[][] priceSkin = new int[][]
		{
			new int[]
			{
				120,
				1500,
				3800,
				6400,
				9400,
				12800,
				18400,
				23800,
				29800,
				36000
			},
			new int[]
			{
				225,
				2500,
				4200,
				7000,
				10000,
				13800,
				19000,
				26900,
				36800,
				48000
			},
			new int[]
			{
				380,
				4000,
				6000,
				9000,
				12600,
				17500,
				24000,
				34800,
				45600,
				60000
			},
			new int[]
			{
				630,
				7000,
				9500,
				14000,
				19500,
				25800,
				34000,
				46500,
				62000,
				80000
			},
			new int[]
			{
				950,
				11500,
				15000,
				19500,
				27000,
				37600,
				49200,
				66600,
				84600,
				110000
			},
			new int[]
			{
				1380,
				16000,
				20000,
				25600,
				35200,
				48800,
				69400,
				92800,
				120700,
				160000
			},
			new int[]
			{
				1750,
				24000,
				30500,
				40400,
				58000,
				75500,
				95500,
				135800,
				182400,
				220000
			},
			new int[]
			{
				2100,
				36000,
				48000,
				62700,
				80900,
				116300,
				149200,
				200000,
				250000,
				320000
			}
		};
		/// <summary>
		/// Frame sprite per tier, where tier is level / 5. The weapon and gun paths read tiers 0 to
		/// 4; for example, level 19 shows tier 3 now and tier 4 after.
		/// </summary>
		private string[] nameFrame = new string[]
		{
			"khung-1",
			"khung-2",
			"khung-3",
			"khung-4",
			"khung-5",
			"khung-5"
		};
		/// <summary>
		/// Gun sprite by idWp. A gun keeps this one picture at every level; only its frame follows
		/// the tier.
		/// </summary>
		private string[] nameSpriteGun = new string[]
		{
			"pistol",
			"mp5",
			"shootgun",
			"sniper",
			"laze",
			"phao"
		};
		private string[] nameSpriteSkin = new string[]
		{
			"iron",
			"hittle",
			"uncle Ho",
			"daxua",
			"santa",
			"hentai",
			"songoku",
			"sparta"
		};
		/// <summary>
		/// Icons for the first three stat rows of a weapon. The fourth row is set separately from
		/// nameSpriteLastIconInfoWp.
		/// </summary>
		private string[] nameSprite3IconInfoWp = new string[]
		{
			"attack",
			"crit",
			"att speed"
		};
		private string[] nameSprite3IconInfoSkin = new string[]
		{
			"attack",
			"heath",
			"dodge"
		};
		/// <summary>
		/// Four stat icons for guns; the fourth sits beside the numberBulletGun row.
		/// </summary>
		private string[] nameSprite4IconInfoGun = new string[]
		{
			"attack",
			"crit",
			"att speed",
			"numberbullet"
		};
		/// <summary>
		/// Fourth-row icon for a weapon by idWp. No sprite is set from entry 0, because weapon 0's
		/// row reads None and its icon is made transparent.
		/// </summary>
		private string[] nameSpriteLastIconInfoWp = new string[]
		{
			"attack",
			"stun",
			"slow",
			"fire",
			"ice",
			"stun"
		};
		/// <summary>
		/// Fourth-row icon for a skin by idWp. It sits beside the specialSkin percentage, or, for
		/// skin 0, beside the showatkspeedShop value.
		/// </summary>
		private string[] nameSpriteLastIconInfoSkin = new string[]
		{
			"att speed",
			"crit",
			"heath",
			"heath",
			"crit",
			"attack",
			"attack",
			"heath"
		};
		/// <summary>
		/// Fourth-row value for skin 0 only. It is indexed like the stat tables: level - 1 for the
		/// now column and level for the after column. The level-0 preview reads index 0, and level
		/// 9 reads indices 8 and 9.
		/// </summary>
		private float[] showatkspeedShop = new float[]
		{
			0.1f,
			0.1f,
			0.1f,
			0.2f,
			0.2f,
			0.3f,
			0.3f,
			0.4f,
			0.4f,
			0.5f
		};
		private void Start()
		{
			// The board starts at a tenth of its size and eases out to full size over half a
			// second. OnclickClose plays the reverse.
			this.board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			this.board.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
			// type and idWp must be set before Start runs, because the popup content is drawn only
			// here and after each successful upgrade.
			if (this.type == 0)
			{
				this.SetUpgradeWeapon();
			}
			else if (this.type == 1)
			{
				this.SetUpgradeGun();
			}
			else if (this.type == 2)
			{
				this.SetUpgradeSkin();
			}
			// Tutorial steps below 3 put a tutorial marker on the upgrade button.
			if (GameManager.Tutorial < 3)
			{
				this.tutorial1();
			}
		}
		private void tutorial1()
		{
			// Spawns the Resources prefab Tutorial under the upgrade button, slightly in front at
			// z -2, and gives its TutorialController this popup as the target.
			this.tu = (UnityEngine.Object.Instantiate(Resources.Load("Tutorial")) as GameObject);
			this.tu.transform.parent = this.btnUpgrade.gameObject.transform;
			this.tu.transform.localPosition = new Vector3(0f, 0f, -2f);
			this.tu.transform.localScale = Vector3.one;
			this.tu.GetComponent<TutorialController>()._target = base.gameObject;
		}
		public void OnclickClose()
		{
			AudioController.Instance.SoundButtonAll();
			// The collider is turned off first, so a second click during the closing tween cannot
			// start another tween and a second Delete.
			this.btnclose.enabled = false;
			// Delete runs only once the shrink tween completes.
			this.board.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f).SetEase(Ease.InBack).OnComplete(new TweenCallback(this.Delete));
			if (this.tu != null)
			{
				UnityEngine.Object.Destroy(this.tu);
			}
		}
		/// <summary>
		/// Runs when the closing tween finishes. A weapon dialog at Tutorial 2 and a gun dialog at
		/// Tutorial 3 hand the tutorial on to the next shop step through their own page.
		/// </summary>
		private void Delete()
		{
			// Destroy runs after the hand-off in every case, so the shop page's tutorial call
			// happens while this popup still exists.
			if (GameManager.Tutorial == 2 && this.type == 0)
			{
				this.Upgrade.GetComponent<ShopWeaponController>().StartTutorialGun();
			}
			else if (GameManager.Tutorial == 3 && this.type == 1)
			{
				this.Upgrade.GetComponent<ShopGunController>().StartTutorialSkin();
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
		/// <summary>
		/// Charges for one step of the current item and applies it. Weapons and guns take gems at
		/// level 0 (buy) and where level + 1 is a multiple of 5 (evolve), and take coins otherwise.
		/// Skins take gems only at level 0. On a shortfall nothing is deducted: an error sound
		/// plays and the shop page's ChangeGem or ChangeCoin is called. Items already at the cap
		/// (20, or 10 for skins) do nothing.
		/// </summary>
		public void OnclickUpgrade()
		{
			AudioController.Instance.SoundButtonAll();
			if (this.type == 0)
			{
				if (GameManager.levelWeapon[this.idWp] < 20)
				{
					// Example: level 9 gives 10 % 5 == 0, an evolve paid in gems, while level 10
					// is paid in coins.
					if ((GameManager.levelWeapon[this.idWp] + 1) % 5 == 0 || GameManager.levelWeapon[this.idWp] == 0)
					{
						if (GameManager.totalGem >= this.priceWp[this.idWp][GameManager.levelWeapon[this.idWp]])
						{
							GameManager.totalGem -= this.priceWp[this.idWp][GameManager.levelWeapon[this.idWp]];
							// The button effect is skipped on the first purchase and plays only on
							// evolves.
							if (GameManager.levelWeapon[this.idWp] > 0)
							{
								this.InstanceEffBtn();
							}
							// The deduction must happen before SetWeapon, because SetWeapon raises
							// the level and the price index would then point at the next step.
							this.SetWeapon();
							// After SetWeapon, a level below 2 means the weapon was just bought,
							// so the shop page equips it.
							if (GameManager.levelWeapon[this.idWp] < 2)
							{
								this.Upgrade.GetComponent<ShopWeaponController>().SetEquipWeapon(this.idWp);
							}
							// progressMission slot 9 goes up once for each successful buy, upgrade
							// or evolve of any type. These lines still run after SetWeapon
							// destroyed the popup at level 20, because Unity's Destroy takes
							// effect only after the current frame's updates.
							GameManager.progressMission[9]++;
						}
						else
						{
							AudioController.Instance.SoundError();
							this.Upgrade.GetComponent<ShopWeaponController>().ChangeGem();
						}
					}
					else if (GameManager.totalCoin >= this.priceWp[this.idWp][GameManager.levelWeapon[this.idWp]])
					{
						// Coin steps always play the button effect, since a coin-priced step
						// happens only at level 1 or higher.
						GameManager.totalCoin -= this.priceWp[this.idWp][GameManager.levelWeapon[this.idWp]];
						this.InstanceEffBtn();
						this.SetWeapon();
						GameManager.progressMission[9]++;
					}
					else
					{
						AudioController.Instance.SoundError();
						this.Upgrade.GetComponent<ShopWeaponController>().ChangeCoin();
					}
				}
			}
			else if (this.type == 1)
			{
				// The gun path mirrors the weapon path, using levelGun, priceGun, SetGun and
				// ShopGunController.
				if (GameManager.levelGun[this.idWp] < 20)
				{
					if ((GameManager.levelGun[this.idWp] + 1) % 5 == 0 || GameManager.levelGun[this.idWp] == 0)
					{
						if (GameManager.totalGem >= this.priceGun[this.idWp][GameManager.levelGun[this.idWp]])
						{
							GameManager.totalGem -= this.priceGun[this.idWp][GameManager.levelGun[this.idWp]];
							if (GameManager.levelGun[this.idWp] > 0)
							{
								this.InstanceEffBtn();
							}
							this.SetGun();
							if (GameManager.levelGun[this.idWp] < 2)
							{
								this.Upgrade.GetComponent<ShopGunController>().SetEquipGun(this.idWp);
							}
							GameManager.progressMission[9]++;
						}
						else
						{
							AudioController.Instance.SoundError();
							this.Upgrade.GetComponent<ShopGunController>().ChangeGem();
						}
					}
					else if (GameManager.totalCoin >= this.priceGun[this.idWp][GameManager.levelGun[this.idWp]])
					{
						GameManager.totalCoin -= this.priceGun[this.idWp][GameManager.levelGun[this.idWp]];
						this.InstanceEffBtn();
						this.SetGun();
						GameManager.progressMission[9]++;
					}
					else
					{
						AudioController.Instance.SoundError();
						this.Upgrade.GetComponent<ShopGunController>().ChangeCoin();
					}
				}
			}
			else if (GameManager.levelSkin[this.idWp] < 10)
			{
				// Any type other than 0 or 1 arrives here as a skin. At level 0 the skin is bought
				// for gems and passed to ShopSkinController.SetSkin; higher levels cost coins.
				if (GameManager.levelSkin[this.idWp] == 0)
				{
					if (GameManager.totalGem >= this.priceSkin[this.idWp][GameManager.levelSkin[this.idWp]])
					{
						GameManager.totalGem -= this.priceSkin[this.idWp][GameManager.levelSkin[this.idWp]];
						this.SetSkin();
						this.Upgrade.GetComponent<ShopSkinController>().SetSkin(this.idWp);
						GameManager.progressMission[9]++;
					}
					else
					{
						AudioController.Instance.SoundError();
						this.Upgrade.GetComponent<ShopSkinController>().ChangeGem();
					}
				}
				else if (GameManager.totalCoin >= this.priceSkin[this.idWp][GameManager.levelSkin[this.idWp]])
				{
					GameManager.totalCoin -= this.priceSkin[this.idWp][GameManager.levelSkin[this.idWp]];
					this.InstanceEffBtn();
					this.SetSkin();
					GameManager.progressMission[9]++;
				}
				else
				{
					AudioController.Instance.SoundError();
					this.Upgrade.GetComponent<ShopSkinController>().ChangeCoin();
				}
			}
			// Runs after every click, whether or not anything was bought: while Tutorial is below
			// 4, the marker moves onto the close button.
			if (GameManager.Tutorial < 4 && this.tu != null)
			{
				this.tu.transform.parent = this.btnclose.gameObject.transform;
				this.tu.transform.localPosition = new Vector3(0f, 0f, -2f);
			}
		}
		/// <summary>
		/// Raises the skin level by one and refreshes the shop page's info. It then either destroys
		/// the popup at the cap of 10 or redraws it for the new level. SetWeapon and SetGun follow
		/// the same steps with a cap of 20.
		/// </summary>
		private void SetSkin()
		{
			GameManager.levelSkin[this.idWp]++;
			this.Upgrade.GetComponent<ShopSkinController>().SetAgainInfo(this.idWp);
			if (GameManager.levelSkin[this.idWp] == 10)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
			else
			{
				this.SetUpgradeSkin();
			}
		}
		private void SetWeapon()
		{
			GameManager.levelWeapon[this.idWp]++;
			this.Upgrade.GetComponent<ShopWeaponController>().SetAgainInfo(this.idWp);
			// Price rows hold 20 entries (indices 0 to 19), so at level 20 there is no next price
			// and the popup is removed instead of redrawn.
			if (GameManager.levelWeapon[this.idWp] == 20)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
			else
			{
				this.SetUpgradeWeapon();
			}
		}
		private void SetGun()
		{
			GameManager.levelGun[this.idWp]++;
			this.Upgrade.GetComponent<ShopGunController>().SetAgainInfo(this.idWp);
			if (GameManager.levelGun[this.idWp] == 20)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
			else
			{
				this.SetUpgradeGun();
			}
		}
		/// <summary>
		/// Draws the popup for the weapon's stored level. Level 0 shows one centred card with
		/// level-1 stats and a green Buy button priced in gems. Higher levels show now and after
		/// cards side by side with a blue Upgrade button, which reads Evolve for gems when level +
		/// 1 is a multiple of 5.
		/// </summary>
		private void SetUpgradeWeapon()
		{
			// The price is read at the stored level, the same index OnclickUpgrade charges.
			this.textMeshPrice.text = this.priceWp[this.idWp][GameManager.levelWeapon[this.idWp]].ToString();
			this.textMeshPrice.Commit();
			if (GameManager.levelWeapon[this.idWp] == 0)
			{
				this.Next.SetActive(false);
				// The single card is centred at x 0; the two-card layout below moves it to x -1.5
				// and shows Next.
				this.FrameItemNow.gameObject.transform.localPosition = new Vector3(0f, 1.4f, 0f);
				this.FrameItemNow.SetSprite(this.nameFrame[0]);
				this.SpriteItemNow.SetSprite(GameManager.nameSpriteWeapon[this.idWp][0]);
				this.textMeshLevelNow.text = "Lv.1";
				this.textMeshLevelNow.Commit();
				// Stat tables are indexed by displayed level - 1, so the level-1 preview reads
				// index 0.
				this.textMeshInfoNow[0].text = DataController.damageWp[this.idWp][0].ToString();
				this.textMeshInfoNow[1].text = DataController.critchanceWp[this.idWp][0].ToString() + "%";
				this.textMeshInfoNow[2].text = DataController.atkSpeedWpShop[this.idWp][0].ToString();
				// Weapon 0 has no fourth stat: the row reads None and its icon becomes fully
				// transparent.
				if (this.idWp == 0)
				{
					this.textMeshInfoNow[3].text = "None";
					this.spriteInfoNow[3].color = new Color(1f, 1f, 1f, 0f);
				}
				else
				{
					this.textMeshInfoNow[3].text = DataController.EffChanceWp[this.idWp][0].ToString() + "%";
					this.spriteInfoNow[3].color = new Color(1f, 1f, 1f, 1f);
					this.spriteInfoNow[3].SetSprite(this.nameSpriteLastIconInfoWp[this.idWp]);
				}
				for (int i = 0; i < this.nameSprite3IconInfoWp.Length; i++)
				{
					this.spriteInfoNow[i].SetSprite(this.nameSprite3IconInfoWp[i]);
				}
				this.btnUpgrade.SetSprite("Btn_green");
				this.textMeshUpgrade.text = "Buy";
				this.textMeshUpgrade.Commit();
				this.spriteCoinAndGem.SetSprite("gem");
			}
			else
			{
				this.Next.SetActive(true);
				this.FrameItemNow.gameObject.transform.localPosition = new Vector3(-1.5f, 1.4f, 0f);
				this.SetTextInfoWeapon();
				// Integer division gives the tier. For example, level 4 gives tierNow 0 and
				// tierAfter 1, so the evolve preview already shows the next sprite and frame.
				int tierNow = GameManager.levelWeapon[this.idWp] / 5;
				int tierAfter = (GameManager.levelWeapon[this.idWp] + 1) / 5;
				this.SpriteItemNow.SetSprite(GameManager.nameSpriteWeapon[this.idWp][tierNow]);
				this.FrameItemNow.SetSprite(this.nameFrame[tierNow]);
				this.SpriteItemAfter.SetSprite(GameManager.nameSpriteWeapon[this.idWp][tierAfter]);
				this.FrameItemAfter.SetSprite(this.nameFrame[tierAfter]);
				this.btnUpgrade.SetSprite("Btn_blue");
				// Evolve levels 4, 9, 14 and 19 show the gem icon, matching the gem branch in
				// OnclickUpgrade.
				if ((GameManager.levelWeapon[this.idWp] + 1) % 5 == 0)
				{
					this.textMeshUpgrade.text = "Evolve";
					this.spriteCoinAndGem.SetSprite("gem");
				}
				else
				{
					this.textMeshUpgrade.text = "Upgrade";
					this.spriteCoinAndGem.SetSprite("coin copy");
				}
				this.textMeshUpgrade.Commit();
			}
		}
		/// <summary>
		/// For a stored level L of at least 1, fills the now column from index L - 1 labelled Lv.L,
		/// and the after column from index L labelled Lv.(L+1). For example, L = 3 shows Lv.3 from
		/// index 2 and Lv.4 from index 3. Level 0 is drawn by SetUpgradeWeapon itself and never
		/// reaches here.
		/// </summary>
		private void SetTextInfoWeapon()
		{
			this.textMeshLevelNow.text = "Lv." + GameManager.levelWeapon[this.idWp].ToString();
			this.textMeshLevelNow.Commit();
			this.textMeshLevelAfter.text = "Lv." + (GameManager.levelWeapon[this.idWp] + 1).ToString();
			this.textMeshLevelAfter.Commit();
			this.textMeshInfoNow[0].text = DataController.damageWp[this.idWp][GameManager.levelWeapon[this.idWp] - 1].ToString();
			this.textMeshInfoNow[1].text = DataController.critchanceWp[this.idWp][GameManager.levelWeapon[this.idWp] - 1].ToString() + "%";
			this.textMeshInfoNow[2].text = DataController.atkSpeedWpShop[this.idWp][GameManager.levelWeapon[this.idWp] - 1].ToString();
			this.textMeshInfoAfter[0].text = DataController.damageWp[this.idWp][GameManager.levelWeapon[this.idWp]].ToString();
			this.textMeshInfoAfter[1].text = DataController.critchanceWp[this.idWp][GameManager.levelWeapon[this.idWp]].ToString() + "%";
			this.textMeshInfoAfter[2].text = DataController.atkSpeedWpShop[this.idWp][GameManager.levelWeapon[this.idWp]].ToString();
			if (this.idWp == 0)
			{
				this.textMeshInfoNow[3].text = "None";
				this.textMeshInfoAfter[3].text = "None";
				this.spriteInfoNow[3].color = new Color(1f, 1f, 1f, 0f);
				this.spriteInfoAfter[3].color = new Color(1f, 1f, 1f, 0f);
			}
			else
			{
				this.textMeshInfoNow[3].text = DataController.EffChanceWp[this.idWp][GameManager.levelWeapon[this.idWp] - 1].ToString() + "%";
				this.textMeshInfoAfter[3].text = DataController.EffChanceWp[this.idWp][GameManager.levelWeapon[this.idWp]].ToString() + "%";
				this.spriteInfoNow[3].color = new Color(1f, 1f, 1f, 1f);
				this.spriteInfoAfter[3].color = new Color(1f, 1f, 1f, 1f);
				this.spriteInfoNow[3].SetSprite(this.nameSpriteLastIconInfoWp[this.idWp]);
				this.spriteInfoAfter[3].SetSprite(this.nameSpriteLastIconInfoWp[this.idWp]);
			}
			for (int i = 0; i < this.nameSprite3IconInfoWp.Length; i++)
			{
				this.spriteInfoNow[i].SetSprite(this.nameSprite3IconInfoWp[i]);
				this.spriteInfoAfter[i].SetSprite(this.nameSprite3IconInfoWp[i]);
			}
		}
		/// <summary>
		/// Follows the same layout rules as SetUpgradeWeapon, with a four-row stat list that
		/// includes the bullet count for every gun. The gun picture stays fixed while the frames
		/// follow level / 5.
		/// </summary>
		private void SetUpgradeGun()
		{
			this.textMeshPrice.text = this.priceGun[this.idWp][GameManager.levelGun[this.idWp]].ToString();
			this.textMeshPrice.Commit();
			if (GameManager.levelGun[this.idWp] == 0)
			{
				this.Next.SetActive(false);
				this.FrameItemNow.gameObject.transform.localPosition = new Vector3(0f, 1.4f, 0f);
				this.FrameItemNow.SetSprite(this.nameFrame[0]);
				this.SpriteItemNow.SetSprite(this.nameSpriteGun[this.idWp]);
				this.textMeshLevelNow.text = "Lv.1";
				this.textMeshLevelNow.Commit();
				this.textMeshInfoNow[0].text = DataController.damageGun[this.idWp][0].ToString();
				this.textMeshInfoNow[1].text = DataController.critchanceGun[this.idWp][0].ToString() + "%";
				this.textMeshInfoNow[2].text = DataController.atkSpeedGunShop[this.idWp][0].ToString();
				this.textMeshInfoNow[3].text = DataController.numberBulletGun[this.idWp][0].ToString();
				for (int i = 0; i < this.nameSprite4IconInfoGun.Length; i++)
				{
					this.spriteInfoNow[i].SetSprite(this.nameSprite4IconInfoGun[i]);
				}
				this.btnUpgrade.SetSprite("Btn_green");
				this.textMeshUpgrade.text = "Buy";
				this.textMeshUpgrade.Commit();
				this.spriteCoinAndGem.SetSprite("gem");
			}
			else
			{
				this.Next.SetActive(true);
				this.FrameItemNow.gameObject.transform.localPosition = new Vector3(-1.5f, 1.4f, 0f);
				this.SetTextInfoGun();
				this.SpriteItemNow.SetSprite(this.nameSpriteGun[this.idWp]);
				this.SpriteItemAfter.SetSprite(this.nameSpriteGun[this.idWp]);
				int tierNow = GameManager.levelGun[this.idWp] / 5;
				int tierAfter = (GameManager.levelGun[this.idWp] + 1) / 5;
				this.FrameItemNow.SetSprite(this.nameFrame[tierNow]);
				this.FrameItemAfter.SetSprite(this.nameFrame[tierAfter]);
				this.btnUpgrade.SetSprite("Btn_blue");
				if ((GameManager.levelGun[this.idWp] + 1) % 5 == 0)
				{
					this.textMeshUpgrade.text = "Evolve";
					this.spriteCoinAndGem.SetSprite("gem");
				}
				else
				{
					this.textMeshUpgrade.text = "Upgrade";
					this.spriteCoinAndGem.SetSprite("coin copy");
				}
				this.textMeshUpgrade.Commit();
			}
		}
		/// <summary>
		/// Uses the same now/after indexing as SetTextInfoWeapon (L - 1 and L), with the bullet
		/// count as the fourth row. It needs levelGun to be at least 1.
		/// </summary>
		private void SetTextInfoGun()
		{
			this.textMeshLevelNow.text = "Lv." + GameManager.levelGun[this.idWp].ToString();
			this.textMeshLevelNow.Commit();
			this.textMeshLevelAfter.text = "Lv." + (GameManager.levelGun[this.idWp] + 1).ToString();
			this.textMeshLevelAfter.Commit();
			this.textMeshInfoNow[0].text = DataController.damageGun[this.idWp][GameManager.levelGun[this.idWp] - 1].ToString();
			this.textMeshInfoNow[1].text = DataController.critchanceGun[this.idWp][GameManager.levelGun[this.idWp] - 1].ToString() + "%";
			this.textMeshInfoNow[2].text = DataController.atkSpeedGunShop[this.idWp][GameManager.levelGun[this.idWp] - 1].ToString();
			this.textMeshInfoNow[3].text = DataController.numberBulletGun[this.idWp][GameManager.levelGun[this.idWp] - 1].ToString();
			this.textMeshInfoAfter[0].text = DataController.damageGun[this.idWp][GameManager.levelGun[this.idWp]].ToString();
			this.textMeshInfoAfter[1].text = DataController.critchanceGun[this.idWp][GameManager.levelGun[this.idWp]].ToString() + "%";
			this.textMeshInfoAfter[2].text = DataController.atkSpeedGunShop[this.idWp][GameManager.levelGun[this.idWp]].ToString();
			this.textMeshInfoAfter[3].text = DataController.numberBulletGun[this.idWp][GameManager.levelGun[this.idWp]].ToString();
			for (int i = 0; i < this.nameSprite4IconInfoGun.Length; i++)
			{
				this.spriteInfoNow[i].SetSprite(this.nameSprite4IconInfoGun[i]);
				this.spriteInfoAfter[i].SetSprite(this.nameSprite4IconInfoGun[i]);
			}
		}
		/// <summary>
		/// Skins have no tiers. The now frame is always the first frame, and after level 0 the
		/// button always reads Upgrade with the coin icon.
		/// </summary>
		private void SetUpgradeSkin()
		{
			this.textMeshPrice.text = this.priceSkin[this.idWp][GameManager.levelSkin[this.idWp]].ToString();
			this.textMeshPrice.Commit();
			this.FrameItemNow.SetSprite(this.nameFrame[0]);
			if (GameManager.levelSkin[this.idWp] == 0)
			{
				this.Next.SetActive(false);
				this.FrameItemNow.gameObject.transform.localPosition = new Vector3(0f, 1.4f, 0f);
				this.SpriteItemNow.SetSprite(this.nameSpriteSkin[this.idWp]);
				this.textMeshLevelNow.text = "Lv.1";
				this.textMeshLevelNow.Commit();
				this.textMeshInfoNow[0].text = DataController.damageSkin[this.idWp][0].ToString();
				this.textMeshInfoNow[1].text = DataController.hpSkin[this.idWp][0].ToString();
				this.textMeshInfoNow[2].text = DataController.dodgeSkin[this.idWp][0].ToString() + "%";
				// Skin 0 shows a value from showatkspeedShop in the fourth row, without a percent
				// sign; other skins show a specialSkin percentage.
				if (this.idWp != 0)
				{
					this.textMeshInfoNow[3].text = DataController.specialSkin[this.idWp][0].ToString() + "%";
				}
				else
				{
					this.textMeshInfoNow[3].text = this.showatkspeedShop[0].ToString();
				}
				for (int i = 0; i < this.nameSprite3IconInfoSkin.Length; i++)
				{
					this.spriteInfoNow[i].SetSprite(this.nameSprite3IconInfoSkin[i]);
				}
				this.spriteInfoNow[3].SetSprite(this.nameSpriteLastIconInfoSkin[this.idWp]);
				this.btnUpgrade.SetSprite("Btn_green");
				this.textMeshUpgrade.text = "Buy";
				this.textMeshUpgrade.Commit();
				this.spriteCoinAndGem.SetSprite("gem");
			}
			else
			{
				this.Next.SetActive(true);
				this.FrameItemNow.gameObject.transform.localPosition = new Vector3(-1.5f, 1.4f, 0f);
				this.SpriteItemNow.SetSprite(this.nameSpriteSkin[this.idWp]);
				this.SpriteItemAfter.SetSprite(this.nameSpriteSkin[this.idWp]);
				this.SetTextInfoSkin();
				this.btnUpgrade.SetSprite("Btn_blue");
				this.textMeshUpgrade.text = "Upgrade";
				this.spriteCoinAndGem.SetSprite("coin copy");
				this.textMeshUpgrade.Commit();
			}
		}
		/// <summary>
		/// Fills the now and after columns from indices L - 1 and L of the skin tables, for a
		/// stored level L from 1 to 9. For example, L = 9 reads indices 8 and 9, the last two
		/// entries of showatkspeedShop.
		/// </summary>
		private void SetTextInfoSkin()
		{
			this.textMeshLevelNow.text = "Lv." + GameManager.levelSkin[this.idWp].ToString();
			this.textMeshLevelNow.Commit();
			this.textMeshLevelAfter.text = "Lv." + (GameManager.levelSkin[this.idWp] + 1).ToString();
			this.textMeshLevelAfter.Commit();
			this.textMeshInfoNow[0].text = DataController.damageSkin[this.idWp][GameManager.levelSkin[this.idWp] - 1].ToString();
			this.textMeshInfoNow[1].text = DataController.hpSkin[this.idWp][GameManager.levelSkin[this.idWp] - 1].ToString();
			this.textMeshInfoNow[2].text = DataController.dodgeSkin[this.idWp][GameManager.levelSkin[this.idWp] - 1].ToString() + "%";
			if (this.idWp != 0)
			{
				this.textMeshInfoNow[3].text = DataController.specialSkin[this.idWp][GameManager.levelSkin[this.idWp] - 1].ToString() + "%";
			}
			else
			{
				this.textMeshInfoNow[3].text = this.showatkspeedShop[GameManager.levelSkin[this.idWp] - 1].ToString();
			}
			this.textMeshInfoAfter[0].text = DataController.damageSkin[this.idWp][GameManager.levelSkin[this.idWp]].ToString();
			this.textMeshInfoAfter[1].text = DataController.hpSkin[this.idWp][GameManager.levelSkin[this.idWp]].ToString();
			this.textMeshInfoAfter[2].text = DataController.dodgeSkin[this.idWp][GameManager.levelSkin[this.idWp]].ToString() + "%";
			if (this.idWp != 0)
			{
				this.textMeshInfoAfter[3].text = DataController.specialSkin[this.idWp][GameManager.levelSkin[this.idWp]].ToString() + "%";
			}
			else
			{
				this.textMeshInfoAfter[3].text = this.showatkspeedShop[GameManager.levelSkin[this.idWp]].ToString();
			}
			for (int i = 0; i < this.nameSprite3IconInfoSkin.Length; i++)
			{
				this.spriteInfoNow[i].SetSprite(this.nameSprite3IconInfoSkin[i]);
				this.spriteInfoAfter[i].SetSprite(this.nameSprite3IconInfoSkin[i]);
			}
			// The fourth icon is set after the loop, because nameSprite3IconInfoSkin covers only
			// the first three rows.
			this.spriteInfoNow[3].SetSprite(this.nameSpriteLastIconInfoSkin[this.idWp]);
			this.spriteInfoAfter[3].SetSprite(this.nameSpriteLastIconInfoSkin[this.idWp]);
		}
		/// <summary>
		/// Spawns one Eff/EffBtn effect centred on each of the two item frames. This method keeps
		/// no reference to the effects and does not remove them.
		/// </summary>
		private void InstanceEffBtn()
		{
			GameObject effNow = UnityEngine.Object.Instantiate(Resources.Load("Eff/EffBtn")) as GameObject;
			effNow.transform.parent = this.FrameItemNow.transform;
			effNow.transform.localPosition = Vector3.zero;
			GameObject effAfter = UnityEngine.Object.Instantiate(Resources.Load("Eff/EffBtn")) as GameObject;
			effAfter.transform.parent = this.FrameItemAfter.transform;
			effAfter.transform.localPosition = Vector3.zero;
		}
	}
}
