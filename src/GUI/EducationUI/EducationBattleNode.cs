/*
 * Root battle view: binds its children by index, scales the stage to at least the screen width and
 * runs the start and quick-start transitions. playQuickStartAction stores the stage text and a
 * change callback and sets the label to a localized key. It then plays quickStartAni, whose
 * "flipAction" hook picks the stage info status and plays flipAni. That transition's
 * "changeLabelAction" hook runs the stored callback once and writes the stored stage text. When
 * TestNode.ShieldBattleAni is set, the transitions are skipped and the callbacks run at once.
 */
using FairyGUI;
using UnityEngine;
using DG.Tweening;

namespace EducationUI
{
    public class EducationBattleNode : GComponent
    {
        public const string URL = "ui://i5c3g3lsewa2tadj85";

        public FairyGUI.PlayCompleteCallback changeCallback{get;private set;}
        public string stageText{get;private set;}

        public Controller page;
        public Controller guidePage;
        public StageNode stageNode;
        public GComponent enemyUINode;
        public GComponent heroUINode;
        public GComponent frontHeroUINode;
        public StageInfoNode stageInfoNode;
        public GComponent locusAnimationNode;
        public GTextField prepareLabel;
        public GTextField endlessLabel;
        public GButton heroBtn;
        public GButton startBtn;
        public GImage dialogNode;
        public GTextField dialogLabel;
        public GGraph guideNode;
        public Transition shakeAni;
        public Transition startAni;
        public Transition quickStartAni;

        #region 系统函数

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            page = GetControllerAt(0);
            guidePage = GetControllerAt(1);
            stageNode = (StageNode)GetChildAt(0);
            enemyUINode = (GComponent)GetChildAt(1);
            heroUINode = (GComponent)GetChildAt(2);
            frontHeroUINode = (GComponent)GetChildAt(3);
            stageInfoNode = (StageInfoNode)GetChildAt(4);
            locusAnimationNode = (GComponent)GetChildAt(5);
            prepareLabel = (GTextField)GetChildAt(6);
            endlessLabel = (GTextField)GetChildAt(7);
            heroBtn = (GButton)GetChildAt(8);
            startBtn = (GButton)GetChildAt(9);
            dialogNode = (GImage)GetChildAt(10);
            dialogLabel = (GTextField)GetChildAt(11);
            guideNode = (GGraph)GetChildAt(12);
            shakeAni = GetTransitionAt(0);
            startAni = GetTransitionAt(1);
            quickStartAni = GetTransitionAt(2);
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
            awake();
        }

        public override void Dispose()
        {
            onDestroy();
            base.Dispose();
        }

        private void awake()
        {
            // Hooks are registered once here and cleared in onDestroy, so the two private handlers
            // fire only while the node is alive.
            this.quickStartAni.SetHook("flipAction", this.playFlipAction);
            this.stageInfoNode.flipAni.SetHook("changeLabelAction", this.playChangeAction);

            // With ignoreEngineTimeScale off, these transitions follow the engine time scale, so
            // slowing or pausing the game slows or pauses them too.
            this.quickStartAni.ignoreEngineTimeScale = false;
            this.startAni.ignoreEngineTimeScale = false;
            this.stageInfoNode.flipAni.ignoreEngineTimeScale = false;

            // The scale is screen width over stage width, floored at 1, and applied to both axes.
            // A 1280-wide root and a 1080-wide stage give about 1.185; a stage wider than the
            // screen keeps scale 1.
            var sx = Mathf.Max(GRoot.inst.size.x/stageNode.size.x , 1);
            stageNode.scale = new Vector2(sx , sx);
        }

        private void onDestroy()
        {
            this.quickStartAni.ClearHooks();
            this.stageInfoNode.flipAni.ClearHooks();
        }
        #endregion

        public void playStartAction(FairyGUI.PlayCompleteCallback callback)
        {
            // The callback runs synchronously here instead of after the transition.
            if(TestUI.TestNode.ShieldBattleAni)
            {
                callback();
                return;
            }
            startAni.Play(callback);
        }

        public void stopStartAction()
        {
            this.startAni.Stop();
        }

        public void playQuickStartAction(string stageText,FairyGUI.PlayCompleteCallback changeCallback,FairyGUI.PlayCompleteCallback endCallback)
        {
            this.changeCallback = changeCallback;
            this.stageText = stageText;
            if(TestUI.TestNode.ShieldBattleAni)
            {
                // The change action runs before the end callback, so the stored callback and the
                // stage text are applied without the flip animation.
                playChangeAction();
                endCallback();
                return;
            }
            this.stageInfoNode.stageLabel.text = Common.LocalizedStringForKey("通过关卡", true);
            quickStartAni.Play(endCallback);
        }

        public void stopQuickStartAction()
        {
            quickStartAni.Stop();
        }

        private void playFlipAction()
        {
            var educationNode = EducationNode.Instance;
            // The status is "normal" only when the singleton exists, stage difficulty has
            // overflowed and the stage is not endless; any other case gives "simple".
            var hadEndlessTaskPower = educationNode != null && educationNode.mainData.stageDifficultyOverflow && !educationNode.mainData.endlessStage; 
            this.stageInfoNode.status.selectedPage = hadEndlessTaskPower ? "normal" : "simple";
            this.stageInfoNode.flipAni.Play();
        }

        private void playChangeAction()
        {
            // The callback is cleared after it runs, so it fires at most once per
            // playQuickStartAction, while the label is written on every hook call.
            if(changeCallback != null)
            {
                changeCallback();
                changeCallback = null;
            }
            this.stageInfoNode.stageLabel.text = stageText;
        }

        public static EducationBattleNode CreateInstance()
        {
            return (EducationBattleNode) UIPackage.CreateObject("EducationUI", "EducationBattleNode");
        }
    }
}
