/*
 * Runs the gun shop panel: for each gun it shows the level, stats, frame icon and upgrade button,
 * and it equips and previews the chosen gun. OnEnable rebuilds everything from
 * GameManager.levelGun and GameManager.idGun. A gun click goes through SetEquipGun, and an upgrade
 * click opens a DialogUpgrade that holds a reference back to this object. After an upgrade,
 * SetAgainInfo redraws the panel. Each equip or refresh also calls
 * ShopController.SettextInfoPlayer, so the shared stat panel matches the gun that is equipped.
 */
using UnityEngine;

namespace Spine
{
    public class ShopGunController : MonoBehaviour
    {

        //set Equipeed
        private int idGunNow;//0: pistol 1:mp5 2:shotgun 3:sniper 4:laser 5: mega buster

        public GameObject[] btnGun;

        public GameObject[] btnUpgrade;

        public GameObject[] playerGun;

        private GameObject tu;

        public Transform Selected;

        public Transform Equiped;

        public Transform scrollClip;

        public tk2dTextMesh[] textMeshUpgrade;

        public tk2dTextMesh[] TextMeshName;

        public tk2dTextMesh[] textMeshDmg, textMeshCrit, textMeshAtkSpeed, textMeshBullet;

        public tk2dClippedSprite[] clipUpgrade;

		public tk2dSprite[] spriteFrame;

        private string[] nameWp = new string[6] { "PISTOL", "MP5",
		"SHOTGUN",
		"SNIPER RIFLE",
		"LASER", "MEGA BUSTER"};

        private string[] nameFrame = new string[6] { "khung-1", "khung-2",
            "khung-3",
            "khung-4",
            "khung-5", "khung-5"};

        public ShopController ShopCon;

        public Transform pointParent;

        void OnEnable()
        {
            // LoadCharacter runs before idGunNow is set, because it positions the markers for the
            // saved gun. SetEquiped then checks ownership and refreshes the stat panel.
            LoadCharacter(GameManager.idGun);

            idGunNow = GameManager.idGun;

            SetLevel();

			SetIcon ();

            SetEquiped(idGunNow);

            SettextMeshInfo();

            // tutorial
            if (GameManager.Tutorial == 2)
            {
                tutorialShopGun();
            }

        }

        void tutorialShopGun()
        {
            tu = (GameObject)Instantiate(Resources.Load("Tutorial"));
            tu.transform.parent = this.transform;
            // Only the x and y of the first upgrade button are copied. z is fixed at -2 so the
            // pointer draws in front of it.
            tu.transform.position = new Vector3(btnUpgrade[0].transform.position.x, btnUpgrade[0].transform.position.y, -2f);
            tu.GetComponent<TutorialController>()._target = this.gameObject;
        }

        void SettextMeshInfo()
        {
            for (int i = 0; i < textMeshDmg.Length; i++)
            {
                // Guns that aren't owned (level 0) show their level 1 stats from table column 0.
                if (GameManager.levelGun[i] > 0)
                {
                    textMeshDmg[i].text = DataController.damageGun[i][GameManager.levelGun[i] - 1] + "";
                    textMeshCrit[i].text = DataController.critchanceGun[i][GameManager.levelGun[i] - 1] + "%";
                    textMeshAtkSpeed[i].text = DataController.atkSpeedGunShop[i][GameManager.levelGun[i] - 1] + "";
                    textMeshBullet[i].text = DataController.numberBulletGun[i][GameManager.levelGun[i] - 1] + "";
                }
                else
                {
                    textMeshDmg[i].text = DataController.damageGun[i][0] + "";
                    textMeshCrit[i].text = DataController.critchanceGun[i][0] + "%";
                    textMeshAtkSpeed[i].text = DataController.atkSpeedGunShop[i][0] + "";
                    textMeshBullet[i].text = DataController.numberBulletGun[i][0] + "";
                }

                textMeshDmg[i].Commit();
                textMeshCrit[i].Commit();
                textMeshAtkSpeed[i].Commit();
            }
        }

        void OnclickWeapon(tk2dUIItem uiitem)
        {
            AudioController.Instance.SoundButtonAll();

            int idwp = uiitem.gameObject.GetComponent<IndexController>().index;

            SetEquipGun(idwp);
        }

        //just check to set  Equiped info
        private void SetEquiped(int idG)
        {
            // A gun with level 0 isn't owned and can't be equipped. The click is ignored, and
            // idGun and the Equiped marker stay unchanged.
            if (GameManager.levelGun[idG] > 0)
            {
                GameManager.idGun = idG;

                //start Equiped
                Equiped.parent = btnGun[idG].transform;

                Equiped.localPosition = new Vector3(-1.525f, .11f, 0);

                Equiped.localScale = Vector3.one;

                ShopCon.SettextInfoPlayer();
            }
        }

        //set state Equiped id id
        public void SetEquipGun(int id)
        {
            SetEquiped(id);

            // The preview, Selected marker and upgrade bar are rebuilt only when the gun changes,
            // even if the equip was refused above.
            if (id != idGunNow)
            {
                LoadCharacter(id);
                idGunNow = id;
            }

        }

        void OnclickUpgrade(tk2dUIItem uiitem)
        {
            AudioController.Instance.SoundButtonAll();

            int idWp = uiitem.gameObject.GetComponent<IndexController>().index;

            checkDialog(idWp);

        }


        public void checkDialog(int idD)
        {
            //normal upgrade dialog
            GameObject dialog = (GameObject)Instantiate(Resources.Load("SelectMap/DialogUpgrade"));
            // type is set to 1 on the dialog, and idWp tells it which gun to act on. Opening the
            // dialog also removes the tutorial pointer.
            dialog.GetComponent<DialogUpgradeController>().Upgrade = this.gameObject;
            dialog.GetComponent<DialogUpgradeController>().idWp = idD;
            dialog.GetComponent<DialogUpgradeController>().type = 1;
			if (tu != null)
				Destroy (tu);
        }

        public void StartTutorialSkin()
        {
            ShopCon.tutorial2();
        }

        public void SetAgainInfo(int idW)
        {
            //Seting Equiped and upgrading
            SetUpgrade(idW);

            SelectedAndScrollClip(idW);

            SetLevel();

            SetIcon();

            SettextMeshInfo();

            ShopCon.SettextInfoPlayer();
        }

        //set player
        private void LoadCharacter(int id)
        {
            // Only the chosen gun's preview is active, and its EquipmentClothes is reapplied each
            // time it is shown.
            for (int i = 0; i < playerGun.Length; i++)
            {
                if (i == id)
                {
                    playerGun[i].SetActive(true);
                    playerGun[i].GetComponent<EquipmentClothes>().Equipment();
                }
                else
                {
                    playerGun[i].SetActive(false);
                }
            }

            SelectedAndScrollClip(id);

            SetUpgrade(id);
        }

        //set  on weapon selected
        private void SelectedAndScrollClip(int id)
        {
            Selected.parent = btnGun[id].transform;

            Selected.localPosition = new Vector3(0.53f, 0f, 0);

            Selected.localScale = Vector3.one;

            scrollClip.parent = btnUpgrade[id].transform;

            scrollClip.localScale = Vector3.one;

            // Places the scrollClip marker by the level's position within its block of 5. For
            // example, level 7 gives 7 % 5 = 2, which puts it at x -0.01. Levels 0, 5, 10 and so
            // on share the leftmost slot.
            switch (GameManager.levelGun[id] % 5)
            {
                case 0:
                    scrollClip.localPosition = new Vector3(-0.46f, 0f, 0);
                    break;
                case 1:
                    scrollClip.localPosition = new Vector3(-0.24f, 0f, 0);
                    break;
                case 2:
                    scrollClip.localPosition = new Vector3(-0.01f, 0f, 0);
                    break;
                case 3:
                    scrollClip.localPosition = new Vector3(0.21f, 0f, 0);
                    break;
                case 4:
                    scrollClip.localPosition = new Vector3(0.42f, 0f, 0);
                    break;
            }
        }


        public void SetUpgrade(int id)
        {
            for (int i = 0; i < GameManager.levelGun.Length; i++)
            {
                // Guns other than the chosen one are either lock tabs (not owned) or faded equip
                // tabs. The chosen one is fully opaque and scaled up slightly.
                if (i != id)
                {
                    if (GameManager.levelGun[i] == 0)
                    {
                        btnGun[i].GetComponent<tk2dSprite>().SetSprite("lock tab");
                        btnGun[i].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);
                    }
                    else
                    {
                        btnGun[i].GetComponent<tk2dSprite>().SetSprite("equip");
                        btnGun[i].GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, .55f);
                    }
                    btnGun[i].transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    btnGun[i].GetComponent<tk2dSprite>().SetSprite("equip");
                    btnGun[i].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
                    btnGun[i].transform.localScale = new Vector3(1.02f, 1.02f, 1.02f);
                }

                //Upgrade
                if (GameManager.levelGun[i] == 0)
                {
                    textMeshUpgrade[i].text = "UNLOCK";
                    btnUpgrade[i].GetComponent<tk2dSprite>().SetSprite("lock button");
                    clipUpgrade[i].ClipRect = new Rect(-1, 0, 1, 1);
                }
                else if (GameManager.levelGun[i] == 20)
                {
                    textMeshUpgrade[i].text = "MAX";
                    btnUpgrade[i].GetComponent<tk2dSprite>().SetSprite("upgrade tab");

                    btnUpgrade[i].GetComponent<BoxCollider>().enabled = false;
                    clipUpgrade[i].ClipRect = new Rect(-1, 0, 1, 1);
                }
                else if ((GameManager.levelGun[i] + 1) % 5 == 0)
                {
                    textMeshUpgrade[i].text = "EVOLVE";
                    btnUpgrade[i].GetComponent<tk2dSprite>().SetSprite("upgrade tab");
                    clipUpgrade[i].ClipRect = new Rect(0, 0, 1, 1);
                }
                else
                {
                    textMeshUpgrade[i].text = "UPGRADE";
                    btnUpgrade[i].GetComponent<tk2dSprite>().SetSprite("upgrade tab");
                    // The progress clip starts at x = -1 and moves by a quarter per step. For
                    // example, level 6 gives step 1, so x is -0.75. Level 8 gives step 3, so x is
                    // -0.25.
                    int step = GameManager.levelGun[i] % 5;
                    clipUpgrade[i].ClipRect = new Rect(-1 + step / 4f, 0, 1, 1);
                }

                textMeshUpgrade[i].Commit();

            }
        }

        private void SetLevel()
        {
            for (int i = 0; i < GameManager.levelGun.Length; i++)
            {
                if (GameManager.levelGun[i] == 0)
                {
                    // An unowned gun is labelled with level 1, matching the level 1 stats shown
                    // for it in SettextMeshInfo.
                    TextMeshName[i].text = nameWp[i] + "  LV 1";
                    TextMeshName[i].ToString();
                }
                else
                {
                    TextMeshName[i].text = nameWp[i] + "  LV " + GameManager.levelGun[i];
                    TextMeshName[i].ToString();
                }
            }
        }

		private void SetIcon()
		{
			for (int i = 0; i < 6; i++)
			{
				// Each block of 5 levels moves to the next frame sprite. Levels 0 to 4 use index
				// 0, and level 20 uses index 4. The loop assumes six guns.
				int frameIndex = GameManager.levelGun [i] / 5;
				spriteFrame [i].SetSprite (nameFrame [frameIndex]);
			}
		}

        public void ChangeCoin()
        {
            ShopCon.ChangetextCoin();
        }

        public void ChangeGem()
        {
            ShopCon.ChangetextGem();
        }
    }
}
