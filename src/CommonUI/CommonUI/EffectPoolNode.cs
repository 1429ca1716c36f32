/*
 * Pooled one-shot Spine effect. Setting fileName builds a SkeletonAnimation inside the graph
 * child. Reload starts an animation and records its length as the delay. OnUpdate counts frame
 * time until that delay passes and sets isDone. An owner that polls isDone then calls Stop, which
 * returns the node to objectPool and detaches it.
 */
namespace CommonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    using UnityEngine;
    using Spine.Unity;
    
    public class EffectPoolNode : GComponent
    {
        public float delay
        {   
            get{return _delay;}
        }
        
        public IObjectPool objectPool;
        /// <summary>
        /// Write-only property. Each assignment rebuilds the skeleton in graph, so it must be set
        /// before Reload uses _sa.
        /// </summary>
        public string fileName
        {
            set
            {
                _fileName = value;
                _sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(_fileName, 2, this.graph);
            }
        }
        public bool isDone;
        
        public string _fileName;
        
        SkeletonAnimation _sa;
        
        /// <summary>
        /// _delay is the animation length returned by the last Reload. _currentDelay is the time
        /// accumulated toward it.
        /// </summary>
        private float _delay = 0;
        
        private float _currentDelay = 0;
        
        public GGraph graph;
        
        public const string URL = "ui://qplaitbvnge3tah8";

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
        }
        /// <summary>
        /// Clears the graph's native object before base disposal, then drops the field.
        /// </summary>
        private void OnDestroy()
        {
            this.graph.SetNativeObject(null);
            this.graph = null;
        }
        /// <summary>
        /// Clears isDone but not _currentDelay, which only Stop resets to zero. The value
        /// setAnimation returns becomes the delay that OnUpdate waits for.
        /// </summary>
        public float Reload(string animationName)
        {
            isDone = false;
            _delay = this._sa.setAnimation(animationName, false);
            return _delay;
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();
            
            if (isDone)
            {
                return;
            }
            
            // Example: with a 0.5 s delay at about 0.016 s per frame, isDone turns true on roughly
            // the 32nd update after the counter was last reset.
            _currentDelay += Time.deltaTime;
            if (_currentDelay >= _delay)
            {
                isDone = true;
            }
        }

        /// <summary>
        /// objectPool must be assigned beforehand. Setting it to null afterwards is the signal
        /// LocusAnimationNode uses to drop this node from its tracking list.
        /// </summary>
        public void Stop()
        {
            objectPool.ReturnToPool(this);
            _currentDelay = 0;
            objectPool = null;
            isDone = false;
            FairyGUIChild.removeFromParent(this);
        }
        public static EffectPoolNode CreateInstance()
        {
            return (EffectPoolNode)UIPackage.CreateObject("CommonUI", "EffectPoolNode");
        }
        /// <summary>
        /// Child 0 must be the GGraph that hosts the skeleton.
        /// </summary>
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            graph = (GGraph)this.GetChildAt(0);
        }
    }
}
