/*
 * Dresses an enemy's Spine skeleton in a numbered outfit. Equipment(idSkin) loads the AtlasAsset
 * at AtlasClothesEnemy/idSkin and walks attachments in order. Slot i gets the atlas region named
 * by namesprite[idSkin][i], or no attachment when that entry is "Null". Only the first seven pairs
 * are changed, matching the seven entries in each row.
 */
using UnityEngine;
using Spine;
using Spine.Unity.Modules.AttachmentTools;
using Spine.Unity;


namespace Spine
{
    public class EnemyEquipmentClothes : MonoBehaviour
    {
        /// <summary>
        /// Replaced on every Equipment call, from the idSkin just passed.
        /// </summary>
        AtlasAsset atlasAsset;
        public SlotRegionPair[] attachments;
        /// <summary>
        /// Position within the current row; reset to 0 at each Equipment call.
        /// </summary>
        private int id;
        private Atlas atlas;

        /// <summary>
        /// Ten rows of seven names, one row for each idSkin 0–9 (the /// labels count from 1).
        /// Position 0 is a head region, positions 2 and 3 name the same hand region, and positions
        /// 5 and 6 the same leg region, so paired slots show one image.
        /// </summary>
        private string[][] namesprite = new string[][]
        {
            /// 1Oldman
            new string[]
            {
                "ClothesEnemy/1Oldman/oldman_head",
                "Null",
                "Null",
                "Null",
                "ClothesEnemy/1Oldman/oldman_trim",
                "Null",
                "Null",
            },
            /// 2Thod
            new string[]
            {
                "ClothesEnemy/2Thod/Thod_head",
                "Null",
                "ClothesEnemy/2Thod/Thod_hand",
                "ClothesEnemy/2Thod/Thod_hand",
                "ClothesEnemy/2Thod/trim",
                "Null",
                "Null",
            },
            /// 3Tau
            new string[]
            {
                "ClothesEnemy/3Tau/Tau_head",
                "Null",
                "ClothesEnemy/3Tau/Tau_hand",
                "ClothesEnemy/3Tau/Tau_hand",
                "Null",
                "Null",
                "Null",
            },
            /// 4Jet
            new string[]
            {
                "ClothesEnemy/4Jet/Jet_head",
                "ClothesEnemy/4Jet/Jet_neck",
                "ClothesEnemy/4Jet/Jet_hand",
                "ClothesEnemy/4Jet/Jet_hand",
                "Null",
                "Null",
                "Null",
            },
            /// 5CK
            new string[]
            {
                "ClothesEnemy/5CK/CK_head",
                "Null",
                "ClothesEnemy/5CK/CK_hand",
                "ClothesEnemy/5CK/CK_hand",
                "Null",
                "ClothesEnemy/5CK/CK_leg",
                "ClothesEnemy/5CK/CK_leg",
            },
            /// 6Dinh
            new string[]
            {
                "ClothesEnemy/6Dinh/Dinh_head",
                "Null",
                "ClothesEnemy/6Dinh/Dinh_hand",
                "ClothesEnemy/6Dinh/Dinh_hand",
                "Null",
                "ClothesEnemy/6Dinh/Dinh_leg",
                "ClothesEnemy/6Dinh/Dinh_leg",
            },
            /// 7CKs
            new string[]
            {
                "ClothesEnemy/7CKs/CKs_head",
                "Null",
                "ClothesEnemy/7CKs/CKs_hand",
                "ClothesEnemy/7CKs/CKs_hand",
                "Null",
                "ClothesEnemy/7CKs/CKs_leg",
                "ClothesEnemy/7CKs/CKs_leg",
            },
            /// 8Hok
            new string[]
            {
                "ClothesEnemy/8Hok/head",
                "Null",
                "ClothesEnemy/8Hok/Hok_hand",
                "ClothesEnemy/8Hok/Hok_hand",
                "Null",
                "ClothesEnemy/8Hok/Hok_leg",
                "ClothesEnemy/8Hok/Hok_leg",
            },
            /// 9Yak
            new string[]
            {
                "ClothesEnemy/9Yak/Yak_head",
                "ClothesEnemy/9Yak/Yak_neck",
                "ClothesEnemy/9Yak/Yak_hand",
                "ClothesEnemy/9Yak/Yak_hand",
                "Null",
                "ClothesEnemy/9Yak/Yak_leg",
                "ClothesEnemy/9Yak/Yak_leg",
            },
            /// 10Bunny
            new string[]
            {
                "ClothesEnemy/10Bunny/Bunny_head",
                "ClothesEnemy/10Bunny/Bunny_neck",
                "ClothesEnemy/10Bunny/Bunny_hand",
                "ClothesEnemy/10Bunny/Bunny_hand",
                "Null",
                "ClothesEnemy/10Bunny/Bunny_leg",
                "ClothesEnemy/10Bunny/Bunny_leg",
            },
        };

        /// <summary>
        /// Serializable so the inspector can list the slot names; SpineSlot gives the field a slot
        /// picker.
        /// </summary>
        [System.Serializable]
        public class SlotRegionPair
        {
            [SpineSlot("", "", false, true)]
            public string slot1;
        }

        /// <summary>
        /// idSkin must be 0–9, and an AtlasAsset must exist at that Resources path, because the as
        /// cast yields null otherwise. For idSkin 2, positions 0, 2 and 3 get regions, and
        /// positions 1, 4, 5 and 6 are cleared.
        /// </summary>
        public void Equipment(int idSkin)
        {

            atlasAsset = Resources.Load("AtlasClothesEnemy/" + idSkin) as AtlasAsset;
            SkeletonRenderer skeletonRenderer = GetComponent<SkeletonRenderer>();
            // The skeleton data's scale sizes each new attachment to match the skeleton's own.
            float scale = skeletonRenderer.skeletonDataAsset.scale;
            atlas = atlasAsset.GetAtlas();
            id = 0;
            foreach (var pair in attachments)
            {
                Slot slot = skeletonRenderer.skeleton.FindSlot(pair.slot1);
                // Pairs past the seventh are looked up but left unchanged.
                if (id < 7)
                {
                    // The literal "Null" entry marks a slot to clear rather than a region to find.
                    if (namesprite[idSkin][id] == "Null")
                    {
                        slot.Attachment = null;
                    }
                    else
                    {
                        AtlasRegion region = atlas.FindRegion(namesprite[idSkin][id]);
                        // Builds a region attachment named after the region path, scaled like the
                        // skeleton.
                        slot.Attachment = region.ToRegionAttachment(
                            namesprite[idSkin][id],
                            scale
                        );
                    }
                    id++;
                }
            }
        }
    }
}
