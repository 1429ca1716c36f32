/*
 * Moves an ObjectNode along a Spine-animated path. Reload builds the path skeleton in the graph
 * child, rotates and scales this node so the path spans from start to end, and starts the
 * animation. Each frame, OnUpdate copies the world position of the "locus1" bone onto obj until
 * the animation's delay has passed, then sets isDone. LocusAnimationNode then pools both nodes and
 * calls Stop.
 */
namespace CommonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    using UnityEngine;
    using Spine.Unity;
    
    public class ObjectLocusNode : GComponent
    {
        public float delay
        {   
            get{return _delay;}
        }
        public ObjectNode obj;
        public bool isDone;
        SkeletonAnimation _locusSa;
        
        private float _delay = 0;
        
        private float _currentDelay = 0;
        
        private Spine.Bone _locusBone;
        
        /// <summary>
        /// Path length that maps to scale 1. Reload divides the real start-to-end distance by it.
        /// </summary>
        const float distance = 1800;
        
        public GGraph graph;
        
        public const string URL = "ui://qplaitbvnge3taha";

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            
            this.Awake();
        }
        /// <summary>
        /// Runs after ConstructFromResource has bound graph, which this needs.
        /// </summary>
        private void Awake()
        {
            _locusSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("locus1", 1, this.graph);
            _locusBone = _locusSa.Skeleton.FindBone("locus1");
        }
        public override void Dispose()
        {
            this.OnDestroy();
            base.Dispose();
        }
        private void OnDestroy()
        {
            this.graph.SetNativeObject(null);
            this.graph = null;
        }
        /// <summary>
        /// Returns the delay it computes. obj must be assigned before the first OnUpdate, since
        /// that reads it without a check.
        /// </summary>
        public float Reload(Vector2 startPos, Vector2 endPos, string animationName, string locusName = null)
        {
            if (locusName == null)
            {
                locusName = "locus1";
            }
            // Rebuilds the skeleton for the chosen locus on every reuse. A null locusName falls
            // back to "locus1". The bone looked up is always named "locus1".
            _locusSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(locusName, 2, this.graph);
            _locusBone = _locusSa.Skeleton.FindBone("locus1");

            _currentDelay = 0;
            isDone = false;
            // This local shadows the 1800 constant, which is why the constant is read below as
            // ObjectLocusNode.distance.
            var distance = endPos - startPos;
            // Vector2.Angle is unsigned, 0 to 180, so the sign comes from distance.x. Example:
            // (100,0) gives angle 90 and rotation 90. (0,-100) gives angle 180 and rotation 0.
            var angle = Vector2.Angle(distance, Vector2.up);
            if (distance.x > 0)
            {
                rotation = 180 - angle;
            }
            else
            {
                rotation = -(180 - angle);
            }
            
            float _distance = Vector2.Distance(startPos, endPos);
            // Example: a 900-unit span gives scale 0.5 on both axes.
            this.SetScale(_distance / ObjectLocusNode.distance, _distance / ObjectLocusNode.distance); 
            this.xy = startPos;
            _delay = this._locusSa.setAnimation(animationName, false);
            // Adds two frames' worth of deltaTime, so isDone trails the animation length slightly.
            _delay += Time.deltaTime * 2;
            return _delay;
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();
            
            if (isDone)
            {
                return;
            }
            
            // Maps the bone's position through GameObjectConvert.convertToWorldSpace and
            // FairyGUIConvert.convertToNodeSpace relative to obj, then assigns the result to
            // obj.xy.
            var pos = new Vector3(_locusBone.WorldX, _locusBone.WorldY);
            pos = GameObjectConvert.convertToWorldSpace(_locusSa, pos);
            pos = FairyGUIConvert.convertToNodeSpace(obj, pos);
            obj.xy = pos;
            
            _currentDelay += Time.deltaTime;
            if (_currentDelay >= _delay)
            {
                isDone = true;
            }
        }

        /// <summary>
        /// Setting obj to null is what LocusAnimationNode's RemoveAll matches on. The caller must
        /// have pooled obj already.
        /// </summary>
        public void Stop()
        {
            _currentDelay = 0;
            obj = null;
            isDone = false;
        }
        public static ObjectLocusNode CreateInstance()
        {
            return (ObjectLocusNode)UIPackage.CreateObject("CommonUI", "ObjectLocusNode");
        }
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            graph = (GGraph)this.GetChildAt(0);
        }
    }
}
