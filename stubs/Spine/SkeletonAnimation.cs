// Stand-in for spine-unity (namespace Spine.Unity): SkeletonDataAsset (a skeleton description and its scale),
// SkeletonRenderer (the component holding a Skeleton; nothing is drawn, its MeshRenderer only carries the sorting
// layer) and SkeletonAnimation, the MonoBehaviour whose Update moves its AnimationState by Time.deltaTime * timeScale
// and poses the skeleton. The game's runtime added members to SkeletonAnimation, kept here: graph / wrapper (the
// FairyGUI GGraph showing it), ownsSkeletonData, setAnimation, runHideActionByAnimation, setAttachment, getBonePosition.
// Positions: a skeleton's space is pixels with y up, its origin at the graph's origin; getBonePosition maps a bone
// through the graph ((WorldX, -WorldY) in the graph's space) into the asked object's space.
// A copy of a SkeletonAnimation's GameObject (a pool's Instantiate) makes its own Skeleton and AnimationState from
// the same SkeletonDataAsset the first time it is used.
using System;
using FairyGUI;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : UnityEngine.Object
    {
        SkeletonData _skeletonData;

        public TextAsset skeletonJSON;
        public float scale = 0.01f;

        /// <summary>An asset made at run time from a skeleton description (the text of Resources/spine/&lt;key&gt;.json).</summary>
        public static SkeletonDataAsset CreateRuntimeInstance(TextAsset skeletonDataFile, float scale = 0.01f)
        {
            SkeletonDataAsset asset = new SkeletonDataAsset { skeletonJSON = skeletonDataFile, scale = scale };
            asset.name = skeletonDataFile != null ? skeletonDataFile.name + "_SkeletonData" : "SkeletonData";
            return asset;
        }

        /// <summary>The skeleton data, read once; null (and an error logged unless quiet) when there is no description.</summary>
        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (_skeletonData != null) return _skeletonData;
            if (skeletonJSON == null)
            {
                if (!quiet) Debug.LogError("Skeleton JSON file not set for SkeletonData asset: " + name);
                return null;
            }
            SkeletonJson json = new SkeletonJson { Scale = scale };
            _skeletonData = json.ReadSkeletonData(skeletonJSON.text, skeletonJSON.name);
            return _skeletonData;
        }

        /// <summary>Lets go of the read data; the next GetSkeletonData reads the description again.</summary>
        public void Clear()
        {
            _skeletonData = null;
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        Skeleton _skeleton;
        MeshRenderer _meshRenderer;

        /// <summary>Whether this component owns its skeleton data: destroying it lets the data go (SkeletonDataAsset.Clear).</summary>
        public bool ownsSkeletonData;

        public static T AddSpineComponent<T>(GameObject gameObject, SkeletonDataAsset skeletonDataAsset) where T : SkeletonRenderer
        {
            if (gameObject.GetComponent<MeshRenderer>() == null) gameObject.AddComponent<MeshRenderer>();
            T c = gameObject.AddComponent<T>();
            if (skeletonDataAsset != null)
            {
                c.skeletonDataAsset = skeletonDataAsset;
                c.Initialize(true);
            }
            return c;
        }

        /// <summary>True once the skeleton is made from its data.</summary>
        public bool valid => Validate();

        public Skeleton skeleton => Validate() ? _skeleton : null;
        public Skeleton Skeleton => skeleton;

        public MeshRenderer meshRenderer
        {
            get
            {
                if (_meshRenderer == null) _meshRenderer = GetComponent<MeshRenderer>();
                return _meshRenderer;
            }
        }

        public virtual void Awake()
        {
            Initialize(false);
        }

        /// <summary>Makes the skeleton (and what the subclass keeps) from skeletonDataAsset; overwrite: even if made already.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (!overwrite && _skeleton != null && _skeleton.owner == this) return;
            _skeleton = null;
            _meshRenderer = GetComponent<MeshRenderer>();
            SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : null;
            if (data == null) return;
            _skeleton = new Skeleton(data) { owner = this };
        }

        /// <summary>Whether the skeleton is made and this component's own; a copied component makes its own first.</summary>
        protected bool Validate()
        {
            if (_skeleton != null && _skeleton.owner == this) return true;
            if (skeletonDataAsset == null) return false;
            Initialize(true);
            return _skeleton != null;
        }

        /// <summary>The skeleton as it stands, without making it.</summary>
        protected Skeleton rawSkeleton => _skeleton;

        void OnDestroy()
        {
            if (ownsSkeletonData && skeletonDataAsset != null) skeletonDataAsset.Clear();
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        Spine.AnimationState _state;

        /// <summary>How fast the animations play (0 holds them).</summary>
        public float timeScale = 1f;

        /// <summary>The FairyGUI graph showing this skeleton, and the wrapper that puts it there.</summary>
        public GGraph graph;
        public SaWrapper wrapper;

        public Spine.AnimationState AnimationState => Validate() ? _state : null;

        public override void Initialize(bool overwrite)
        {
            base.Initialize(overwrite);
            _state = rawSkeleton == null ? null : new Spine.AnimationState(rawSkeleton.Data);
        }

        void Update()
        {
            if (!valid) return;
            _state.Update(Time.deltaTime * timeScale);
            _state.Apply(skeleton);
        }

        /// <summary>Plays the animation on the track from elapsed (a fraction of its length); returns the seconds it has left.</summary>
        public float setAnimation(string name, bool loop = true, int trackIndex = 0, float elapsed = 0f)
        {
            TrackEntry entry = AnimationState.SetAnimation(trackIndex, name, loop);
            float duration = entry.Animation.Duration;
            entry.TrackTime = duration * elapsed;
            return duration - entry.TrackTime;
        }

        /// <summary>Shows the graph, plays the animation once, and hides the graph when it completes.</summary>
        public float runHideActionByAnimation(string name, int trackIndex = 0)
        {
            if (graph != null) graph.visible = true;
            TrackEntry entry = AnimationState.SetAnimation(trackIndex, name, false);
            entry.Complete += e =>
            {
                if (graph != null) graph.visible = false;
            };
            return entry.Animation.Duration;
        }

        /// <summary>Shows that attachment on the slot (null: shows none).</summary>
        public void setAttachment(string slotName, string attachmentName)
        {
            Skeleton.SetAttachment(slotName, attachmentName);
        }

        /// <summary>Where the bone is now, in targetObject's space.</summary>
        public Vector3 getBonePosition(GObject targetObject, string boneName)
        {
            Bone bone = Skeleton.FindBone(boneName);
            if (bone == null) throw new ArgumentException("Bone not found: " + boneName + " (" + Skeleton.Data.Name + ")", nameof(boneName));
            Vector2 p = graph.TransformPoint(new Vector2(bone.WorldX, -bone.WorldY), targetObject);
            return new Vector3(p.x, p.y, 0f);
        }
    }
}
