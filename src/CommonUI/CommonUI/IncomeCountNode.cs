/*
 * Pooled floating counter that shows an object's icon with a signed amount. Reload builds a tween
 * sequence: wait, pop in, then rise and fade. It returns the sequence duration, and OnUpdate
 * counts frame time against that duration until isDone is set. The owner then calls Stop, which
 * returns the node to objectPool and clears the pool reference.
 */
namespace CommonUI 
{
    using FairyGUI;
    using FairyGUI.Utils;
    using DG.Tweening;
    using UnityEngine;
    using System;
    
    public class IncomeCountNode : GComponent
    {
        public float delay
        {   
            get{return _delay;}
        }
        
        public IObjectPool objectPool;
        public bool isDone;
        /// <summary>
        /// Read by Reload to choose the sign, so it must be set before Reload.
        /// </summary>
        public bool isAdd;
        private float _delay = 0;
        
        private float _currentDelay = 0;
        
        public Controller status;
        public GLoader oreIcon;
        public GTextField countLabel;
        public const string URL = "ui://qplaitbvnge3tah7";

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
        private void OnDestroy()
        {
        }
        /// <summary>
        /// The position must already be set, because the rise targets y - 200 from the y current at
        /// this call.
        /// </summary>
        public float Reload(ObjectKeyCount product, int index, float scale, int mantoId = 0)
        {
            isDone = false;
            this.alpha = 1;
            // Switches the status controller to its "get" page each time the node is reused.
            this.status.selectedPage = "get";
            var productData = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(product.Key);
            this.oreIcon.icon = productData.FullUrl;
            // Hidden here; the sequence's appended callback runs only after both intervals have
            // elapsed.
            this.visible = false;
            
            // Example: Count 5 with isAdd true gives "+" followed by ObjectConvert.toMPString(5);
            // with isAdd false the prefix is "-".
            var productCountStr = isAdd ? "+" + ObjectConvert.toMPString(product.Count) : "-" + ObjectConvert.toMPString(product.Count);
 
            this.countLabel.text = productCountStr;

            var sequence = FairyGUIAction.CreateSequence(this);
            // Each index adds 0.5 s of stagger, so several counters appear one after another. The
            // scale pulses to 1.1 × scale, then back to scale. Example: with scale 2 it reaches
            // 2.2 and settles at 2.
            sequence.AppendInterval(0.1f)
                .AppendInterval(index * 15f / 30f)
                .AppendCallback(FairyGUIAction.showCallBack(this))
                .Append(GObjectConvert.DoTweenScale(this, new Vector2(1.1f, 1.1f) * scale, 0.1f))
                .Append(GObjectConvert.DoTweenScale(this, Vector2.one * scale, 0.1f))
                .Append(GObjectConvert.DoTweenMoveY(this, y - 200, 1.2f))
                .Join(GObjectConvert.DoTweenFade(this, 0, 1.2f).SetEase(Ease.InExpo));
                
            // Example: index 2 gives 0.1 + 1.0 + 0.1 + 0.1 + 1.2 = 2.5 s, and OnUpdate waits that
            // long.
            _delay = sequence.Duration();
            
            return _delay;
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();
            
            if (isDone)
            {
                return;
            }
            
            _currentDelay += Time.deltaTime;
            if (_currentDelay >= _delay)
            {
                isDone = true;
            }
        }

        /// <summary>
        /// Returns to the pool first, then resets. Setting objectPool to null is what
        /// LocusAnimationNode's RemoveAll matches on.
        /// </summary>
        public void Stop()
        {
            objectPool.ReturnToPool(this);
            _currentDelay = 0;
            objectPool = null;
            isDone = false;
            FairyGUIChild.removeFromParent(this);
        }
        public static IncomeCountNode CreateInstance()
        {
            return (IncomeCountNode)UIPackage.CreateObject("CommonUI", "IncomeCountNode");
        }
        /// <summary>
        /// Controller 0 and children 0 and 1 must be in this order and of these types.
        /// </summary>
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            status = this.GetControllerAt(0);
            oreIcon = (GLoader)this.GetChildAt(0);
            countLabel = (GTextField)this.GetChildAt(1);
        }
    }
}
