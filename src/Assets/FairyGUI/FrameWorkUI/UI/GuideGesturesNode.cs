/*
 * A FairyGUI component that shows a swipe-gesture hint and its tap effect. ConstructFromXML takes
 * the second child as gesturesNode. ConstructFromResource then calls Awake, which hooks the
 * "doEffectEvent" label of gesturesNode's main transition so that DoEffectEvent restarts the
 * effect transition each time playback reaches that label. The direction methods record
 * gesturesType and rotate gesturesNode. PlayAnimation and PlayStopAni start and reset the
 * transitions and set the status controllers. When layerNode is set, MoveEffectEvent and
 * PlayStopAni also drive that layer's separate effect node.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace GuideUI
{
    public class GuideGesturesNode : GComponent
    {
        private bool _hadGestures;
        private bool _hadEffect;
        public GesturesType gesturesType;
        public GuideNodeLayer layerNode;
        public GesturesMainNode gesturesNode;
        public const string URL = "ui://8zd6mgzzqu4x0";

        public bool HadGestures
        {
            get { return _hadGestures; }
            set
            {
                _hadGestures = value;
                // Needs gesturesNode to be assigned (by ConstructFromXML) first; otherwise this
                // line throws.
                this.gesturesNode.visible = _hadGestures;
            }
        }

        public bool HadEffect
        {
            get { return _hadEffect;}
            set
            {
                _hadEffect = value;
                // This flag also gates MoveEffectEvent.
                this.gesturesNode.effectNode.visible = _hadEffect;
            }
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            // Awake must run after the base call because it uses gesturesNode, which
            // ConstructFromXML assigns.
            this.Awake();
        }

        public override void Dispose()
        {
            this.OnDestroy();
            base.Dispose();
        }

        private void Awake()
        {
            gesturesNode.ani.SetHook("doEffectEvent", DoEffectEvent);
        }

        private void OnDestroy()
        {
        }

        public void PlayStopAni()
        {
            gesturesNode.ani.Stop();
            // Stopping puts the main status controller back at index 0 and both effect controllers
            // at index 1.
            gesturesNode.aniStatus.selectedIndex = 0;
            gesturesNode.effectNode.ani.Stop();
            gesturesNode.effectNode.aniStatus.selectedIndex = 1;
            if (layerNode != null)
            {
                layerNode.gestureEffectNode.ani.Stop();
                layerNode.gestureEffectNode.aniStatus.selectedIndex = 1;
            }
        }

        public void PlayAnimation()
        {
            gesturesNode.ani.Stop();
            gesturesNode.aniStatus.selectedIndex = 0;
            // Plays 999999 times with no delay, which in practice loops until PlayStopAni or the
            // next PlayAnimation stops it.
            gesturesNode.ani.Play(999999, 0, null);
        }

        private void DoEffectEvent()
        {
            gesturesNode.effectNode.ani.Stop();
            gesturesNode.effectNode.aniStatus.selectedIndex = 1;
            gesturesNode.effectNode.ani.Play();
        }

        public void MoveEffectEvent()
        {
            // The layer effect plays only while this node's own effect is hidden, so the two
            // effects are not shown together.
            if (layerNode != null && !HadEffect)
            {
                layerNode.gestureEffectNode.ani.Stop();
                layerNode.gestureEffectNode.aniStatus.selectedIndex = 1;
                layerNode.gestureEffectNode.ani.Play();
            }
        }

        public void PlayLeftAnimation()
        {
            gesturesType = GesturesType.Left;   
            // Rotations in degrees: Top 0, LeftOblique -45, Left -90, Right 90, Down 180.
            gesturesNode.rotation = -90;
        }
        
        public void PlayLeftObliqueAnimation()
        {
            gesturesType = GesturesType.LeftOblique;   
            gesturesNode.rotation = -45;
        }

        public void PlayRightAnimation()
        {
            gesturesType = GesturesType.Right;   
            gesturesNode.rotation =  90;
        }
        
        public void PlayTopAnimation()
        {
            gesturesType = GesturesType.Top;   
            gesturesNode.rotation =  0;
        }

        public void PlayDownAnimation()
        {
            gesturesType = GesturesType.Down;   
            gesturesNode.rotation =  180;
        }

        public static GuideGesturesNode CreateInstance()
        {
            return (GuideGesturesNode) UIPackage.CreateObject("GuideUI", "GuideGesturesNode");
        }

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            // The child at index 1 must be a GesturesMainNode; any other type makes this cast
            // throw.
            this.gesturesNode = (GesturesMainNode) this.GetChildAt(1);
        }
    }
}
