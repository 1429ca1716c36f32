/*
 * Shows the hero's combo count as "x" plus the number and keeps it current by handling the
 * HeroData changeComboEvent. The handler is moved off the old data on reload and dispose.
 */
using FairyGUI;
using UnityEngine;
using DG.Tweening;

namespace EducationUI
{
    public class ComboNode : GProgressBar
    {
        public const string URL = "ui://i5c3g3lsoss5tadj4r";

        public HeroData heroData { get; private set; }

        public GImage bg;
        public GTextField titleLabel;
        public GTextField countLabel;
        public GGroup titleGroup;

        #region 系统函数

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            bg = (GImage)GetChildAt(0);
            titleLabel = (GTextField)GetChildAt(1);
            countLabel = (GTextField)GetChildAt(2);
            titleGroup = (GGroup)GetChildAt(3);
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
            if (this.heroData != null)
            {
                this.heroData.changeComboEvent -= ReloadCombo;
            }
            this.heroData = null;
        }


        #endregion

        public void Reload(HeroData heroData)
        {
            if (this.heroData != null)
            {
                this.heroData.changeComboEvent -= ReloadCombo;
            }
            this.heroData = heroData;
            // Removing before adding keeps a single subscription when the same HeroData is
            // reloaded more than once.
            this.heroData.changeComboEvent -= ReloadCombo;
            this.heroData.changeComboEvent += ReloadCombo;
            // Draws the current count at once instead of waiting for the next combo change.
            ReloadCombo(this.heroData.comboCount);
        }

        public void ReloadCombo(int comboCount)
        {
            this.countLabel.text = string.Format("x{0}", comboCount);
            // Counts of 0 or 1 are hidden through alpha; a count of 2 shows "x2" at full alpha.
            this.alpha = comboCount > 1 ? 1 : 0;
        }

        public static ComboNode CreateInstance()
        {
            return (ComboNode)UIPackage.CreateObject("EducationUI", "ComboNode");
        }
    }
}
