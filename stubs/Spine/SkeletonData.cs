// Stand-in for the Spine runtime's skeleton data and its loader (namespace Spine): SkeletonData (bones, slots,
// events, animations), and the Skeleton / Bone / Slot made from it. Nothing is drawn, so a skeleton description
// holds only what the game's code reads: animation names and lengths, event names and times, bone positions
// (with optional keyed moves during an animation) and slots with their attachment.
//
// Skeleton description: Resources/spine/<key>.json (loaded as Resources.Load<TextAsset>("spine/<key>") and given
// to SkeletonDataAsset.CreateRuntimeInstance), plain JSON:
// {
//   "bones": [ { "name": "hurt", "x": 0, "y": 120 } ],            // setup position in the skeleton's space: pixels,
//                                                                 // y up, times the asset's scale; x, y default 0
//   "slots": [ { "name": "weapon", "attachment": "sword1" } ],      // "attachment" (setup) optional; no art, so any
//                                                                 // attachment name may be set on a slot
//   "animations": {
//     "atk1": {
//       "duration": 0.8,                                          // seconds
//       "events": [ { "name": "attack", "time": 0.3 } ],           // optional
//       "bones": { "locus1": [ { "time": 0, "x": 0, "y": 0 },      // optional: a bone's position keys during the
//                               { "time": 0.8, "x": 0, "y": 1800 } ] }   // animation, linear between keys
//     }
//   }
// }
// A missing description gives no skeleton data (SkeletonDataAsset logs an error and GetSkeletonData returns null, as
// Spine does); an unknown animation name, bone or slot throws as Spine does.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Spine
{
    public class BoneData
    {
        internal BoneData(string name, float x, float y) { Name = name; X = x; Y = y; }
        public string Name { get; private set; }
        public float X { get; private set; }
        public float Y { get; private set; }
    }

    public class SlotData
    {
        internal SlotData(string name, string attachmentName) { Name = name; AttachmentName = attachmentName; }
        public string Name { get; private set; }
        public string AttachmentName { get; private set; }
    }

    public class EventData
    {
        internal EventData(string name) { Name = name; }
        public string Name { get; private set; }
        public override string ToString() => Name;
    }

    public class Event
    {
        internal Event(float time, EventData data) { Time = time; Data = data; }
        public EventData Data { get; private set; }
        /// <summary>The event's time in its animation, in seconds.</summary>
        public float Time { get; private set; }
        public override string ToString() => Data.Name;
    }

    public class Animation
    {
        internal readonly List<Event> events = new List<Event>();
        internal readonly Dictionary<string, List<(float time, float x, float y)>> boneKeys = new Dictionary<string, List<(float, float, float)>>();

        internal Animation(string name, float duration) { Name = name; Duration = duration; }

        public string Name { get; private set; }
        public float Duration { get; private set; }

        /// <summary>The keyed position of a bone at this time of the animation, or null when the animation doesn't move it.</summary>
        internal (float x, float y)? BonePosition(string bone, float time)
        {
            if (!boneKeys.TryGetValue(bone, out var keys) || keys.Count == 0) return null;
            if (time <= keys[0].time) return (keys[0].x, keys[0].y);
            for (int i = 1; i < keys.Count; i++)
            {
                if (time > keys[i].time) continue;
                var a = keys[i - 1];
                var b = keys[i];
                float t = b.time > a.time ? (time - a.time) / (b.time - a.time) : 1f;
                return (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
            }
            var last = keys[keys.Count - 1];
            return (last.x, last.y);
        }
    }

    public class SkeletonData
    {
        internal readonly List<BoneData> bones = new List<BoneData>();
        internal readonly List<SlotData> slots = new List<SlotData>();
        internal readonly List<EventData> events = new List<EventData>();
        internal readonly List<Animation> animations = new List<Animation>();

        public string Name { get; internal set; }

        public Animation FindAnimation(string animationName) => animations.Find(a => a.Name == animationName);
        public BoneData FindBone(string boneName) => bones.Find(b => b.Name == boneName);
        public EventData FindEvent(string eventName) => events.Find(e => e.Name == eventName);
    }

    /// <summary>Reads a skeleton description (see the top of this file).</summary>
    public class SkeletonJson
    {
        public SkeletonJson() { }

        /// <summary>The factor every position is multiplied by.</summary>
        public float Scale { get; set; } = 1f;

        public SkeletonData ReadSkeletonData(string json, string name)
        {
            SkeletonData data = new SkeletonData { Name = name };
            using JsonDocument doc = JsonDocument.Parse(json);
            JsonElement root = doc.RootElement;
            if (root.TryGetProperty("bones", out JsonElement bones))
                foreach (JsonElement b in bones.EnumerateArray())
                    data.bones.Add(new BoneData(b.GetProperty("name").GetString(), Num(b, "x") * Scale, Num(b, "y") * Scale));
            if (root.TryGetProperty("slots", out JsonElement slots))
                foreach (JsonElement s in slots.EnumerateArray())
                    data.slots.Add(new SlotData(s.GetProperty("name").GetString(),
                        s.TryGetProperty("attachment", out JsonElement a) && a.ValueKind == JsonValueKind.String ? a.GetString() : null));
            if (root.TryGetProperty("animations", out JsonElement animations))
            {
                foreach (JsonProperty p in animations.EnumerateObject())
                {
                    Animation animation = new Animation(p.Name, Num(p.Value, "duration"));
                    if (p.Value.TryGetProperty("events", out JsonElement events))
                    {
                        foreach (JsonElement e in events.EnumerateArray())
                        {
                            string eventName = e.GetProperty("name").GetString();
                            EventData eventData = data.FindEvent(eventName);
                            if (eventData == null) data.events.Add(eventData = new EventData(eventName));
                            animation.events.Add(new Event(Num(e, "time"), eventData));
                        }
                        animation.events.Sort((x, y) => x.Time.CompareTo(y.Time));
                    }
                    if (p.Value.TryGetProperty("bones", out JsonElement boneKeys))
                    {
                        foreach (JsonProperty bk in boneKeys.EnumerateObject())
                        {
                            if (data.FindBone(bk.Name) == null) throw new Exception("Bone not found: " + bk.Name + " (animation " + p.Name + ")");
                            var keys = new List<(float, float, float)>();
                            foreach (JsonElement k in bk.Value.EnumerateArray())
                                keys.Add((Num(k, "time"), Num(k, "x") * Scale, Num(k, "y") * Scale));
                            keys.Sort((x, y) => x.Item1.CompareTo(y.Item1));
                            animation.boneKeys[bk.Name] = keys;
                        }
                    }
                    data.animations.Add(animation);
                }
            }
            return data;
        }

        static float Num(JsonElement e, string name) =>
            e.TryGetProperty(name, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : 0f;
    }

    public class Bone
    {
        internal Bone(BoneData data) { Data = data; WorldX = data.X; WorldY = data.Y; }
        public BoneData Data { get; private set; }
        /// <summary>The bone's position in the skeleton's space (pixels, y up).</summary>
        public float WorldX { get; internal set; }
        public float WorldY { get; internal set; }
    }

    public class Slot
    {
        internal Slot(SlotData data) { Data = data; AttachmentName = data.AttachmentName; }
        public SlotData Data { get; private set; }
        /// <summary>The name of the attachment the slot shows, or null when it shows none.</summary>
        internal string AttachmentName { get; set; }
    }

    /// <summary>One instance of a skeleton: its bones' current positions, its slots' attachments and its colour's alpha.</summary>
    public class Skeleton
    {
        internal object owner;

        public Skeleton(SkeletonData data)
        {
            Data = data;
            Bones = data.bones.ConvertAll(b => new Bone(b));
            Slots = data.slots.ConvertAll(s => new Slot(s));
        }

        public SkeletonData Data { get; private set; }
        public List<Bone> Bones { get; private set; }
        public List<Slot> Slots { get; private set; }
        public float A { get; set; } = 1f;

        public Bone FindBone(string boneName) => Bones.Find(b => b.Data.Name == boneName);
        public Slot FindSlot(string slotName) => Slots.Find(s => s.Data.Name == slotName);

        /// <summary>Shows that attachment (null: none) on the slot.</summary>
        public void SetAttachment(string slotName, string attachmentName)
        {
            Slot slot = FindSlot(slotName);
            if (slot == null) throw new Exception("Slot not found: " + slotName);
            slot.AttachmentName = attachmentName;
        }

        /// <summary>Bones back to their setup positions.</summary>
        public void SetBonesToSetupPose()
        {
            foreach (Bone b in Bones)
            {
                b.WorldX = b.Data.X;
                b.WorldY = b.Data.Y;
            }
        }
    }
}
