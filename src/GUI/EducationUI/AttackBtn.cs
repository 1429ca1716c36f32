/*
 * Turns touches on an attack button into hero attacks or charges, and reload must set the node,
 * data and hero references before any touch arrives. On touch begin it stops auto attack. It then
 * hands the touch to a hero already in the "HeroCharge" state, attacks at once if the hero cannot
 * charge, or starts a long-press timer. update must be called each frame to advance that timer,
 * and a charge starts when the timer reaches the hero's trigger charge time. A press released
 * before then becomes a normal attack in touchEndEvent.
 */
using FairyGUI;
using UnityEngine;
using DG.Tweening;

namespace EducationUI
{
    public class AttackBtn : GButton
    {
        public const string URL = "ui://i5c3g3lsrtimtadj3v";

        public bool isLongPress { get; private set; }

        private float _currentDelay;
        public float triggerTime { get; private set; }

        public Controller page;

        public EducationNode educationNode { get; private set; }
        public EducationData educationData { get; private set; }
        public Hero hero { get; private set; }

        /// <summary>
        /// Returns -1 when the controller page is "left" and 1 for any other page; every attack,
        /// charge and forwarded touch passes this value on.
        /// </summary>
        public float direction
        {
            get
            {
                if (page.selectedPage == "left") return -1;
                return 1;
            }
        }

        #region 系统函数

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            // The first controller in the XML drives the button's left or right page, which the
            // direction property reads.
            page = GetControllerAt(0);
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
            this.onTouchBegin.Add(this.touchBeginEvent);
            this.onTouchEnd.Add(this.touchEndEvent);
        }

        private void onDestroy()
        {
            this.onTouchBegin.Remove(this.touchBeginEvent);
            this.onTouchEnd.Remove(this.touchEndEvent);
        }

        #endregion

        public void reload(EducationNode educationNode)
        {
            this.educationNode = educationNode;
            this.educationData = this.educationNode.mainData;
            this.hero = this.educationNode.hero;
        }

        /// <summary>
        /// The timer advances only during a long press; with a 0.5 trigger time and 0.2-second
        /// frames, the third frame reaches 0.6 and fires. triggerCharge clears the flag, so each
        /// press fires at most once.
        /// </summary>
        public void update(float dt)
        {
            if (isLongPress)
            {
                this._currentDelay += dt;
                if (this._currentDelay >= this.triggerTime)
                {
                    triggerCharge();
                }
            }
        }

        public void reset()
        {
            this.isLongPress = false;
            this._currentDelay = 0;
        }

        #region event 

        public void touchBeginEvent()
        {
            this.educationNode.stopAutoAttack();
            // Auto attack is stopped before the canAttack check, so even a blocked press stops it.
            if (!this.educationData.canAttack) return;
            if (hero.stateMachine.currentState.stateType == "HeroCharge")
            {
                ((HeroCharge)hero.stateMachine.currentState).attackBtnTouchBeginEvent(direction);
                return;
            }

            if (hero.heroData.canCharge)
            {
                this.isLongPress = true;
                this.triggerTime = hero.heroData.triggerChargeTime;
                this._currentDelay = 0;
            }
            else
            {
                triggerAttack();
            }
        }

        public void touchEndEvent()
        {
            // Heroes that cannot charge already attacked on touch begin, so release does nothing
            // for them.
            if (!this.hero.heroData.canCharge) return;
            if (hero.stateMachine.currentState.stateType == "HeroCharge")
            {
                ((HeroCharge)hero.stateMachine.currentState).attackBtnTouchEndEvent(direction);
                return;
            }

            // The press ended before the charge fired, so the timer is dropped and it counts as a
            // plain attack, still subject to canAttack.
            this.cancelCharge();
            if (!this.educationData.canAttack) return;
            this.triggerAttack();
        }

        #endregion

        private void triggerAttack()
        {
            hero.triggerAttackState(direction, false);
        }

        private void triggerCharge()
        {
            cancelCharge();
            hero.triggerChargeState(direction);
        }

        private void cancelCharge()
        {
            this.isLongPress = false;
            this._currentDelay = 0;
        }

        public static AttackBtn CreateInstance()
        {
            return (AttackBtn) UIPackage.CreateObject("EducationUI", "AttackBtn");
        }
    }
}
