/*
 * Builds the shop screen's tab bar and the player stat panel. A tab click runs SetWhenBtnShopAll,
 * which moves the Selected marker, shows the matching panel and title colour, and sets isWp for
 * the first two tabs. It then calls SettextInfoPlayer, which uses SetDataPlayer to compute the
 * stats of the equipped skin, pet, weapon or gun from the GameManager and DataController tables.
 * The gun and pet shop controllers call back into SettextInfoPlayer, SetPet and the coin and gem
 * methods, so this panel stays in step with their changes.
 */
using UnityEngine;
using TMPro;

namespace Spine
{
    public class ShopController : MonoBehaviour
    {

        public GameObject[] btnShopAll;

        // panel Weapon and item
        public GameObject[] systemShopAll;

        public GameObject[] PlayerGunAndWp;

        public GameObject[] Pets;

        public GameObject selectMapCon;

        public Transform Selected;

        public TextMeshPro[] textMeshTitle;

        //  tk2dTextMesh 0: damage, 1:critchance, 2: attack speed, 3 Health, 4 : Dodge
        public tk2dTextMesh[] textMeshInfo;

        public tk2dTextMesh textMeshLevel;

        public tk2dSprite spriteLastInfo;

        public bool isWp = false;

        /// <summary>
        /// Indexed by GameManager.idWp. Index 0 is never shown, because weapon 0 hides the icon and
        /// prints "None" instead.
        /// </summary>
        private string[] nameSpriteLastIconInfoWp = new string[6] { "attack", "stun", "slow", "fire", "ice", "stun"};

        /// <summary>
        /// Attack speed bonus for skin 0, indexed by that skin's level minus one, so its level must
        /// stay between 1 and 10.
        /// </summary>
        private float[] showatkspeedShop = new float[] { 0.1f, 0.1f, 0.1f, 0.2f, 0.2f, 0.3f, 0.3f, 0.4f, 0.4f, 0.5f };

        /// <summary>
        /// Live tutorial pointer, if any. It is destroyed on the next tab change.
        /// </summary>
        private GameObject tu;

        public GameObject btnAll;

        void Start()
        {
        // Opens on tab 0, which also sets isWp to true before the first stat calculation.
        SetWhenBtnShopAll(0);
        textMeshLevel.text = "LV." + GameManager.levelPlayer;
        textMeshLevel.Commit();
            SetPet();
        }

        public void tutorial1()
        {
            // Both tutorial methods parent a "Tutorial" prefab to a tab button, 2 units in front
            // of it, and make this object its target. They differ only in the tab used: 1 here and
            // 2 in tutorial2.
            tu = (GameObject)Instantiate(Resources.Load("Tutorial"));
            tu.transform.parent = btnShopAll[1].transform;
            tu.transform.localPosition = new Vector3(0, 0, -2f);
            tu.transform.localScale = Vector3.one;

            tu.GetComponent<TutorialController>()._target = this.gameObject;
        }

        public void tutorial2()
        {
            tu = (GameObject)Instantiate(Resources.Load("Tutorial"));
            tu.transform.parent = btnShopAll[2].transform;
            tu.transform.localPosition = new Vector3(0, 0, -2f);
            tu.transform.localScale = Vector3.one;

            tu.GetComponent<TutorialController>()._target = this.gameObject;
        }

        void OnclickBtnShopAll(tk2dUIItem uiitem)
        {

            AudioController.Instance.SoundButtonAll();

            //id the button press
            int idBtnShopAll = uiitem.gameObject.GetComponent<IndexController>().index;

            SetWhenBtnShopAll(idBtnShopAll);
        }

        public void SetWhenBtnShopAll(int idbtn)
        {
            // The Selected marker is re-parented, so it follows the chosen tab button and is drawn
            // on it.
            Selected.parent = btnShopAll[idbtn].transform;

            Selected.localPosition = new Vector3(0f, .03f, 0);

            Selected.localScale = Vector3.one;

            //set Bools
            if (idbtn == 0)
            {
                isWp = true;
            }
            else if (idbtn == 1)
            {
                isWp = false;
            }
            //set button
            for (int i = 0; i < btnShopAll.Length; i++)
            {
                if (i == idbtn)
                {
                    // The active tab's collider is turned off so it can't be clicked again. All
                    // the others are turned back on.
                    btnShopAll[i].GetComponent<BoxCollider>().enabled = false;
                    textMeshTitle[i].color = new Color(58 / 255f, 1, 1, 1);
                    systemShopAll[i].SetActive(true);
                }
                else
                {
                    btnShopAll[i].GetComponent<BoxCollider>().enabled = true;
                    textMeshTitle[i].color = new Color(7 / 255f, 58 / 255f, 85 / 255f, 1);
                    systemShopAll[i].SetActive(false);
                }
            }

            // PlayerGunAndWp holds a preview only for tabs 0 and 1, so other tabs leave the
            // current preview as it is.
            if (idbtn < 2)
            {
                for (int i = 0; i < PlayerGunAndWp.Length; i++)
                {
                    if (i == idbtn)
                    {
                        PlayerGunAndWp[i].SetActive(true);
                    }
                    else
                    {
                        PlayerGunAndWp[i].SetActive(false);
                    }
                }
            }

            //setinfoPlayer
            SettextInfoPlayer();
            //back to selectMap if tutorial
            if (GameManager.Tutorial == 4)
            {
                selectMapCon.GetComponent<SelectMapController>().tutorialBack();
            }
            //Destroy target tutorial
            if (tu != null)
                Destroy(tu);

        }


        public void ChangetextCoin()
        {
            selectMapCon.GetComponent<SelectMapController>().ChangeColortextCoin();
        }

        public void ChangetextGem()
        {
            selectMapCon.GetComponent<SelectMapController>().ChangeColortextGem();
        }


        //CAlculate
        private int dodge;
        private int damageSkin;
        private int damagePlayer;
        private int damageWp;

        private int percentDmg;

        private float Hp;
        private float healthSkin;
        private float percentHp;

        private int crit;
        private int percentCrit;

        private float atkSpeed;
        private float percentatkSpeed;

        //Cal and set textmesh
        public void SettextInfoPlayer()
        {

            SetDataPlayer();

            //set textmesh
            textMeshInfo[0].text = damageWp.ToString();
            textMeshInfo[1].text = crit.ToString() + "%";
            textMeshInfo[2].text = atkSpeed.ToString();
            textMeshInfo[3].text = Hp.ToString();
            textMeshInfo[4].text = dodge.ToString() + "%";

            for (int i = 0; i < textMeshInfo.Length; i++)
            {
                // Each tk2d text mesh needs Commit before its new text is drawn. Entry 5 is
                // written inside SetDataPlayer and is committed by this loop as well.
                textMeshInfo[i].Commit();
            }
        }

        /// <summary>
        /// Percent bonuses are reset on each call, so a skin or pet change never stacks with the
        /// last result. Every table lookup uses level minus one, so the equipped skin, weapon or
        /// gun must be at level 1 or higher.
        /// </summary>
        private void SetDataPlayer()
        {
            //set default
            percentHp = 0;
            percentCrit = 0;
            percentDmg = 0;

            percentatkSpeed = 0;

            // A negative idSkin means no skin. In that case dodge, damageSkin and healthSkin keep
            // their previous values.
            if (GameManager.idSkin >= 0)
            {
                //set data for skin

                dodge = DataController.dodgeSkin[GameManager.idSkin][GameManager.levelSkin[GameManager.idSkin] - 1];

                damageSkin = DataController.damageSkin[GameManager.idSkin][GameManager.levelSkin[GameManager.idSkin] - 1];

                healthSkin = DataController.hpSkin[GameManager.idSkin][GameManager.levelSkin[GameManager.idSkin] - 1];


                //percent skin sp
                switch (GameManager.idSkin)
                {
                    case 0:
                        percentatkSpeed = showatkspeedShop[GameManager.levelSkin[0] - 1];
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

            //percent pet
            if (GameManager.idPet == 1)
            {
                percentHp += 30;
            }
            else if (GameManager.idPet == 2)
            {
                percentDmg += 20;
            }

            //Cal Hp
            Hp = (2000 + (GameManager.levelPlayer * 1000) + healthSkin);
            // The percent is applied to the whole Hp and the result truncated. For example, player
            // level 3 with no skin health gives 2000 + 3000 = 5000. With pet 1 at 30%, 1500 is
            // added, for 6500.
            Hp += (int)(Hp * percentHp / 100);

            //Cal Damage and critical
            damagePlayer = 50 + (GameManager.levelPlayer * 50) + damageSkin;

			// isWp selects between the weapon tables and the gun tables. Entry 5 of textMeshInfo
			// shows the weapon's effect chance or the gun's bullet count.
			if (isWp) {
				damageWp = damagePlayer + DataController.damageWp[GameManager.idWp] [GameManager.levelWeapon [GameManager.idWp] - 1];
				crit = DataController.critchanceWp [GameManager.idWp] [GameManager.levelWeapon [GameManager.idWp] - 1];
				atkSpeed = DataController.atkSpeedWpShop [GameManager.idWp] [GameManager.levelWeapon [GameManager.idWp] - 1];
                if (GameManager.idWp == 0)
                {
                    spriteLastInfo.color = new Color(1, 1, 1, 0);
                    textMeshInfo[5].text = "None";
                }
                else
                {
                    spriteLastInfo.color = new Color(1, 1, 1, 1);
                    spriteLastInfo.SetSprite(nameSpriteLastIconInfoWp[GameManager.idWp]);
                    textMeshInfo[5].text = DataController.EffChanceWp[GameManager.idWp][GameManager.levelWeapon[GameManager.idWp] - 1] + "%";
                }
			} else {
                damageWp = damagePlayer + DataController.damageGun[GameManager.idGun][GameManager.levelGun[GameManager.idGun] - 1];

				crit = DataController.critchanceGun [GameManager.idGun] [GameManager.levelGun [GameManager.idGun] - 1];

				atkSpeed = DataController.atkSpeedGunShop [GameManager.idGun] [GameManager.levelGun [GameManager.idGun] - 1];

                spriteLastInfo.color = new Color(1, 1, 1, 1);
                spriteLastInfo.SetSprite("numberbullet");
                textMeshInfo[5].text = DataController.numberBulletGun[GameManager.idGun][GameManager.levelGun[GameManager.idGun] - 1] + "";
            }
            // Integer maths. With damageWp 250 and percentDmg 20, 250 * 20 / 100 = 50, so the
            // result is 300.
            damageWp += damageWp * percentDmg / 100;

            crit = crit + percentCrit;

            atkSpeed = atkSpeed + percentatkSpeed;

        }

        // set pet on
        public void SetPet()
        {
            // Assumes three pets. An idPet outside 0 to 2, such as a negative one, hides all of
            // them.
            for (int i = 0; i < 3; i++)
            {
                if (i == GameManager.idPet)
                {
                    Pets[i].SetActive(true);
                }
                else
                {
                    Pets[i].SetActive(false);
                }
            }
        }
    }
}
