/*
 * Hosts and recycles pooled flying-item animations in four child layers. The Create methods take
 * nodes from a shared GObjectPool and place them on the right layer. Each node is configured,
 * started, and recorded in one of three lists. A per-frame timer runs LocusUpdate, which finds
 * finished nodes by their isDone flags, returns them to the pool and removes them from the lists.
 * Locus nodes carry an ObjectNode along a Spine path. Income and effect nodes are passed this
 * class as their IObjectPool.
 */
namespace CommonUI 
{
    using FairyGUI;
    using FairyGUI.Utils;
    using System.Collections.Generic;
    using System;
    
    public class LocusAnimationNode : GComponent, IObjectPool
    {
        /// <summary>
        /// One list per node kind. LocusUpdate polls them each frame and prunes entries whose
        /// reference was cleared by Stop.
        /// </summary>
        private List<ObjectLocusNode> _objectLocusNodes;
        private List<IncomeCountNode> _incomeCountNodes;
        private List<EffectPoolNode> _effectPoolNodes;
        /// <summary>
        /// Counter for the non-random locus choice. Only CreateObjectLocusNode increments it.
        /// </summary>
        public int LocusIndex;
        private GObjectPool _pool;
        
        public Controller status;
        public GComponent locusAnimationNode;
        public GComponent resourceAnimationNode;
        public GComponent oreAnimationNode;
        public GComponent oreEffectNode;
        public const string URL = "ui://qplaitbvnge3tah9";

        /// <summary>
        /// base.ConstructFromResource binds the child layers before Awake, so container is ready
        /// for the pool.
        /// </summary>
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            
            this.Awake();
        }
        public override void Dispose()
        {
            this.OnDestroy();
            base.Dispose();
        }
        private void Awake()
        {
            // The pool is tied to this component's container transform. It and the lists exist
            // only after Awake, so the Create methods must not run before construction.
            _pool = new GObjectPool(this.container.cachedTransform);
            _objectLocusNodes = new List<ObjectLocusNode>();
            _incomeCountNodes = new List<IncomeCountNode>();
            _effectPoolNodes = new List<EffectPoolNode>();
            // Registers LocusUpdate to run every frame. OnDestroy removes it, or the timer would
            // keep calling into a disposed node.
            Timers.inst.AddUpdate(this.LocusUpdate);
        }
        private void OnDestroy()
        {
            Timers.inst.Remove(this.LocusUpdate);
            _objectLocusNodes.Clear();
            _incomeCountNodes.Clear();
            _effectPoolNodes.Clear();
            _pool.Clear();
        }
        public ObjectNode CreateObjectNode(UnityEngine.Vector2 startPos, ObjectConfig objectData, bool pivotAsAnchor, float scale = 1f)
        {
            // The result is used without a null check, so the pool must yield an ObjectNode for
            // this URL.
            var objectNode = GetFromPool("ui://qplaitbvnge3tahb") as ObjectNode;
            objectNode.objectData = objectData;
            objectNode.iconNode.url = objectData.FullUrl;
            objectNode.iconNode.visible = true;
            resourceAnimationNode.AddChild(objectNode);
            if (pivotAsAnchor)
            {
                // With the pivot used as anchor, startPos sets the node's centre. Otherwise it
                // sets the top-left corner.
                objectNode.SetPivot(0.5f,0.5f, true);
            }
            else
            {
                objectNode.SetPivot(0f,0f);
            }
            objectNode.xy = startPos;
            objectNode.scale = UnityEngine.Vector2.one * scale;
            return objectNode;
        }
        /// <summary>
        /// The locus node gets no objectPool. Its lifetime is tracked through isDone and obj, which
        /// LocusUpdate and ObjectLocusNode.Stop manage.
        /// </summary>
        public ObjectLocusNode CreateObjectLocusNode(ObjectNode objectNode, UnityEngine.Vector2 startPos, UnityEngine.Vector2 endPos, bool random, string locusName = null)
        {
            var objectLocusNode = GetFromPool(ObjectLocusNode.URL) as ObjectLocusNode;
            locusAnimationNode.AddChild(objectLocusNode);
            objectLocusNode.obj = objectNode;
            string animationName;
            if (random)
            {
                // Random mode appends one plus the value IntConvert.toCCRandomIndex(9) returns to
                // "locus".
                animationName = $"locus{IntConvert.toCCRandomIndex(9) + 1}";
            }
            else
            {
                // The counter is incremented before use, so successive calls give locus1 through
                // locus9, then locus0, then wrap around. Example: LocusIndex 9 becomes 10 and
                // gives "locus0".
                LocusIndex++; 
                animationName = $"locus{LocusIndex % 10}";
            }
            
            objectLocusNode.Reload(startPos, endPos, animationName, locusName);
            _objectLocusNodes.Add(objectLocusNode);
            return objectLocusNode;
        }
        /// <summary>
        /// Adds the node to the ore layer and sets objectPool, position and isAdd before Reload,
        /// because Reload reads the position and the sign.
        /// </summary>
        public IncomeCountNode CreateIncomeCountNode(ObjectKeyCount product, int index, UnityEngine.Vector2 startPos,bool isAdd = true, float scale = 1f, int mantoId = 0)
        {
            var incomeCountNode = GetFromPool(IncomeCountNode.URL) as IncomeCountNode;
            oreAnimationNode.AddChild(incomeCountNode);
            incomeCountNode.objectPool = this;
            incomeCountNode.position = startPos;
            incomeCountNode.isAdd = isAdd;
            incomeCountNode.Reload(product, index, scale, mantoId);
            _incomeCountNodes.Add(incomeCountNode);
            return incomeCountNode;
        }
        public EffectPoolNode CreateEffectPoolNode(UnityEngine.Vector2 startPos, UnityEngine.Vector2 size, float scale = 1, bool changePivot = true)
        {
            var effectPoolNode = GetFromPool(EffectPoolNode.URL) as EffectPoolNode;
            oreEffectNode.AddChild(effectPoolNode);
            effectPoolNode.objectPool = this;
            // Shifts down by half the given height. Example: startPos (100,200) with size (80,60)
            // gives (100,230).
            effectPoolNode.xy = startPos + new UnityEngine.Vector2(0, size.y / 2);
            
            // Assigning fileName builds the skeleton, and it must come before Reload starts the
            // "ui1" animation.
            effectPoolNode.fileName = "eft_ui_206";
            if (changePivot)
            {
                // With a centre pivot the requested scale is applied. With a corner pivot the
                // scale is forced back to 1, which also clears any scale left from earlier pool
                // use.
                effectPoolNode.SetPivot(0.5f, 0.5f);
                effectPoolNode.SetScale(scale, scale);
            }
            else
            {
                effectPoolNode.SetPivot(0, 0);
                effectPoolNode.SetScale(1,1);
            }
            
            effectPoolNode.Reload("ui1");
            _effectPoolNodes.Add(effectPoolNode);
            return effectPoolNode;
        }
        /// <summary>
        /// Runs once per frame from the timer. Lists are pruned only after each loop, because
        /// changing a List during foreach throws.
        /// </summary>
        private void LocusUpdate(object param = null)
        {
            foreach (var locusNode in _objectLocusNodes)
            {
                if (locusNode.isDone)
                {
                    var objectNode = locusNode.obj;
                    // Only objects of type "resource" with key "resourceGold" trigger
                    // PumpGoldResourceBar.
                    if (objectNode.objectData.Type == "resource" && objectNode.objectData.Key == "resourceGold") 
                    {
                        PumpGoldResourceBar();
                    }
                    // Both the carried object and the locus node are detached from their layers
                    // and pooled before Stop clears obj.
                    resourceAnimationNode.RemoveChild(objectNode);
                    ReturnToPool(objectNode);
                    locusAnimationNode.RemoveChild(locusNode);
                    ReturnToPool(locusNode);
                        
                    // Stop sets obj to null, which marks this entry for the RemoveAll below.
                    locusNode.Stop();
                }
            }
            _objectLocusNodes.RemoveAll(x => x.obj == null);
            
            foreach (var incomeCount in _incomeCountNodes)
            {
                if (incomeCount.isDone)
                {
                    incomeCount.Stop();
                    
                }
            }
            // Stop on income and effect nodes nulls objectPool, which is the removal mark here and
            // for effects.
            _incomeCountNodes.RemoveAll(x => x.objectPool == null);
            foreach (var effectNode in _effectPoolNodes)
            {
                if (effectNode.isDone)
                {
                    effectNode.Stop();
                }
            }
            _effectPoolNodes.RemoveAll(x => x.objectPool == null);
        }
        public void PumpGoldResourceBar()
        {
        }
        /// <summary>
        /// Non-null objects are made visible, so a caller gets a shown node whatever state it was
        /// pooled in.
        /// </summary>
        public GObject GetFromPool(string url)
        {
            var obj = _pool.GetObject(url);
            if (obj != null)
            {
                obj.visible = true;
            }
            return obj;
        }
        public void ReturnToPool(GObject obj)
        {
            _pool.ReturnObject(obj);
        }
        public static LocusAnimationNode CreateInstance()
        {
            return (LocusAnimationNode)UIPackage.CreateObject("CommonUI", "LocusAnimationNode");
        }
        /// <summary>
        /// Children 0 to 3 are the locus, resource, ore and effect layers that the Create methods
        /// add to.
        /// </summary>
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            status = this.GetControllerAt(0);
            locusAnimationNode = (GComponent)this.GetChildAt(0);
            resourceAnimationNode = (GComponent)this.GetChildAt(1);
            oreAnimationNode = (GComponent)this.GetChildAt(2);
            oreEffectNode = (GComponent)this.GetChildAt(3);
        }
    }
}
