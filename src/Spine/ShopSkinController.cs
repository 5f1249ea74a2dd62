/*
 * Runs the skin tab of the shop. On enable it shows the shop character for the current melee
 * weapon or gun and marks the equipped skin. It previews a skin and fills every skin's name,
 * level, stats and upgrade button from GameManager.levelSkin and the DataController tables. A
 * click on a skin button goes through SetSkin, which equips the skin only if it is owned and
 * previews it if it differs from the one shown. A click on an upgrade button spawns a
 * DialogUpgrade of type 2 that points back at this object. SetAgainInfo redraws everything for one
 * skin after a level change.
 */
using UnityEngine;
using DG.Tweening;


namespace Spine
{
    public class ShopSkinController : MonoBehaviour
    {
        /// <summary>
        /// Index of the skin being previewed. It is copied from GameManager.idSkin on enable and
        /// can stay negative when nothing is equipped, even though skin 0 is then shown.
        /// </summary>
        private int idSkinNow;
        /// <summary>
        /// Every per-skin array here is indexed by skin id, in step with GameManager.levelSkin.
        /// SetUpgrade and SetLevel walk levelSkin.Length, so each array needs at least that many
        /// entries.
        /// </summary>
        public GameObject[] btnSkin;
        public GameObject[] btnUpgrade;
        /// <summary>
        /// Shop characters, one per weapon id and one per gun id. LoadCharacter activates only the
        /// entry whose index matches.
        /// </summary>
        public GameObject[] playerWp;
        public GameObject[] playerGun;
        /// <summary>
        /// The character activated last by LoadCharacter. LoadSkin applies the preview to it, so
        /// LoadCharacter must run first.
        /// </summary>
        private GameObject _PlayerShop;

        /// <summary>
        /// Selected and Equiped are single markers that are reparented onto whichever skin button
        /// applies, so only one of each is visible.
        /// </summary>
        public Transform Selected;
        public Transform Equiped;
        public Transform scrollClip;
        public tk2dTextMesh[] textMeshUpgrade;
        public tk2dTextMesh[] TextMeshName;
        public tk2dTextMesh[] textMeshDmg;
        public tk2dTextMesh[] textMeshHp;
        public tk2dTextMesh[] textMeshDodge;
        public tk2dTextMesh[] textMeshSpecial;
        public tk2dClippedSprite[] clipUpgrade;

        /// <summary>
        /// Display names by skin id. SetLevel joins them with the level text.
        /// </summary>
        private string[] nameSkin = { "IRON", "MAJOR", "SOLDIER", "ASSASSIN", "SANTA", "PERVERT", "GOKU", "SPARTACUS" };
        /// <summary>
        /// Attack-speed values shown in skin 0's special column, indexed by level minus one. Level
        /// 4 reads index 3, which is 0.2.
        /// </summary>
        private float[] showatkspeedShop = { 0.1f, 0.1f, 0.1f, 0.2f, 0.2f, 0.3f, 0.3f, 0.4f, 0.4f, 0.5f };
        /// <summary>
        /// Eleven x offsets for scrollClip, one for each level from 0 to 10. Level 3 puts the
        /// marker at -0.2.
        /// </summary>
        private float[] posXScroll = { -0.46f, -0.37f, -0.28f, -0.2f, -0.11f, -0.01f, 0.07f, 0.17f, 0.25f, 0.34f, 0.42f };

        public ShopController ShopCon;
        /// <summary>
        /// The order matters: the character must exist before LoadSkin, and the level labels and
        /// equip marker are set before the preview redraws the buttons.
        /// </summary>
        void OnEnable()
        {
            // ShopCon.isWp picks the melee set or the gun set. The id comes from the matching
            // GameManager field.
            if (ShopCon.isWp)
                LoadCharacter(GameManager.idWp, true);
            else LoadCharacter(GameManager.idGun, false);
            idSkinNow = GameManager.idSkin;
            SetLevel();
            SetEquiped(idSkinNow);
            // A negative idSkin means no skin is equipped, so skin 0 is previewed instead.
            if (idSkinNow >= 0)
                LoadSkin(idSkinNow);
            else LoadSkin(0);
            SettextMeshInfo();
        }
        /// <summary>
        /// Activates the matching character from one set and deactivates the rest of that set. It
        /// records the character in _PlayerShop and then applies its equipment.
        /// </summary>
        void LoadCharacter(int id, bool isWp)
        {
            if (isWp)
            {
                for (int i = 0; i < playerWp.Length; i++)
                {
                    if (i == id) {
                        playerWp[i].SetActive(true);
                        _PlayerShop = playerWp[i];
                    }
                    else playerWp[i].SetActive(false);
                }
            }
            else {
                for (int i = 0; i < playerGun.Length; i++)
                {
                    if (i == id) {
                        playerGun[i].SetActive(true);
                        _PlayerShop = playerGun[i];
                    }
                    else playerGun[i].SetActive(false);
                }
            }
            _PlayerShop.GetComponent<EquipmentClothes>().Equipment();
        }

        void OnclickSkin(tk2dUIItem uiitem)
        {
            AudioController.Instance.SoundButtonAll();
            // The skin id comes from the IndexController on the clicked button, not from the
            // position of the button in btnSkin.
            int id = uiitem.gameObject.GetComponent<IndexController>().index;
            SetSkin(id);
        }

        /// <summary>
        /// Locked skins are still previewed, because LoadSkin does not check the level. SetEquiped
        /// ignores them, so GameManager.idSkin and the Equiped marker stay on the last owned skin.
        /// </summary>
        public void SetSkin(int id)
        {
            SetEquiped(id);
            if (id != idSkinNow)
            {
                LoadSkin(id);
                idSkinNow = id;
            }
        }
        /// <summary>
        /// Fills one row of stats per skin, looping over textMeshDmg.Length. Each table is read as
        /// [skin][level - 1], so level 3 reads index 2. A locked skin (level 0) shows its level-1
        /// values from index 0.
        /// </summary>
        void SettextMeshInfo()
        {
            for (int i = 0; i < textMeshDmg.Length; i++)
            {
                if (GameManager.levelSkin[i] > 0)
                {
                    textMeshDmg[i].text = DataController.damageSkin[i][GameManager.levelSkin[i] - 1].ToString();
                    textMeshHp[i].text = DataController.hpSkin[i][GameManager.levelSkin[i] - 1].ToString();
                    textMeshDodge[i].text = DataController.dodgeSkin[i][GameManager.levelSkin[i] - 1].ToString() + "%";
                    // Skin 0's special column shows an attack speed without a percent sign. Every
                    // other skin shows specialSkin as a percentage.
                    if (i != 0)
                        textMeshSpecial[i].text = DataController.specialSkin[i][GameManager.levelSkin[i] - 1].ToString() + "%";
                    else
                        textMeshSpecial[i].text = showatkspeedShop[GameManager.levelSkin[i] - 1].ToString();
                }
                else
                {
                    textMeshDmg[i].text = DataController.damageSkin[i][0].ToString();
                    textMeshHp[i].text = DataController.hpSkin[i][0].ToString();
                    textMeshDodge[i].text = DataController.dodgeSkin[i][0].ToString() + "%";
                    if (i != 0)
                        textMeshSpecial[i].text = DataController.specialSkin[i][0].ToString() + "%";
                    else
                        textMeshSpecial[i].text = showatkspeedShop[0].ToString();
                }

                // The tk2d text meshes rebuild only after Commit, so new text does not appear
                // until these calls run.
                textMeshDmg[i].Commit();
                textMeshHp[i].Commit();
                textMeshDodge[i].Commit();
                textMeshSpecial[i].Commit();
            }
        }
        /// <summary>
        /// Only an owned skin (level above 0) becomes GameManager.idSkin and gets the marker. A
        /// negative id hides the marker, and a locked id changes nothing.
        /// </summary>
        void SetEquiped(int id)
        {
            if (id >= 0)
            {
                if (GameManager.levelSkin[id] > 0)
                {
                    GameManager.idSkin = id;
                    Equiped.gameObject.SetActive(true);
                    // The marker is reparented first and then gets its local position and scale
                    // reset, so it sits at the same offset on any button.
                    Equiped.parent = btnSkin[id].transform;
                    Equiped.localPosition = new Vector3(-1.525f, 0.11f, 0);
                    Equiped.localScale = Vector3.one;
                    // Refreshes the player stat panel in ShopController, since the equipped skin
                    // has changed.
                    ShopCon.SettextInfoPlayer();
                }
            }
            else
                Equiped.gameObject.SetActive(false);
        }

        void OnclickUpgrade(tk2dUIItem uiitem)
        {
            AudioController.Instance.SoundButtonAll();
            int id = uiitem.gameObject.GetComponent<IndexController>().index;
            // The dialog is loaded from Resources each time. Upgrade gives it this object to call
            // back, and type 2 marks a skin upgrade (the weapon tab uses 0).
            GameObject dialog = Instantiate(Resources.Load("SelectMap/DialogUpgrade")) as GameObject;
            dialog.GetComponent<DialogUpgradeController>().Upgrade = gameObject;
            dialog.GetComponent<DialogUpgradeController>().idWp = id;
            dialog.GetComponent<DialogUpgradeController>().type = 2;
        }

        /// <summary>
        /// Redraws after an upgrade of skin id: the buttons first, then the markers that read the
        /// new level, then the names, the stats and the player panel.
        /// </summary>
        public void SetAgainInfo(int id)
        {
            SetUpgrade(id);
            SelectedAndScrollClip(id);
            SetLevel();
            SettextMeshInfo();
            ShopCon.SettextInfoPlayer();
        }

        /// <summary>
        /// Shows skin id on the current shop character, then moves the markers and redraws all
        /// buttons with id as the highlighted one.
        /// </summary>
        void LoadSkin(int id)
        {
            _PlayerShop.GetComponent<EquipmentClothes>().TryEquipment(id);
            SelectedAndScrollClip(id);
            SetUpgrade(id);
        }
        void SelectedAndScrollClip(int id)
        {
            Selected.parent = btnSkin[id].transform;
            Selected.localPosition = new Vector3(0.53f, 0f, 0);
            Selected.localScale = Vector3.one;

            scrollClip.parent = btnUpgrade[id].transform;
            scrollClip.localScale = Vector3.one;
            // The skin level indexes posXScroll directly, so it must lie between 0 and 10.
            scrollClip.localPosition = new Vector3(posXScroll[GameManager.levelSkin[id]], 0, 0);

        }
        /// <summary>
        /// Redraws every skin's tab and upgrade button. The previewed skin gets full colour and a
        /// 1.02 scale. Other owned skins are dimmed to alpha 0.55, and locked ones show the lock
        /// sprite.
        /// </summary>
        public void SetUpgrade(int id)
        {
            for (int i = 0; i < GameManager.levelSkin.Length; i++)
            {
                if (i != id)
                {
                    if (GameManager.levelSkin[i] == 0)
                    {
                        btnSkin[i].GetComponent<tk2dSprite>().SetSprite("lock tab");
                        btnSkin[i].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
                    }
                    else
                    {
                        btnSkin[i].GetComponent<tk2dSprite>().SetSprite("equip");
                        btnSkin[i].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.55f);
                    }
                    btnSkin[i].transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    btnSkin[i].GetComponent<tk2dSprite>().SetSprite("equip");
                    btnSkin[i].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
                    btnSkin[i].transform.localScale = new Vector3(1.02f, 1.02f, 1.02f);
                }
                
                // The upgrade button has three states: UNLOCK at level 0, MAX at level 10, and
                // UPGRADE in between, with a progress bar.
                if (GameManager.levelSkin[i] == 0)
                {
                    textMeshUpgrade[i].text = "UNLOCK";
                    btnUpgrade[i].GetComponent<tk2dSprite>().SetSprite("lock button");
                    // A clip rect starting at x = -1 and 1 wide covers nothing of the sprite, so
                    // the bar is empty.
                    clipUpgrade[i].ClipRect = new Rect(-1, 0, 1, 1);
                }
                else if (GameManager.levelSkin[i] == 10)
                {
                    textMeshUpgrade[i].text = "MAX";
                    btnUpgrade[i].GetComponent<tk2dSprite>().SetSprite("upgrade tab");
                    // At MAX the collider is turned off so the button cannot be clicked. Nothing
                    // in this class turns it back on.
                    btnUpgrade[i].GetComponent<BoxCollider>().enabled = false;
                    clipUpgrade[i].ClipRect = new Rect(-1, 0, 1, 1);
                }
                else
                {
                    textMeshUpgrade[i].text = "UPGRADE";
                    btnUpgrade[i].GetComponent<tk2dSprite>().SetSprite("upgrade tab");
                    // The fill grows by a tenth per level. Level 4 gives x = -0.6, which shows 40
                    // percent of the bar.
                    clipUpgrade[i].ClipRect = new Rect(-1 + GameManager.levelSkin[i] / 10f, 0, 1, 1);
                }
                textMeshUpgrade[i].Commit();
            }
        }

        /// <summary>
        /// Builds each name label from nameSkin and the level. A locked skin (level 0) is labelled
        /// LV 1.
        /// </summary>
        void SetLevel()
        {
            for (int i = 0; i < GameManager.levelSkin.Length; i++)
            {
                if (GameManager.levelSkin[i] == 0)
                {
                    TextMeshName[i].text = nameSkin[i] + "  LV 1";
                    TextMeshName[i].ToString();
                }
                else
                {
                    TextMeshName[i].text = nameSkin[i] + "  LV " + GameManager.levelSkin[i].ToString();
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
