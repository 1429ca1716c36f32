// Stand-in for the Spine runtime's AnimationState (namespace Spine): tracks each playing one animation
// (SetAnimation), moved on by Update(delta). As time passes it fires Event at each event's time and Complete at the
// end of each loop (once, for an animation that doesn't loop, which then holds its last pose); Apply puts the
// skeleton's bones where the playing animations key them. A handler may set another animation on the track: the
// replaced entry fires nothing more.
using System;
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class TrackEntry
    {
        internal float lastTime;
        internal bool fresh = true;
        internal bool completed;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
        }

        public int TrackIndex { get; private set; }
        public Animation Animation { get; private set; }
        public bool Loop { get; set; }
        /// <summary>Seconds played on the track (loops included).</summary>
        public float TrackTime { get; set; }
        public float TimeScale { get; set; } = 1f;

        /// <summary>The time in the animation now: TrackTime wrapped by loops, or held at the end.</summary>
        public float AnimationTime
        {
            get
            {
                float d = Animation.Duration;
                if (d <= 0) return 0;
                if (Loop) return TrackTime % d;
                return Math.Min(TrackTime, d);
            }
        }

        public event TrackEntryDelegate Complete;

        internal void OnComplete() { Complete?.Invoke(this); }

        public override string ToString() => Animation.Name;
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> _tracks = new Dictionary<int, TrackEntry>();

        public AnimationState(SkeletonData data) { Data = data; }

        public SkeletonData Data { get; private set; }
        public float TimeScale { get; set; } = 1f;

        public event TrackEntryEventDelegate Event;
        public event TrackEntryDelegate Complete;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = Data.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            return SetAnimation(trackIndex, animation, loop);
        }

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            TrackEntry entry = new TrackEntry(trackIndex, animation, loop);
            _tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex) => _tracks.TryGetValue(trackIndex, out TrackEntry e) ? e : null;

        /// <summary>Moves every track on by delta seconds (times the state's and the entry's TimeScale) and fires the
        /// events and completions passed on the way, in time order.</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            List<int> indexes = new List<int>(_tracks.Keys);
            indexes.Sort();
            foreach (int index in indexes)
            {
                if (!_tracks.TryGetValue(index, out TrackEntry entry)) continue;
                float from = entry.fresh ? entry.TrackTime : entry.lastTime;
                bool inclusive = entry.fresh;
                entry.fresh = false;
                entry.TrackTime += delta * entry.TimeScale;
                entry.lastTime = entry.TrackTime;
                Fire(entry, from, entry.TrackTime, inclusive);
            }
        }

        void Fire(TrackEntry entry, float from, float to, bool inclusive)
        {
            float d = entry.Animation.Duration;
            List<Event> events = entry.Animation.events;
            if (!entry.Loop || d <= 0)
            {
                if (entry.completed) return;
                float end = Math.Min(to, Math.Max(d, 0));
                foreach (Event e in events)
                {
                    if (e.Time > end) break;
                    if (e.Time < from || (e.Time == from && !inclusive)) continue;
                    if (!Raise(entry, e)) return;
                }
                if (to >= d)
                {
                    entry.completed = true;
                    entry.OnComplete();
                    if (GetCurrent(entry.TrackIndex) != entry) return;
                    Complete?.Invoke(entry);
                }
                return;
            }
            for (int loop = (int)Math.Floor(from / d); loop * d <= to; loop++)
            {
                float start = loop * d;
                foreach (Event e in events)
                {
                    float t = start + e.Time;
                    if (t > to) break;
                    if (t < from || (t == from && !inclusive)) continue;
                    if (!Raise(entry, e)) return;
                }
                float loopEnd = start + d;
                if (loopEnd > from && loopEnd <= to)
                {
                    entry.OnComplete();
                    if (GetCurrent(entry.TrackIndex) != entry) return;
                    Complete?.Invoke(entry);
                    if (GetCurrent(entry.TrackIndex) != entry) return;
                }
            }
        }

        /// <summary>Fires one event; false when a handler has replaced the entry.</summary>
        bool Raise(TrackEntry entry, Event e)
        {
            Event?.Invoke(entry, e);
            return GetCurrent(entry.TrackIndex) == entry;
        }

        /// <summary>Puts the skeleton's bones at the setup pose moved by the playing animations' keys (higher tracks last).</summary>
        public void Apply(Skeleton skeleton)
        {
            skeleton.SetBonesToSetupPose();
            List<int> indexes = new List<int>(_tracks.Keys);
            indexes.Sort();
            foreach (int index in indexes)
            {
                TrackEntry entry = _tracks[index];
                if (entry.Animation.boneKeys.Count == 0) continue;
                float time = entry.AnimationTime;
                foreach (Bone bone in skeleton.Bones)
                {
                    var p = entry.Animation.BonePosition(bone.Data.Name, time);
                    if (p == null) continue;
                    bone.WorldX = p.Value.x;
                    bone.WorldY = p.Value.y;
                }
            }
        }
    }
}
