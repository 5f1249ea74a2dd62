// Stand-in for the Spine runtime (spine-csharp, namespace Spine): placeholder skeleton data, an AnimationState
// that plays named animations for their durations and raises their events and Complete, slots, atlas regions.
using System;
using System.Collections.Generic;

namespace Spine
{
    /// <summary>
    /// An animation here is only a name, a duration and its events; it has no timelines, so playing
    /// it poses no bones, slots or attachments, unlike Spine's Animation, whose timelines do that
    /// when applied.
    /// </summary>
    public class Animation
    {
        public readonly string name;
        internal readonly List<Event> events = new List<Event>();   // sorted by time

        public Animation(string name, float duration)
        {
            if (name == null) throw new ArgumentNullException("name");
            this.name = name;
            Duration = duration;
        }

        public string Name { get { return name; } }
        public float Duration { get; set; }
        public override string ToString() { return name; }
    }

    public class EventData
    {
        public readonly string name;
        public EventData(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            this.name = name;
        }
        public string Name { get { return name; } }
        public int Int { get; set; }
        public float Float { get; set; }
        public string String { get; set; }
        public override string ToString() { return name; }
    }

    public class Event
    {
        public readonly EventData data;
        public readonly float time;

        public Event(float time, EventData data)
        {
            if (data == null) throw new ArgumentNullException("data");
            this.time = time;
            this.data = data;
            Int = data.Int;
            Float = data.Float;
            String = data.String;
        }

        public EventData Data { get { return data; } }
        public float Time { get { return time; } }
        public int Int { get; set; }
        public float Float { get; set; }
        public string String { get; set; }
        public override string ToString() { return data.name; }
    }

    public class TrackEntry
    {
        public readonly Animation animation;
        internal TrackEntry next;
        internal float animationLast = -1, trackLast = -1;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            this.animation = animation;
            Loop = loop;
            TimeScale = 1;
        }

        public Animation Animation { get { return animation; } }
        public int TrackIndex { get; private set; }
        public bool Loop { get; set; }
        public float TimeScale { get; set; }
        public float TrackTime { get; set; }
        public float Delay { get; set; }
        public TrackEntry Next { get { return next; } }

        /// <summary>Time within the animation: wraps when looping, stays at the end otherwise.</summary>
        public float AnimationTime
        {
            get
            {
                float duration = animation.Duration;
                if (Loop) return duration == 0 ? 0 : TrackTime % duration;
                return Math.Min(TrackTime, duration);
            }
        }

        public bool IsComplete { get { return TrackTime >= animation.Duration; } }
        public override string ToString() { return animation.name; }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        /// <summary>
        /// Spine's AnimationState also raises Interrupt and Dispose; here an entry replaced by
        /// SetAnimation gets only End, and queued entries dropped by SetAnimation or ClearTrack get
        /// no event at all.
        /// </summary>
        public event TrackEntryDelegate Start, End, Complete;
        public event TrackEntryEventDelegate Event;

        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        /// <summary>
        /// Spine builds an AnimationState from an AnimationStateData, which also holds the mix
        /// durations between animations; this stub takes the SkeletonData itself and never mixes,
        /// so a new entry replaces the old one at once.
        /// </summary>
        public AnimationState(SkeletonData data)
        {
            if (data == null) throw new ArgumentNullException("data");
            this.data = data;
            TimeScale = 1;
        }

        public float TimeScale { get; set; }
        public SkeletonData SkeletonData { get { return data; } }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, "animationName");
            return SetAnimation(trackIndex, animation, loop);
        }

        /// <summary>Replaces the track's current entry (and drops its queue) with the animation from its start.</summary>
        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            if (animation == null) throw new ArgumentNullException("animation");
            TrackEntry current = Expand(trackIndex);
            TrackEntry entry = new TrackEntry(trackIndex, animation, loop);
            tracks[trackIndex] = entry;
            if (current != null)
            {
                current.next = null;
                if (End != null) End(current);
            }
            if (Start != null) Start(entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Animation animation = data.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, "animationName");
            return AddAnimation(trackIndex, animation, loop, delay);
        }

        /// <summary>Queues the animation after the track's last entry; delay &lt;= 0 means when that entry ends.</summary>
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            if (animation == null) throw new ArgumentNullException("animation");
            TrackEntry last = Expand(trackIndex);
            if (last == null)
            {
                TrackEntry first = SetAnimation(trackIndex, animation, loop);
                first.Delay = delay;
                return first;
            }
            while (last.next != null) last = last.next;
            TrackEntry entry = new TrackEntry(trackIndex, animation, loop);
            last.next = entry;
            // Spine also subtracts the mix duration from this delay; with no mixes here, the
            // queued entry starts exactly when the last one ends or finishes its current loop.
            if (delay <= 0)
            {
                float duration = last.animation.Duration;
                if (duration != 0)
                    delay += last.Loop ? duration * (1 + (int)(last.TrackTime / duration)) : Math.Max(duration, last.TrackTime);
                else
                    delay = last.TrackTime;
            }
            entry.Delay = delay;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null) return;
            tracks[trackIndex] = null;
            current.next = null;
            if (End != null) End(current);
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
        }

        /// <summary>Advances every track by delta (times TimeScale and each entry's TimeScale), raising the
        /// events passed and Complete at the end of each loop, then starts queued entries that are due.</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null) continue;
                float d = delta * current.TimeScale;
                if (current.Delay > 0)
                {
                    current.Delay -= d;
                    if (current.Delay > 0) continue;
                    d = -current.Delay;
                    current.Delay = 0;
                }
                current.TrackTime += d;
                // Event and Complete are raised right here during Update; in Spine they come from
                // Apply, which poses the skeleton and which this stub does not have.
                Raise(current);
                TrackEntry next = current.next;
                if (tracks[i] == current && next != null && current.TrackTime >= next.Delay)
                {
                    next.TrackTime = current.TrackTime - next.Delay;
                    next.Delay = 0;
                    current.next = null;
                    tracks[i] = next;
                    if (End != null) End(current);
                    if (Start != null) Start(next);
                }
            }
        }

        void Raise(TrackEntry entry)
        {
            float duration = entry.animation.Duration;
            float last = entry.animationLast, time = entry.AnimationTime;
            List<Event> events = entry.animation.events;
            var before = new List<Event>();
            var after = new List<Event>();
            bool complete;
            if (entry.Loop)
            {
                complete = duration > 0 && entry.trackLast % duration > time;
                foreach (Event e in events)
                {
                    if (!complete) { if (e.time > last && e.time <= time) before.Add(e); }
                    else if (e.time > last && e.time <= duration) before.Add(e);
                    else if (e.time >= 0 && e.time <= time) after.Add(e);
                }
            }
            else
            {
                complete = time >= duration && last < duration;
                foreach (Event e in events)
                    if (e.time > last && e.time <= time) before.Add(e);
            }
            entry.animationLast = time;
            entry.trackLast = entry.TrackTime;
            foreach (Event e in before) if (Event != null) Event(entry, e);
            if (complete && Complete != null) Complete(entry);
            foreach (Event e in after) if (Event != null) Event(entry, e);
        }

        TrackEntry Expand(int index)
        {
            if (index < 0) throw new ArgumentOutOfRangeException("trackIndex");
            while (tracks.Count <= index) tracks.Add(null);
            return tracks[index];
        }
    }

    public class SlotData
    {
        public SlotData(int index, string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            Index = index;
            Name = name;
        }
        public int Index { get; private set; }
        public string Name { get; private set; }
        public override string ToString() { return Name; }
    }

    public class SkeletonData
    {
        public string Name { get; set; }
        public List<Animation> Animations { get; } = new List<Animation>();
        public List<SlotData> Slots { get; } = new List<SlotData>();
        public List<EventData> Events { get; } = new List<EventData>();

        public Animation FindAnimation(string animationName)
        {
            if (animationName == null) throw new ArgumentNullException("animationName");
            foreach (Animation a in Animations) if (a.name == animationName) return a;
            return null;
        }

        public SlotData FindSlot(string slotName)
        {
            if (slotName == null) throw new ArgumentNullException("slotName");
            foreach (SlotData s in Slots) if (s.Name == slotName) return s;
            return null;
        }

        public EventData FindEvent(string eventDataName)
        {
            if (eventDataName == null) throw new ArgumentNullException("eventDataName");
            foreach (EventData e in Events) if (e.name == eventDataName) return e;
            return null;
        }
    }

    public class Slot
    {
        public Slot(SlotData data)
        {
            if (data == null) throw new ArgumentNullException("data");
            Data = data;
            R = G = B = A = 1;
        }
        public SlotData Data { get; private set; }
        public Attachment Attachment { get; set; }
        public float R { get; set; }
        public float G { get; set; }
        public float B { get; set; }
        public float A { get; set; }
        public override string ToString() { return Data.Name; }
    }

    /// <summary>
    /// A skeleton here has colour, flip flags and slots but no bones, so there is no
    /// UpdateWorldTransform as in Spine's Skeleton.
    /// </summary>
    public class Skeleton
    {
        public float r = 1, g = 1, b = 1, a = 1;
        public bool flipX, flipY;

        public Skeleton(SkeletonData data)
        {
            if (data == null) throw new ArgumentNullException("data");
            Data = data;
            Slots = new List<Slot>();
            foreach (SlotData slotData in data.Slots) Slots.Add(new Slot(slotData));
        }

        public SkeletonData Data { get; private set; }
        public List<Slot> Slots { get; private set; }
        public float R { get { return r; } set { r = value; } }
        public float G { get { return g; } set { g = value; } }
        public float B { get { return b; } set { b = value; } }
        public float A { get { return a; } set { a = value; } }
        public bool FlipX { get { return flipX; } set { flipX = value; } }
        public bool FlipY { get { return flipY; } set { flipY = value; } }

        /// <summary>The slot of that name, or null when the skeleton has none.</summary>
        public Slot FindSlot(string slotName)
        {
            if (slotName == null) throw new ArgumentNullException("slotName");
            foreach (Slot slot in Slots) if (slot.Data.Name == slotName) return slot;
            return null;
        }
    }

    public class Skin
    {
        public Skin(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class AtlasRegion
    {
        public string name;
        public int width = 1, height = 1, originalWidth = 1, originalHeight = 1;
        public float offsetX, offsetY;
        public override string ToString() { return name; }
    }

    /// <summary>
    /// Regions are put straight into this list here; Spine's Atlas reads them, with their pages and
    /// textures, from an atlas file.
    /// </summary>
    public class Atlas
    {
        internal readonly List<AtlasRegion> regions = new List<AtlasRegion>();

        /// <summary>The region of that name, or null.</summary>
        public AtlasRegion FindRegion(string name)
        {
            foreach (AtlasRegion region in regions) if (region.name == name) return region;
            return null;
        }
    }

    public abstract class Attachment
    {
        protected Attachment(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            Name = name;
        }
        public string Name { get; private set; }
        public override string ToString() { return Name; }
    }

    public class RegionAttachment : Attachment
    {
        public RegionAttachment(string name) : base(name)
        {
            ScaleX = ScaleY = 1;
            R = G = B = A = 1;
            Offset = new float[8];
        }

        /// <summary>An attachment showing the region, with the region's size and trim.</summary>
        public RegionAttachment(string name, AtlasRegion region) : this(name)
        {
            Path = region.name;
            RendererObject = region;
            RegionOffsetX = region.offsetX;
            RegionOffsetY = region.offsetY;
            RegionWidth = region.width;
            RegionHeight = region.height;
            RegionOriginalWidth = region.originalWidth;
            RegionOriginalHeight = region.originalHeight;
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; }
        public float ScaleY { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float R { get; set; }
        public float G { get; set; }
        public float B { get; set; }
        public float A { get; set; }
        public string Path { get; set; }
        public object RendererObject { get; set; }
        public float RegionOffsetX { get; set; }
        public float RegionOffsetY { get; set; }
        public float RegionWidth { get; set; }
        public float RegionHeight { get; set; }
        public float RegionOriginalWidth { get; set; }
        public float RegionOriginalHeight { get; set; }
        /// <summary>Corner offsets (x1, y1, ... x4, y4) of the quad, set by UpdateOffset.</summary>
        public float[] Offset { get; private set; }

        /// <summary>Recomputes the quad corners from the size, scale, rotation and the region's trim.</summary>
        public void UpdateOffset()
        {
            float sx = RegionOriginalWidth == 0 ? 0 : Width / RegionOriginalWidth * ScaleX;
            float sy = RegionOriginalHeight == 0 ? 0 : Height / RegionOriginalHeight * ScaleY;
            float x1 = -Width / 2 * ScaleX + RegionOffsetX * sx;
            float y1 = -Height / 2 * ScaleY + RegionOffsetY * sy;
            float x2 = x1 + RegionWidth * sx;
            float y2 = y1 + RegionHeight * sy;
            double rad = Rotation * Math.PI / 180;
            float cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad);
            float[] xs = { x1, x1, x2, x2 }, ys = { y1, y2, y2, y1 };
            for (int i = 0; i < 4; i++)
            {
                Offset[i * 2] = xs[i] * cos - ys[i] * sin + X;
                Offset[i * 2 + 1] = xs[i] * sin + ys[i] * cos + Y;
            }
        }
    }

    public class AtlasAttachmentLoader
    {
        readonly Atlas[] atlasArray;

        public AtlasAttachmentLoader(params Atlas[] atlasArray)
        {
            if (atlasArray == null) throw new ArgumentNullException("atlasArray");
            this.atlasArray = atlasArray;
        }

        /// <summary>An attachment showing the region at path; throws when no atlas holds it.</summary>
        public RegionAttachment NewRegionAttachment(Skin skin, string name, string path)
        {
            AtlasRegion region = null;
            foreach (Atlas atlas in atlasArray)
            {
                region = atlas.FindRegion(path);
                if (region != null) break;
            }
            if (region == null)
                throw new ArgumentException("Region not found in atlas: " + path + " (region attachment: " + name + ")");
            return new RegionAttachment(name, region);
        }
    }
}
