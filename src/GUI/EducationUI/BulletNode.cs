/*
 * Shows a bullet either as a Spine skeleton drawn into a graph or as a static icon, chosen per
 * config in Reload, and mirrors it horizontally by direction.
 */
using FairyGUI;
using UnityEngine;
using Spine.Unity;
using Spine;
using AnimationState = Spine.AnimationState;

namespace EducationUI
{
    public class BulletNode : GComponent
    {
        public const string URL = "ui://i5c3g3lsoss5tadj53";

        public WeaponBulletConfig config { get; private set; }

        public GLoader iconNode;
        public GGraph graph;
        public SkeletonAnimation sa { get; private set; }
        
        #region 系统函数

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            iconNode = (GLoader)GetChildAt(0);
            graph = (GGraph)GetChildAt(1);
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            Awake();
        }

        public override void Dispose()
        {
            OnDestroy();
            base.Dispose();
        }

        private void Awake()
        {
        }

        private void OnDestroy()
        {
        }


        #endregion

        public void Reload(WeaponBulletConfig config)
        {
            this.config = config;

            if(this.config.bulletSa != null)
            {
                this.graph.visible = true;
                this.iconNode.visible = false;
                this.sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph(this.config.bulletSa,1,this.graph,false);
                this.size = this.config.size;
            }
            else
            {
                this.graph.visible = false;
                this.iconNode.visible = true;
                this.iconNode.url = string.Format("ui://EducationUI/BulletIcon{0}",this.config.bulletIconId);
                this.size = this.iconNode.size;
            }
        }

        /// <summary>
        /// The direction becomes the x scale, so -1 mirrors the bullet and 1 leaves it as drawn;
        /// the y scale stays 1.
        /// </summary>
        public void SetDirection(int direction)
        {
            SetScale(direction, 1);
        }

        public static BulletNode CreateInstance()
        {
            return (BulletNode) UIPackage.CreateObject("EducationUI", "BulletNode");
        }
    }
}
