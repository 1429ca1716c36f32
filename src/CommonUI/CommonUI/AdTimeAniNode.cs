/*
 * Floats a short text label up from a given node and fades it out. runCostAction creates a fresh
 * AdTimeAniNode beside the target and tweens it. It then invokes the caller's callback and the
 * removal callback when the tween ends.
 */
namespace CommonUI
{
    using FairyGUI;
    using FairyGUI.Utils;
    using DG.Tweening;
    
    public class AdTimeAniNode : GComponent
    {
        
        public GTextField titleLabel;
        public const string URL = "ui://qplaitbvsqdztadizd";
        
        /// <summary>
        /// In FairyGUI, base.ConstructFromResource builds the children and calls ConstructFromXML,
        /// so titleLabel is bound before awake runs.
        /// </summary>
        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            
            this.awake();
        }
        /// <summary>
        /// onDestroy runs before base.Dispose, so the children still exist while it works.
        /// </summary>
        public override void Dispose()
        {
            this.onDestroy();
            base.Dispose();
        }
        private void awake()
        {
        }
        private void onDestroy()
        {
        }
        /// <summary>
        /// Acts on a new instance, not on this one. playNode must have a parent, and callback must
        /// be non-null because it is invoked directly.
        /// </summary>
        public void runCostAction(GComponent playNode, string text, TweenCallback callback)
        {
            var adTimeAniNode = AdTimeAniNode.CreateInstance();
            playNode.parent.AddChild(adTimeAniNode);
            adTimeAniNode.titleLabel.text = text;
            
            // Only x keeps this centring, because y is overwritten next. Example: playNode at
            // (50,300) with size (200,80) gives xy (150,340), and y then becomes 200.
            adTimeAniNode.xy = playNode.xy + playNode.size / 2;
            adTimeAniNode.y = playNode.y - 100;
            
            var sequence = FairyGUIAction.CreateSequence(adTimeAniNode);
            // The label rises to playNode.y - 200 over one second while fading to zero alpha in
            // parallel. With playNode.y 300 it ends at y 100.
            sequence.Append(GObjectConvert.DoTweenMoveY(adTimeAniNode, playNode.y - 200, 1));
            sequence.Join(GObjectConvert.DoTweenFade(adTimeAniNode, 0, 1));
            sequence.OnComplete(() =>
            {
                callback();
                // removeCallBack returns a delegate, so the trailing call runs the removal right
                // away, after the caller's callback.
                FairyGUIAction.removeCallBack(adTimeAniNode)();
            });
        }
        public static AdTimeAniNode CreateInstance()
        {
            return (AdTimeAniNode)UIPackage.CreateObject("CommonUI", "AdTimeAniNode");
        }
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            
            titleLabel = (GTextField)this.GetChildAt(0);
        }
    }
}
