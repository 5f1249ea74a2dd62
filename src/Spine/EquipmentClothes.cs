/*
 * Dresses the player's Spine skeleton in the outfit chosen by GameManager.idSkin, or in any idSkin
 * passed to TryEquipment. Both load the AtlasAsset at AtlasClothes/<id> and walk attachments in
 * order. Slot i gets the region named namesprite[id][i], or no attachment when that entry is
 * "Null"; only the first eight pairs are changed. A negative GameManager.idSkin instead clears
 * every listed slot. Objects with type 0 dress themselves in Start; others wait for a call.
 */
using UnityEngine;
using Spine;
using Spine.Unity.Modules.AttachmentTools;
using Spine.Unity;
using Event = Spine.Event;
using Random = UnityEngine.Random;

namespace Spine
{
    public class EquipmentClothes : MonoBehaviour
    {
        /// <summary>
        /// Only 0 triggers Equipment at Start.
        /// </summary>
        public int type;
        AtlasAsset atlasAsset;
        public SlotRegionPair[] attachments;
        /// <summary>
        /// Index into the current row; reset to 0 at each dressing pass.
        /// </summary>
        private int id;
        private Atlas atlas;

        /// <summary>
        /// Eight rows of eight names, with row index 0–7 (the /// labels count from 1). Where
        /// present, position 0 is a head region, positions 3 and 4 a hand region, and positions 6
        /// and 7 a leg region, with each pair sharing one name. Rows differ in which positions are
        /// "Null".
        /// </summary>
        private string[][] namesprite = new string[][]
        {
            /// 1Iron
            new string[]
            {
                "Clothes/1Iron/Iron_Head",
                "Null",
                "Null",
                "Clothes/1Iron/Iron__Hand",
                "Clothes/1Iron/Iron__Hand",
                "Null",
                "Clothes/1Iron/Iron_Leg",
                "Clothes/1Iron/Iron_Leg"

            },
            /// 2Hitle
            new string[]
            {
                "Clothes/2Hitle/Hitle_Head",
                "Clothes/2Hitle/Hitle_Neck",
                "Null",
                "Clothes/2Hitle/Hitle_Hand",
                "Clothes/2Hitle/Hitle_Hand",
                "Null",
                "Null",
                "Null"
            },
            /// 3UncleHo
            new string[]
            {
                "Clothes/3UncleHo/UncleHo_Head",
                "Null",
                "Null",
                "Clothes/3UncleHo/UncleHo_Hand",
                "Null",
                "Clothes/3UncleHo/UncleHo_trim",
                "Null",
                "Null"
            },
            /// 4Daxua
            new string[]
            {
                "Clothes/4Daxua/Daxua__Head",
                "Null",
                "Null",
                "Clothes/4Daxua/Daxua__hand",
                "Clothes/4Daxua/Daxua__hand",
                "Null",
                "Clothes/4Daxua/Daxua_Leg",
                "Clothes/4Daxua/Daxua_Leg"
            },
            /// 5Santa
            new string[]
            {
                "Clothes/5Santa/Santa_Head",
                "Null",
                "Clothes/5Santa/Santa_Neck2",
                "Clothes/5Santa/Santa_Hand",
                "Clothes/5Santa/Santa_Hand",
                "Null",
                "Clothes/5Santa/Santa_Leg",
                "Clothes/5Santa/Santa_Leg"
            },
            /// 6Hentai
            new string[]
            {
                "Clothes/6Hentai/Hentai_Head",
                "Clothes/6Hentai/Hentai_Neck",
                "Null",
                "Null",
                "Null",
                "Clothes/6Hentai/Hentai_trim",
                "Clothes/6Hentai/Hentai_Leg",
                "Clothes/6Hentai/Hentai_Leg"

            },
            /// 7Songoku
            new string[]
            {
                "Clothes/7Songoku/Songoku_Head",
                "Null",
                "Null",
                "Clothes/7Songoku/Songoku_Hand",
                "Clothes/7Songoku/Songoku_Hand",
                "Null",
                "Clothes/7Songoku/Songoku_Leg",
                "Clothes/7Songoku/Songoku_Leg"
            },
            /// 8Sparta
            new string[]
            {
                "Clothes/8Sparta/Spa_head",
                "Clothes/8Sparta/Spa_neck",
                "Null",
                "Clothes/8Sparta/Spa_Hand",
                "Clothes/8Sparta/Spa_Hand",
                "Null",
                "Clothes/8Sparta/Spa_leg",
                "Clothes/8Sparta/Spa_leg"
            },
        };

        /// <summary>
        /// Serializable so the inspector lists the slot names; SpineSlot supplies a slot picker.
        /// </summary>
        [System.Serializable]
        public class SlotRegionPair
        {
            [SpineSlot("", "", false, true)]
            public string slot1;
        }

        private void Start()
        {
            if (type == 0)
            {
                Equipment();
            }
        }

        public void Equipment()
        {
            // Non-negative ids index namesprite directly, so they must be 0–7, with an AtlasAsset
            // under that Resources path; the as cast yields null otherwise.
            if (GameManager.idSkin >= 0)
            {
                atlasAsset = Resources.Load("AtlasClothes/" + GameManager.idSkin) as AtlasAsset;
                SkeletonRenderer skeletonRenderer = GetComponent<SkeletonRenderer>();
                // The skeleton data's scale sizes new attachments to match the skeleton.
                float scale = skeletonRenderer.skeletonDataAsset.scale;
                atlas = atlasAsset.GetAtlas();
                id = 0;
                foreach (var pair in attachments)
                {
                    Slot slot = skeletonRenderer.Skeleton.FindSlot(pair.slot1);
                    // Pairs beyond the eighth are looked up but left as they are.
                    if (id < 8)
                    {
                        // The literal "Null" clears the slot instead of naming a region.
                        if (namesprite[GameManager.idSkin][id] == "Null")
                        {
                            slot.Attachment = null;
                        }
                        else
                        {
                            AtlasRegion region = atlas.FindRegion(namesprite[GameManager.idSkin][id]);
                            // Builds a region attachment named after the region path, at the
                            // skeleton's scale.
                            slot.Attachment = region.ToRegionAttachment(
                                namesprite[GameManager.idSkin][id],
                                scale
                            );
                        }

                        id++;
                    }
                }
            }
            else
            {
                atlasAsset = Resources.Load("AtlasClothes/" + 0) as AtlasAsset;
                SkeletonRenderer skeletonRenderer = GetComponent<SkeletonRenderer>();
                atlas = atlasAsset.GetAtlas();
                // Unlike the other path, this loop has no eight-pair limit and clears every listed
                // slot.
                foreach (var pair in attachments)
                {
                    Slot slot = skeletonRenderer.Skeleton.FindSlot(pair.slot1);
                    slot.Attachment = null;
                }
            }
        }

        /// <summary>
        /// Same pass as Equipment, but for an explicit id, without the negative case and without
        /// reading or writing GameManager.idSkin. idSkin must be 0–7. idSkin 2 sets positions 0, 3
        /// and 5 and clears 1, 2, 4, 6 and 7; idSkin 4 sets every position except 1 and 5.
        /// </summary>
        public void TryEquipment(int idSkin)
        {
            atlasAsset = Resources.Load("AtlasClothes/" + idSkin) as AtlasAsset;
            SkeletonRenderer skeletonRenderer = GetComponent<SkeletonRenderer>();
            float scale = skeletonRenderer.skeletonDataAsset.scale;
            atlas = atlasAsset.GetAtlas();
            id = 0;
            foreach (var pair in attachments)
            {
                Slot slot = skeletonRenderer.skeleton.FindSlot(pair.slot1);
                if (id < 8)
                {
                    if (namesprite[idSkin][id] == "Null")
                    {
                        slot.Attachment = null;
                    }
                    else
                    {
                        AtlasRegion region = atlas.FindRegion(namesprite[idSkin][id]);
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
