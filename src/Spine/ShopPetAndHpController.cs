/*
 * Runs the pet and health potion shop. On enable it reads GameManager.idPet, places the Equiped
 * marker and builds each pet's buy or equip button. Clicking an unowned pet either spends gems or,
 * for pet 2, starts an in-app purchase through InappController. Clicking an owned pet equips it.
 * Each click then refreshes this panel, the pet shown by ShopController and the shared stat panel.
 */
using UnityEngine;

namespace Spine
{
    public class ShopPetAndHpController : MonoBehaviour
    {

        private int idPetNow;

        public GameObject[] btnPet;

        public GameObject[] btnBuyEquip;

        public GameObject[] textMeshPrice;

        public Transform Equiped;

        public tk2dTextMesh[] textMeshBuyEquip;

        public tk2dTextMesh textMeshHP;

        //Pet
        private string[] namePet = new string[] { "SOUL",
		"HELICOPTER",
		"ROBO", "HEALTH POTION x 1" };

        /// <summary>
        /// Gem prices by pet index. Pet 2 is bought through an in-app purchase instead.
        /// </summary>
        private int[] pricePet = new int[] { 500, 800, 1000 };

        public ShopController ShopCon;

        void OnEnable()
        {
            idPetNow = GameManager.idPet;

            SetEquiped(idPetNow);
            SetPet();
            SettextHP();
        }

        void SetEquiped(int idP)
        {
            // A negative id means no pet, and the marker is hidden. An unowned pet with id 0 or
            // higher changes nothing.
            if (idP >= 0)
            {
                if (GameManager.levelPet[idP] > 0)
                {
                    GameManager.idPet = idP;

                    Equiped.gameObject.SetActive(true);
                    //start Equiped
                    Equiped.parent = btnPet[idP].transform;

                    Equiped.localPosition = new Vector3(-1.525f, .11f, 0);

                    Equiped.localScale = Vector3.one;

                    ShopCon.SettextInfoPlayer();
                }
            }
            else
            {
                Equiped.gameObject.SetActive(false);
            }

        }

        public void SetPet()
        {
            for (int i = 0; i < GameManager.levelPet.Length; i++)
            {
                // Unowned pets show their price and a clickable buy button. Owned pets show EQUIP,
                // or EQUIPED with the collider off for the pet that is equipped now.
                if (GameManager.levelPet[i] == 0)
                {
                    textMeshBuyEquip[i].gameObject.SetActive(false);
                    textMeshPrice[i].SetActive(true);

                    btnBuyEquip[i].GetComponent<tk2dSprite>().SetSprite("upgrade tab");
                    btnBuyEquip[i].GetComponent<BoxCollider>().enabled = true;
                }
                else
                {
                    textMeshPrice[i].SetActive(false);
                    textMeshBuyEquip[i].gameObject.SetActive(true);

                    if (i == GameManager.idPet)
                    {
                        textMeshBuyEquip[i].text = "EQUIPED";
                        btnBuyEquip[i].GetComponent<BoxCollider>().enabled = false;
                        btnBuyEquip[i].GetComponent<tk2dSprite>().SetSprite("lock button");
                    }
                    else
                    {
                        textMeshBuyEquip[i].text = "EQUIP";
                        btnBuyEquip[i].GetComponent<BoxCollider>().enabled = true;
                        btnBuyEquip[i].GetComponent<tk2dSprite>().SetSprite("upgrade tab");
                    }
                }

                textMeshBuyEquip[i].Commit();
            }
        }

        public void ChangeGem()
        {
            ShopCon.ChangetextGem();
        }


        void OnclickBuyHp()
        {
            AudioController.Instance.SoundButtonAll();

            // Each health potion costs 15 gems. If there aren't enough gems, an error sound plays
            // and the gem text is flagged through ShopController.
            if (GameManager.totalGem >= 15)
            {
                GameManager.totalGem -= 15;
                GameManager.totalHP += 1;
                SettextHP();
            }
            else
            {
                AudioController.Instance.SoundError();
                ChangeGem();
            }
        }

        void SettextHP()
        {
            textMeshHP.text = GameManager.totalHP.ToString();
            textMeshHP.Commit();
        }

        void OnclickBuyEquipPet(tk2dUIItem uiitem)
        {
            AudioController.Instance.SoundButtonAll();

            int idP = uiitem.gameObject.GetComponent<IndexController>().index;

            if (GameManager.levelPet[idP] <= 0)
            {
                // Pet 2 is never bought with gems. This branch only sends a purchase request, so
                // levelPet[2] isn't changed here.
                if (idP == 2)
                {
                    //RoBo
                    InappController.Buy("com.mirorex.stickman.ghost2.pet");

                }
                else if (GameManager.totalGem >= pricePet[idP])
                {
                    GameManager.totalGem -= pricePet[idP];
                    // A pet bought with gems gets level 1 but isn't equipped, so the next refresh
                    // shows EQUIP for it.
                    GameManager.levelPet[idP] += 1;
                }
                else
                {
                    AudioController.Instance.SoundError();
                    ChangeGem();
                }
            }
            else
            {
                SetEquiped(idP);
            }


            // These refreshes run after every click, including failed purchases, so the buttons,
            // the pet shown and the stats match GameManager.
            SetPet();

            ShopCon.SetPet();

            ShopCon.SettextInfoPlayer();
        }
    }
}
