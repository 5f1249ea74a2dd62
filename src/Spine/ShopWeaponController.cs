/*
 * Runs the weapon tab of the shop. Levels go up to 20 in tiers of five: every fifth step is an
 * evolve, and the tier picks each weapon's icon and frame. On enable it shows the character for
 * GameManager.idWp, fills names, icons and stats, and marks the equipped weapon. When
 * GameManager.Tutorial is 1 it also places a tutorial pointer on the first upgrade button. Weapon
 * clicks go through SetEquipWeapon. Upgrade clicks go through checkDialog, which spawns a
 * DialogUpgrade of type 0 and removes the pointer. SetAgainInfo redraws after a level change.
 */
using UnityEngine;
using DG.Tweening;


namespace Spine
{
    public class ShopWeaponController : MonoBehaviour
    {
        /// <summary>
        /// Index of the weapon whose character is currently shown.
        /// </summary>
        private int idWpNow;

        public GameObject[] btnWeapon;
        public GameObject[] btnUpgrade;
        public GameObject[] playerWp;
        private GameObject _playerShop;
        /// <summary>
        /// The tutorial pointer. It exists only after tutorialShopWp and is destroyed when an
        /// upgrade dialog opens.
        /// </summary>
        private GameObject tu;

        public Transform Selected;
        public Transform Equiped;
        public Transform scrollClip;
        public tk2dTextMesh[] textMeshUpgrade;
        public tk2dTextMesh[] TextMeshName;
        public tk2dTextMesh[] textMeshDmg;
        public tk2dTextMesh[] textMeshCrit;
        public tk2dTextMesh[] textMeshAtkSpeed;
        public tk2dTextMesh[] textMeshEff;
        public tk2dClippedSprite[] clipUpgrade;
        /// <summary>
        /// Per-weapon icon and frame sprites. SetIcon sets them from the weapon's tier.
        /// </summary>
        public tk2dSprite[] spriteIcon;
        public tk2dSprite[] spriteFrame;

        private string[] nameWp = { "PUNCH", "NUNCHAKU", "SWORD", "DOUBLE BLADE", "SHURIKEN", "GIANT SWORD" };
        /// <summary>
        /// Frame sprite names indexed by tier (level / 5). Level 20 gives tier 4 and the fifth
        /// entry.
        /// </summary>
        private string[] nameFrame = { "khung-1", "khung-2", "khung-3", "khung-4", "khung-5", "khung-5" };
        public ShopController ShopCon;

        /// <summary>
        /// LoadCharacter already moves the markers and redraws the upgrade buttons, so OnEnable
        /// does not call those steps again.
        /// </summary>
        void OnEnable()
        {
            LoadCharacter(GameManager.idWp);
            idWpNow = GameManager.idWp;
            SetLevel();
            SetIcon();
            SettextMeshInfo();
            SetEquiped(idWpNow);
            if (GameManager.Tutorial == 1)
            {
                tutorialShopWp();
            }
        }
        void tutorialShopWp()
        {
            // The pointer is parented to this shop and placed at the world x and y of the first
            // upgrade button, at z -2. Its _target is this object.
            tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
            tu.transform.parent = transform;
            tu.transform.position = new Vector3(btnUpgrade[0].transform.position.x, btnUpgrade[0].transform.position.y, -2);
            tu.GetComponent<TutorialController>()._target = gameObject;
        }
        // onclick button weapon
        void OnclickWeapon(tk2dUIItem uiitem)
        {
            AudioController.Instance.SoundButtonAll();
            int id = uiitem.gameObject.GetComponent<IndexController>().index;
            SetEquipWeapon(id);
        }

        /// <summary>
        /// A locked weapon still switches the shown character. SetEquiped, however, leaves
        /// GameManager.idWp on the last owned weapon.
        /// </summary>
        public void SetEquipWeapon(int id)
        {
            SetEquiped(id);
            if (id != idWpNow)
            {
                LoadCharacter(id);
                idWpNow = id;
            }
        }

    
        /// <summary>
        /// Unlike the skin tab, there is no check for a negative id here, so idW must be a valid
        /// index into levelWeapon and btnWeapon.
        /// </summary>
        void SetEquiped(int idW)
        {
            if (GameManager.levelWeapon[idW] > 0)
            {
                GameManager.idWp = idW;
                Equiped.parent = btnWeapon[idW].transform;
                Equiped.localPosition = new Vector3(-1.525f, 0.11f, 0);
                Equiped.localScale = Vector3.one;
                ShopCon.SettextInfoPlayer();
                
            }
        }

        /// <summary>
        /// Reads the stat tables at [weapon][level - 1], with level 0 reading index 0, in the same
        /// way as the skin tab. Weapon 0 always shows "None" as its effect.
        /// </summary>
        void SettextMeshInfo()
        {
            for (int i = 0; i < textMeshDmg.Length; i++)
            {
                if (GameManager.levelWeapon[i] > 0)
                {
                    textMeshDmg[i].text = DataController.damageWp[i][GameManager.levelWeapon[i] - 1].ToString();
                    textMeshCrit[i].text = DataController.critchanceWp[i][GameManager.levelWeapon[i] - 1].ToString() + "%";
                    textMeshAtkSpeed[i].text = DataController.atkSpeedWpShop[i][GameManager.levelWeapon[i] - 1].ToString();
                    if (i == 0)
                        textMeshEff[i].text = "None";
                    else textMeshEff[i].text = DataController.EffChanceWp[i][GameManager.levelWeapon[i] - 1].ToString() + "%";

                }
                else
                {
                    textMeshDmg[i].text = DataController.damageWp[i][0].ToString();
                    textMeshCrit[i].text = DataController.critchanceWp[i][0].ToString() + "%";
                    textMeshAtkSpeed[i].text = DataController.atkSpeedWpShop[i][0].ToString();
                    if (i == 0)
                        textMeshEff[i].text = "None";
                    else  textMeshEff[i].text = DataController.EffChanceWp[i][0].ToString() + "%";
                    
                }
                
                textMeshDmg[i].Commit();
                textMeshCrit[i].Commit();
                textMeshAtkSpeed[i].Commit();
                textMeshEff[i].Commit();
            }
        }

        // click button upgrade weapon
        void OnclickUpgrade(tk2dUIItem uiitem)
        {
            AudioController.Instance.SoundButtonAll();
            int id = uiitem.gameObject.GetComponent<IndexController>().index;
            checkDialog(id);
        }


        /// <summary>
        /// Public so the upgrade dialog can be opened from code as well as from a button. Opening
        /// it ends the tutorial pointer if there is one.
        /// </summary>
        public void checkDialog(int idD)
        {
            GameObject dialog = Instantiate(Resources.Load("SelectMap/DialogUpgrade")) as GameObject;
            dialog.GetComponent<DialogUpgradeController>().Upgrade = gameObject;
            dialog.GetComponent<DialogUpgradeController>().idWp = idD;
            dialog.GetComponent<DialogUpgradeController>().type = 0;
            if (tu != null)
                Destroy(tu);
        }

        //start tutorial 1
        public void StartTutorialGun()
        {
            // Forwards the tutorial call to ShopController.tutorial1.
            ShopCon.tutorial1();
        }

        /// <summary>
        /// Redraws after weapon idW changes level. SetIcon is included here because the tier, and
        /// so the icon, can change on an evolve.
        /// </summary>
        public void SetAgainInfo(int idW)
        {
            SetUpgrade(idW);
            SelectedAndScrollClip(idW);
            SetLevel();
            SetIcon();
            SettextMeshInfo();
            ShopCon.SettextInfoPlayer();
        }


        /// <summary>
        /// Activates only the matching character and applies its equipment. _playerShop is recorded
        /// only for ids other than 0, so for id 0 it keeps its previous value. The method then
        /// moves the markers and redraws the upgrade buttons.
        /// </summary>
        void LoadCharacter(int id)
        {
            for (int i = 0; i < playerWp.Length; i++)
            {
                if (i == id)
                {
                    playerWp[i].SetActive(true);
                    playerWp[i].GetComponent<EquipmentClothes>().Equipment();
                    if (i != 0)
                        _playerShop = playerWp[i];
                }
                else playerWp[i].SetActive(false);
            }
            SelectedAndScrollClip(id);
            SetUpgrade(id);
        }

        void SelectedAndScrollClip(int id)
        {
            Selected.parent = btnWeapon[id].transform;
            Selected.localPosition = new Vector3(0.53f, 0f, 0);
            Selected.localScale = Vector3.one;

            scrollClip.parent = btnUpgrade[id].transform;
            scrollClip.localScale = Vector3.one;

            // The marker has five positions, one for each level within a tier. Level 7 gives 7 % 5
            // = 2 and x = -0.01. Level 20 gives 0 and x = -0.46.
            switch(GameManager.levelWeapon[id] % 5)
            {
                case 0:
                    scrollClip.localPosition = new Vector3(-0.46f, 0, 0);
                    break;
                case 1:
                    scrollClip.localPosition = new Vector3(-0.24f, 0, 0);
                    break;
                case 2:
                    scrollClip.localPosition = new Vector3(-0.01f, 0, 0);
                    break;
                case 3:
                    scrollClip.localPosition = new Vector3(0.21f, 0, 0);
                    break;
                case 4:
                    scrollClip.localPosition = new Vector3(0.42f, 0, 0);
                    break;
            }
            

        }

        /// <summary>
        /// Redraws the tab and upgrade button of each weapon, with the same highlight and dim rules
        /// as the skin tab. It adds an EVOLVE state for levels 4, 9, 14 and 19, where (level + 1) %
        /// 5 is 0.
        /// </summary>
        public void SetUpgrade(int id)
        {
            for (int i = 0; i < GameManager.levelWeapon.Length; i++)
            {
                if (i != id)
                {
                    if (GameManager.levelWeapon[i] == 0)
                    {
                        btnWeapon[i].GetComponent<tk2dSprite>().SetSprite("lock tab");
                        btnWeapon[i].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
                    }
                        
                    else
                    {
                        btnWeapon[i].GetComponent<tk2dSprite>().SetSprite("equip");
                        btnWeapon[i].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.55f);
                    }
                    btnWeapon[i].transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    btnWeapon[i].GetComponent<tk2dSprite>().SetSprite("equip");
                    btnWeapon[i].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
                    btnWeapon[i].transform.localScale = new Vector3(1.02f, 1.02f, 1.02f);
                }

                
                    
                if (GameManager.levelWeapon[i] == 0)
                {
                    textMeshUpgrade[i].text = "UNLOCK";
                    btnUpgrade[i].GetComponent<tk2dSprite>().SetSprite("lock button");
                    clipUpgrade[i].ClipRect = new Rect(-1, 0, 1, 1);
                }
                else if (GameManager.levelWeapon[i] == 20)
                {
                    textMeshUpgrade[i].text = "MAX";
                    btnUpgrade[i].GetComponent<tk2dSprite>().SetSprite("upgrade tab");
                    // At level 20 the collider is turned off so MAX cannot be clicked. Nothing in
                    // this class turns it back on.
                    btnUpgrade[i].GetComponent<BoxCollider>().enabled = false;
                    clipUpgrade[i].ClipRect = new Rect(-1, 0, 1, 1);
                }else if((GameManager.levelWeapon[i] + 1) % 5 == 0)
                {
                    textMeshUpgrade[i].text = "EVOLVE";
                    btnUpgrade[i].GetComponent<tk2dSprite>().SetSprite("upgrade tab");
                    // A clip rect at x = 0 shows the whole bar, marking a full tier that is ready
                    // to evolve.
                    clipUpgrade[i].ClipRect = new Rect(0, 0, 1, 1);
                }
                else
                {
                    textMeshUpgrade[i].text = "UPGRADE";
                    btnUpgrade[i].GetComponent<tk2dSprite>().SetSprite("upgrade tab");
                    int step = GameManager.levelWeapon[i] % 5;
                    // step is 0 to 3 here. Level 7 gives step = 2 and x = -0.5, a half bar; level
                    // 5 gives step = 0, an empty bar.
                    clipUpgrade[i].ClipRect = new Rect(-1 + step / 4f, 0, 1, 1);
                }
                textMeshUpgrade[i].Commit();
            }
        }

        void SetIcon()
        {
            // The loop is fixed at six, so levelWeapon, spriteIcon, spriteFrame and
            // nameSpriteWeapon each need six entries.
            for (int i = 0; i < 6; i++)
            {
                // tier = level / 5 runs from 0 to 4. Level 20 gives 4 and frame "khung-5", so
                // nameSpriteWeapon[i] needs five names.
                int tier = GameManager.levelWeapon[i] / 5;
                spriteIcon[i].SetSprite(GameManager.nameSpriteWeapon[i][tier]);
                spriteFrame[i].SetSprite(nameFrame[tier]);
            }
        }

        /// <summary>
        /// Builds each name label from nameWp and the level. A locked weapon (level 0) is labelled
        /// LV 1.
        /// </summary>
        void SetLevel()
        {
            for (int i = 0; i < GameManager.levelWeapon.Length; i++)
            {
                if (GameManager.levelWeapon[i] == 0)
                {
                    TextMeshName[i].text = nameWp[i] + "  LV 1";
                    TextMeshName[i].ToString();
                }
                else
                {
                    TextMeshName[i].text = nameWp[i] + "  LV " + GameManager.levelWeapon[i].ToString();
                    TextMeshName[i].ToString();
                }
            }
        }

        /// <summary>
        /// ChangeCoin and ChangeGem forward to ShopController, so coin and gem labels can be
        /// refreshed through this object.
        /// </summary>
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
