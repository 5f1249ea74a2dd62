/*
 * Rebuilds the weapon attachments of a Spine skeleton from atlasAsset every frame, choosing a
 * region tier from the player's weapon level.
 */
using UnityEngine;
using Spine;
using Spine.Unity.Modules.AttachmentTools;
using Spine.Unity;

namespace Spine
{
    public class EquipmentWeapon : MonoBehaviour
    {
        public int typeOfWeapon;
        public AtlasAsset atlasAsset;
        public SlotRegionPair[] attachments;
        private int id;
        private Atlas atlas;

        [System.Serializable]
        public class SlotRegionPair
        {
            [SpineSlot("", "", false, true)]
            public string slot1;

            [SpineAtlasRegion("")] public string[] region;
        }

        [SerializeField] protected bool inheritProperties = true;


        void Update()
        {
            changeWeapon();
        }

        public void changeWeapon()
        {
            atlas = atlasAsset.GetAtlas();
            var atlasAttachmentLoader = new AtlasAttachmentLoader(atlas);
            SkeletonAnimation skeletonRenderer = GetComponent<SkeletonAnimation>();
            float scale = skeletonRenderer.skeletonDataAsset.scale;
            // Integer division gives one tier per five levels: levels 0–4 give 0, and level 12
            // gives 2. Every region array needs at least id + 1 names.
            id = GameManager.levelWeapon[typeOfWeapon] / 5;
            foreach (SlotRegionPair pair in attachments)
            {
                RegionAttachment ra = atlasAttachmentLoader.NewRegionAttachment(null, pair.region[id],
                    pair.region[id]);
                ra.Width = ra.RegionOriginalWidth * scale;
                ra.Height = ra.RegionOriginalHeight * scale;
                ra.SetColor(Color.white);
                // The size was set from the region's original pixels times the skeleton scale;
                // UpdateOffset recomputes the corner offsets from that new size.
                ra.UpdateOffset();

                Slot slot = skeletonRenderer.skeleton.FindSlot(pair.slot1);
                slot.Attachment = ra;
            }
        }
    }
}
