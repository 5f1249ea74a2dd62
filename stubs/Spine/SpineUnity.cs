// Stand-in for spine-unity (Spine.Unity, Spine.Unity.Modules, Spine.Unity.Modules.AttachmentTools): placeholder
// skeleton data and atlas assets, SkeletonRenderer/SkeletonAnimation playing on the frame loop, SkeletonRagdoll2D.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>Placeholder skeleton data: the layout code adds the animations (with their events) and slots.</summary>
    public class SkeletonDataAsset : ScriptableObject
    {
        public float scale = 1f;
        readonly SkeletonData skeletonData = new SkeletonData();

        /// <summary>Adds (or replaces) an animation of that duration with events (name, time).</summary>
        public SkeletonDataAsset AddAnimation(string name, float duration, params (string name, float time)[] events)
        {
            Spine.Animation animation = new Spine.Animation(name, duration);
            foreach (var e in events)
            {
                EventData eventData = skeletonData.FindEvent(e.name);
                if (eventData == null) skeletonData.Events.Add(eventData = new EventData(e.name));
                animation.events.Add(new Spine.Event(e.time, eventData));
            }
            animation.events.Sort((x, y) => x.Time.CompareTo(y.Time));
            skeletonData.Animations.RemoveAll(a => a.Name == name);
            skeletonData.Animations.Add(animation);
            return this;
        }

        public SkeletonDataAsset AddSlot(string name)
        {
            if (skeletonData.FindSlot(name) == null) skeletonData.Slots.Add(new SlotData(skeletonData.Slots.Count, name));
            return this;
        }

        public SkeletonData GetSkeletonData(bool quiet)
        {
            return skeletonData;
        }
    }

    /// <summary>Placeholder atlas: the layout code adds the region names.</summary>
    public class AtlasAsset : ScriptableObject
    {
        readonly Atlas atlas = new Atlas();

        public AtlasAsset AddRegion(string name)
        {
            if (atlas.FindRegion(name) == null) atlas.regions.Add(new AtlasRegion { name = name });
            return this;
        }

        public Atlas GetAtlas()
        {
            return atlas;
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        Skeleton skeletonInstance;
        protected bool valid;

        /// <summary>The skeleton, built from skeletonDataAsset on first need.</summary>
        public Skeleton skeleton { get { Initialize(false); return skeletonInstance; } }
        public Skeleton Skeleton { get { return skeleton; } }

        public virtual void Awake()
        {
            Initialize(false);
        }

        /// <summary>Builds the skeleton from skeletonDataAsset (again when overwrite); no data leaves it invalid.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            valid = false;
            skeletonInstance = null;
            if (skeletonDataAsset == null) return;
            skeletonInstance = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
            valid = true;
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [SerializeField] protected string _animationName;
        public bool loop;
        public float timeScale = 1;
        Spine.AnimationState stateInstance;

        /// <summary>The animation state, built from skeletonDataAsset on first need.</summary>
        public Spine.AnimationState state { get { Initialize(false); return stateInstance; } }
        public Spine.AnimationState AnimationState { get { return state; } }

        /// <summary>Name of the animation playing on track 0; setting it plays that animation with `loop`
        /// (unless it is already playing with that loop value).</summary>
        public string AnimationName
        {
            get
            {
                if (!valid) return _animationName;
                TrackEntry entry = stateInstance.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
            set
            {
                // Before initialization only the name is kept (like the inspector field): Awake or the first
                // use of state/skeleton plays it with the loop value set by then.
                if (valid && _animationName == value)
                {
                    TrackEntry entry = stateInstance.GetCurrent(0);
                    if (entry != null && entry.Loop == loop) return;
                }
                _animationName = value;
                if (!valid) return;
                if (string.IsNullOrEmpty(value)) stateInstance.ClearTrack(0);
                else stateInstance.SetAnimation(0, value, loop);
            }
        }

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            stateInstance = null;
            base.Initialize(overwrite);
            if (!valid) return;
            stateInstance = new Spine.AnimationState(skeletonDataAsset.GetSkeletonData(false));
            if (!string.IsNullOrEmpty(_animationName)) stateInstance.SetAnimation(0, _animationName, loop);
        }

        void Update()
        {
            Initialize(false);
            if (!valid) return;
            stateInstance.Update(Time.deltaTime * timeScale);
        }
    }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Slot slot, Color color)
        {
            slot.R = color.r; slot.G = color.g; slot.B = color.b; slot.A = color.a;
        }

        public static void SetColor(this RegionAttachment attachment, Color color)
        {
            attachment.R = color.r; attachment.G = color.g; attachment.B = color.b; attachment.A = color.a;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineSlot : Attribute
    {
        public SpineSlot(string startsWith = "", string dataField = "", bool containsBoundingBoxes = false, bool includeNone = true) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAtlasRegion : Attribute
    {
        public SpineAtlasRegion(string atlasAssetField = "") { }
    }
}

namespace Spine.Unity.Modules
{
    /// <summary>Ragdoll: Apply() hands the skeleton to a physics body (RootRigidbody) that callers can push.</summary>
    public class SkeletonRagdoll2D : MonoBehaviour
    {
        public float gravityScale = 1;
        GameObject ragdollRoot;

        public Rigidbody2D RootRigidbody { get; private set; }
        public Rigidbody2D[] RigidbodyArray { get { return RootRigidbody == null ? new Rigidbody2D[0] : new[] { RootRigidbody }; } }
        public bool IsActive { get; private set; }

        /// <summary>Creates the ragdoll body under this object, at its position, with gravityScale.</summary>
        public void Apply()
        {
            if (IsActive) Remove();
            ragdollRoot = new GameObject("RagdollRoot");
            ragdollRoot.transform.SetParent(transform, false);
            RootRigidbody = ragdollRoot.AddComponent<Rigidbody2D>();
            RootRigidbody.gravityScale = gravityScale;
            IsActive = true;
        }

        public void Remove()
        {
            if (ragdollRoot != null) Destroy(ragdollRoot);
            ragdollRoot = null;
            RootRigidbody = null;
            IsActive = false;
        }

        void Update()
        {
            // A gravityScale set after Apply reaches the body.
            if (RootRigidbody != null) RootRigidbody.gravityScale = gravityScale;
        }
    }
}

namespace Spine.Unity.Modules.AttachmentTools
{
    public static class AttachmentRegionExtensions
    {
        /// <summary>A region attachment named attachmentName showing the region, sized region pixels * scale.</summary>
        public static RegionAttachment ToRegionAttachment(this AtlasRegion region, string attachmentName, float scale = 0.01f, float rotation = 0f)
        {
            if (string.IsNullOrEmpty(attachmentName)) throw new ArgumentException("attachmentName can't be null or empty.", "attachmentName");
            if (region == null) throw new ArgumentNullException("region");
            RegionAttachment attachment = new RegionAttachment(attachmentName, region);
            attachment.Rotation = rotation;
            attachment.Width = region.originalWidth * scale;
            attachment.Height = region.originalHeight * scale;
            attachment.SetColor(Color.white);
            attachment.UpdateOffset();
            return attachment;
        }
    }
}
